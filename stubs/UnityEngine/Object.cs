// Stand-in for Unity's UnityEngine.Object: names, Instantiate as a deep copy of a hierarchy, Destroy at the
// end of the frame, FindAnyObjectByType, and Unity's rule that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);

            if (aNull || bNull)
                return aNull && bNull;

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Uses the type's short name, where Unity writes the full name with its namespace, as
            // in "Main Camera (UnityEngine.Camera)".
            return name + " (" + GetType().Name + ")";
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            foreach (GameObject gameObject in GameObject.All.ToArray())
            {
                if (!gameObject.activeInHierarchy)
                    continue;

                // Only components are searched, so a call for GameObject always yields null here,
                // whereas Unity's FindAnyObjectByType<GameObject> returns an active GameObject.
                foreach (Component component in gameObject.Components)
                {
                    if (component is T found)
                        return found;
                }
            }

            return null;
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
                return;

            PlayerLoop.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        /// <summary>
        /// Copies the whole hierarchy of the original's GameObject with its components and their
        /// serialized fields; references into the copied hierarchy are pointed at the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original is GameObject go ? go : ((Component)(object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();

            GameObject copy = CloneObjects(source, map);

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component component && !(component is Transform))
                    CopySerializedFields(component, pair.Value, map);
            }

            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent, worldPositionStays);
            copy.RefreshActive();

            return (T)map[original];
        }

        private static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = GameObject.CreateDetached(source.name, source.transform is RectTransform);
            copy.activeSelfField = source.activeSelf;
            map[source] = copy;

            copy.transform.CopyValuesFrom(source.transform);
            map[source.transform] = copy.transform;

            foreach (Component component in source.Components)
            {
                if (component is Transform)
                    continue;

                Component clone = copy.AttachComponent(component.GetType(), false);

                if (component is Behaviour behaviour)
                    ((Behaviour)clone).enabledField = behaviour.enabledField;

                map[component] = clone;
            }

            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CloneObjects(source.transform.GetChild(i).gameObject, map);
                child.transform.Attach(copy.transform, false);
            }

            return copy;
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                return false;

            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                return false;

            // Beyond delegates the field's type is not checked, so a public interface or
            // Dictionary field counts as serialized here for cloning and for JSON, though Unity
            // serializes neither.
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        /// <summary>
        /// Base class fields first, each class's in declaration order.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();

            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
                chain.Insert(0, current);

            foreach (Type current in chain)
            {
                FieldInfo[] fields = current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                foreach (FieldInfo field in fields)
                {
                    if (IsSerialized(field))
                        yield return field;
                }
            }
        }

        private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;

            if (value is Object unityObject)
                return map.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;

            Type type = value.GetType();

            if (type.IsValueType || value is string)
                return value;

            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);

                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);

                return copy;
            }

            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);

                foreach (object item in list)
                    copy.Add(CopyValue(item, map));

                return copy;
            }

            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                CopySerializedFields(value, copy, map);
                return copy;
            }

            // An object of a class without [Serializable] is handed to the clone as the same
            // reference here, whereas Unity does not serialize such a field and the clone keeps
            // its own initial value.
            return value;
        }
    }
}
