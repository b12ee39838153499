/*
 * Builds UI objects as the editor would: Make creates a GameObject with a RectTransform under a
 * parent at a local position, and Text, Image and Fill each add one component with its settings.
 * Fill builds on Image, which builds on Make<T>, so these three always place their object at the
 * parent's origin.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for building the scene as the Unity editor would: UI objects, texts, images and
/// serialized fields set by name.
/// </summary>
public static class SceneKit
{
    public static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        // Passing false keeps local values rather than the world position, so the localPosition
        // set next is relative to the parent.
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        return gameObject;
    }

    public static T Add<T>(GameObject gameObject) where T : Component
    {
        return gameObject.AddComponent<T>();
    }

    public static T Make<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    public static TMP_Text Text(string name, Transform parent, string text = "")
    {
        TMP_Text label = Make<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    public static Image Image(string name, Transform parent, Sprite sprite = null)
    {
        Image image = Make<Image>(name, parent);
        image.sprite = sprite;
        return image;
    }

    public static Image Fill(string name, Transform parent, float fill = 0f)
    {
        Image image = Image(name, parent);
        // The type is named in full because inside this class Image also names the helper method.
        image.type = UnityEngine.UI.Image.Type.Filled;
        image.fillAmount = fill;
        return image;
    }

    public static void Set(object target, string field, object value)
    {
        Inspector.Set(target, field, value);
    }

    public static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] sprites = new Sprite[count];

        // Names count from 1: prefix "s" with count 3 gives s1, s2, s3, and count 0 gives an empty
        // array.
        for (int i = 0; i < count; i++)
            sprites[i] = new Sprite(prefix + (i + 1));

        return sprites;
    }
}
