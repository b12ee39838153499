/*
 * Reads and writes one serializable object per JSON file through Unity's JsonUtility. Load returns
 * a fresh T when the file is missing or blank, but creates and saves that file only when it is
 * missing.
 */
using System.IO;
using UnityEngine;

public static class JsonService
{
    public static T Load<T>(string path) where T : new()
    {
        if (!File.Exists(path))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            var emptyData = new T();

            Save(path, emptyData);

            return emptyData;
        }

        var json = File.ReadAllText(path);

        if (string.IsNullOrWhiteSpace(json))
        {
            return new T();
        }

        return JsonUtility.FromJson<T>(json);
    }

    public static void Save<T>(string path, T data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));

        var json = JsonUtility.ToJson(data, true);

        File.WriteAllText(path, json);
    }
}
