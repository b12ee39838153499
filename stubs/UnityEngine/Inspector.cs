// Stand-in for the Unity Inspector: sets a serialized field by name, as a scene or prefab file would.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Inspector
    {
        /// <summary>
        /// An int given for an enum field becomes that enum value; an array given for a List field
        /// fills a new list.
        /// </summary>
        public static void Set(object target, string fieldName, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                if (field == null)
                    continue;

                if (value is int number && field.FieldType.IsEnum)
                    value = Enum.ToObject(field.FieldType, number);

                if (value is Array array && typeof(IList).IsAssignableFrom(field.FieldType) && !field.FieldType.IsArray)
                {
                    IList list = (IList)Activator.CreateInstance(field.FieldType);

                    foreach (object item in array)
                        list.Add(item);

                    value = list;
                }

                field.SetValue(target, value);
                return;
            }

            throw new MissingFieldException(target.GetType().Name, fieldName);
        }
    }
}
