// Stand-in for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject. MonoBehaviour messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are found by name, as Unity does.
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal virtual void OnAttached()
        {
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;

                enabledField = value;

                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                {
                    if (value)
                        behaviour.CallMessage("OnEnable");
                    else
                        behaviour.CallMessage("OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => enabledField && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> Messages =
            new ConcurrentDictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;

        internal bool HasMessage(string message)
        {
            return FindMessage(GetType(), message) != null;
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                CallMessage("Awake");
            }

            if (enabledField && !destroyed)
                CallMessage("OnEnable");
        }

        internal void Deactivate()
        {
            if (awoken && enabledField)
                CallMessage("OnDisable");
        }

        internal void CallDestroy()
        {
            if (awoken)
                CallMessage("OnDestroy");
        }

        /// <summary>
        /// Calls a message method; an exception is logged as Unity logs it and the caller goes on.
        /// </summary>
        internal void CallMessage(string message)
        {
            MethodInfo method = FindMessage(GetType(), message);

            if (method == null)
                return;

            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            return Messages.GetOrAdd((type, message), key =>
            {
                for (Type current = key.Item1; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
                {
                    MethodInfo method = current.GetMethod(key.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);

                    if (method != null)
                        return method;
                }

                return null;
            });
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity leaves a new instance's name empty and calls its Awake and OnEnable. This stub
            // names the instance after its type and calls no message on it.
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            instance.name = typeof(T).Name;
            return instance;
        }
    }
}
