/*
 * Bends a TextMeshPro label along a circular arc by moving each visible character's quad after TMP
 * builds the mesh. UpdateCurve rebuilds the flat mesh and centers each glyph on its own origin. It
 * then places the glyph on a circle of the given radius, optionally turns it to follow the arc,
 * and uploads the changed vertices for every material. It runs from OnEnable, OnValidate and every
 * LateUpdate, and ExecuteAlways makes this happen in the editor as well.
 */
using TMPro;
using UnityEngine;

[ExecuteAlways]
[RequireComponent(typeof(TMP_Text))]
public class CurvedText : MonoBehaviour
{
    [Header("Дуга")]
    [SerializeField]
    private float radius = 70f;

    [SerializeField]
    private float arc = 120f;

    [SerializeField]
    private float startAngle = 90f;

    [Header("Поворот")]
    [SerializeField]
    private bool rotateCharacters = true;

    [SerializeField]
    private float rotationOffset = -90f;

    private TMP_Text textComponent;

    private void Awake()
    {
        textComponent = GetComponent<TMP_Text>();
    }

    private void OnEnable()
    {
        textComponent = GetComponent<TMP_Text>();
        UpdateCurve();
    }

    private void OnValidate()
    {
        if (textComponent == null)
            textComponent = GetComponent<TMP_Text>();

        UpdateCurve();
    }

    private void LateUpdate()
    {
        UpdateCurve();
    }

    private void UpdateCurve()
    {
        if (textComponent == null)
            return;

        // Rebuilding the mesh each call resets the vertices to flat, so the bending below starts
        // from unbent geometry instead of compounding last frame's.
        textComponent.ForceMeshUpdate();

        TMP_TextInfo textInfo = textComponent.textInfo;

        // Visible characters are counted first because t divides by visibleCount - 1. Spaces and
        // other invisible characters get no slot on the arc.
        int visibleCount = 0;

        for (int i = 0; i < textInfo.characterCount; i++)
        {
            if (textInfo.characterInfo[i].isVisible)
                visibleCount++;
        }

        if (visibleCount == 0)
            return;

        int visibleIndex = 0;

        for (int i = 0; i < textInfo.characterCount; i++)
        {
            TMP_CharacterInfo character =
                textInfo.characterInfo[i];

            if (!character.isVisible)
                continue;

            int materialIndex =
                character.materialReferenceIndex;

            int vertexIndex =
                character.vertexIndex;

            Vector3[] vertices =
                textInfo.meshInfo[materialIndex].vertices;

            // Vertices 0 and 2 are opposite corners of the glyph's quad, so their midpoint is its
            // center. Subtracting it makes the rotation turn the glyph about itself.
            Vector3 center =
                (
                    vertices[vertexIndex + 0] +
                    vertices[vertexIndex + 2]
                ) * 0.5f;

            for (int j = 0; j < 4; j++)
                vertices[vertexIndex + j] -= center;

            float t;

            // A lone character has no span to spread over, so it sits mid-arc at startAngle.
            if (visibleCount == 1)
            {
                t = 0.5f;
            }
            else
            {
                t = visibleIndex /
                    (float)(visibleCount - 1);
            }

            // Example with arc 120, startAngle 90 and five glyphs: t = 0, .25, .5, .75, 1 gives
            // 150, 120, 90, 60, 30 degrees. The first glyph lands left of center and the text runs
            // across the top of the circle.
            float angle =
                startAngle + Mathf.Lerp(
                    arc * 0.5f,
                    -arc * 0.5f,
                    t
                );

            float rad =
                angle * Mathf.Deg2Rad;

            Vector3 offset =
                new Vector3(
                    Mathf.Cos(rad) * radius,
                    Mathf.Sin(rad) * radius,
                    0f
                );

            Quaternion rotation =
                Quaternion.identity;

            if (rotateCharacters)
            {
                // With the default offset of -90, a glyph at 90 degrees stays upright (z = 0), and
                // one at 150 degrees tilts by 60.
                rotation =
                    Quaternion.Euler(
                        0f,
                        0f,
                        angle + rotationOffset
                    );
            }

            for (int j = 0; j < 4; j++)
            {
                // The rotation is applied while the glyph is still centered on the origin, then
                // the offset moves it onto the circle. Doing it in the other order would swing the
                // glyph around the arc's center.
                vertices[vertexIndex + j] =
                    rotation *
                    vertices[vertexIndex + j] +
                    offset;
            }

            visibleIndex++;
        }

        // Each material has its own mesh, so the edited vertex arrays are copied into every one
        // and handed to TMP to redraw.
        for (int i = 0; i < textInfo.meshInfo.Length; i++)
        {
            TMP_MeshInfo meshInfo =
                textInfo.meshInfo[i];

            meshInfo.mesh.vertices =
                meshInfo.vertices;

            textComponent.UpdateGeometry(
                meshInfo.mesh,
                i
            );
        }
    }
}
