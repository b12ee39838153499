// Stand-in for TextMeshPro: texts keep what the game sets; ForceMeshUpdate lays one four-corner quad per
// visible character left to right, so mesh edits such as a curve can be made and read back.
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { mesh = new Mesh(), vertices = new Vector3[0] } };
    }

    public class TMP_Text : MonoBehaviour
    {
        public const float CharacterWidth = 10f;
        public const float LineHeight = 20f;

        [SerializeField] private string textField = string.Empty;
        [SerializeField] private Color colorField = Color.white;

        private readonly Mesh mesh = new Mesh();

        public string text
        {
            get { return textField; }
            set { textField = value ?? string.Empty; }
        }

        public Color color
        {
            get { return colorField; }
            set { colorField = value; }
        }

        public RectTransform rectTransform => (RectTransform)transform;

        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        /// <summary>
        /// The mesh shown on screen, as the last UpdateGeometry left it.
        /// </summary>
        public Mesh DisplayedMesh => mesh;

        /// <summary>
        /// Every character, spaces included, counts a fixed 10 units here. TextMeshPro measures the
        /// font's glyph advances and the text's layout instead.
        /// </summary>
        public float preferredWidth => textField.Length * CharacterWidth;

        internal override void OnAttached()
        {
            gameObject.EnsureRectTransform();
        }

        public void ForceMeshUpdate()
        {
            ForceMeshUpdate(false, false);
        }

        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing)
        {
            int count = textField.Length;
            TMP_CharacterInfo[] characters = new TMP_CharacterInfo[count];
            int visible = 0;

            for (int i = 0; i < count; i++)
            {
                if (!char.IsWhiteSpace(textField[i]))
                    visible++;
            }

            Vector3[] vertices = new Vector3[visible * 4];
            int vertex = 0;

            for (int i = 0; i < count; i++)
            {
                characters[i].materialReferenceIndex = 0;

                if (char.IsWhiteSpace(textField[i]))
                    continue;

                float left = i * CharacterWidth;
                characters[i].isVisible = true;
                characters[i].vertexIndex = vertex;
                vertices[vertex] = new Vector3(left, 0f, 0f);
                vertices[vertex + 1] = new Vector3(left, LineHeight, 0f);
                vertices[vertex + 2] = new Vector3(left + CharacterWidth, LineHeight, 0f);
                vertices[vertex + 3] = new Vector3(left + CharacterWidth, 0f, 0f);
                vertex += 4;
            }

            textInfo.characterCount = count;
            textInfo.characterInfo = characters;
            textInfo.meshInfo[0].vertices = vertices;
            textInfo.meshInfo[0].mesh.vertices = (Vector3[])vertices.Clone();
            mesh.vertices = (Vector3[])vertices.Clone();
        }

        public void UpdateGeometry(Mesh geometry, int index)
        {
            // The index argument is ignored and the stub's single mesh is overwritten. TextMeshPro
            // uses the index to pick which of the text's meshes to update.
            mesh.vertices = (Vector3[])geometry.vertices.Clone();
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        [SerializeField] private int valueField;

        public int value
        {
            get { return valueField; }
            set { valueField = value; }
        }
    }
}
