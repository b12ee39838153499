// Stand-in for Unity's Debug, Time, Application, PlayerPrefs and JsonUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace, LogType.Exception);
        }

        private static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            string prefix = type == LogType.Log ? string.Empty : type.ToString().ToUpperInvariant() + ": ";

            if (Application.consoleOutput)
                Console.WriteLine(prefix + text);

            Application.RaiseLog(text, type);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        private static string dataPathField = Path.Combine(AppContext.BaseDirectory, "Assets");

        internal static bool consoleOutput = true;

        /// <summary>
        /// A folder beside the running program; tests may point it elsewhere.
        /// </summary>
        public static string dataPath
        {
            get { return dataPathField; }
            set { dataPathField = value; }
        }

        public static event Action<string, string, LogType> logMessageReceived;
        public static event Action quitting;

        public static void Quit()
        {
            // Only raises the event; Unity then closes the player, but here nothing stops and the
            // caller carries on.
            quitting?.Invoke();
        }

        internal static void RaiseLog(string text, LogType type)
        {
            // The stack trace argument is always empty here, whereas Unity passes the stack trace
            // of the log call.
            logMessageReceived?.Invoke(text, string.Empty, type);
        }
    }

    /// <summary>
    /// Keys and values kept in a file under Application.dataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }

                return values;
            }
        }

        public static void DeleteKey(string key) => Values.Remove(key);
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string text) && int.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string text) && float.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out float value) ? value : defaultValue;
        }

        public static void Save()
        {
            // Only this call writes the file; Unity also saves prefs to disk on its own when the
            // application quits.
            Directory.CreateDirectory(Application.dataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>
    /// JSON of the public and [SerializeField] fields only, enums as numbers, as Unity writes it.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = CreateOptions(false);
        private static readonly JsonSerializerOptions IndentedOptions = CreateOptions(true);

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? IndentedOptions : Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        private static JsonSerializerOptions CreateOptions(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UseSerializedFields);

            return new JsonSerializerOptions { WriteIndented = indented, TypeInfoResolver = resolver, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        }

        private static void UseSerializedFields(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
                return;

            typeInfo.Properties.Clear();

            foreach (FieldInfo field in Object.SerializedFields(typeInfo.Type))
            {
                JsonPropertyInfo property = typeInfo.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                typeInfo.Properties.Add(property);
            }

            if (typeInfo.Type.GetConstructor(Type.EmptyTypes) == null)
                typeInfo.CreateObject = () => RuntimeHelpers.GetUninitializedObject(typeInfo.Type);
        }
    }
}
