// Stand-in for Unity's GameObject: active state, components and the lifecycle calls Unity makes when an
// object becomes active or inactive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> Components = new List<Component>();
        internal bool activeSelfField = true;
        private bool activeCached;
        private Transform transformField;

        /// <summary>
        /// A new object starts active at the root, as in Unity; with typeof(RectTransform) among the
        /// types it is made as a UI object.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            Init(name, Array.IndexOf(components, typeof(RectTransform)) >= 0);
            RefreshActive();

            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                    AddComponent(type);
            }
        }

        private GameObject(bool detached)
        {
        }

        internal static GameObject CreateDetached(string name, bool ui)
        {
            GameObject gameObject = new GameObject(true);
            gameObject.Init(name, ui);
            return gameObject;
        }

        private void Init(string objectName, bool ui)
        {
            name = objectName;
            transformField = ui ? new RectTransform() : new Transform();
            transformField.gameObject = this;
            Components.Add(transformField);
            All.Add(this);
        }

        public Transform transform => transformField;

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                // A destroyed object reads as inactive here, where Unity throws
                // MissingReferenceException when a destroyed GameObject is accessed.
                if (destroyed || !activeSelfField)
                    return false;

                Transform parent = transformField.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
                return;

            activeSelfField = value;
            RefreshActive();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return AttachComponent(type, true);
        }

        internal Component AttachComponent(Type type, bool runLifecycle)
        {
            // Unlike Unity, attributes such as RequireComponent and DisallowMultipleComponent are
            // ignored here: no required component is added and a second copy is not refused.
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Components.Add(component);
            component.OnAttached();

            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.Register(behaviour);

                if (runLifecycle && activeCached)
                    behaviour.Activate();
            }

            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in Components)
            {
                if (component is T found)
                    return found;
            }

            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();

            foreach (Component component in Components)
            {
                if (component is T found)
                    result.Add(found);
            }

            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
                return;

            foreach (Component component in gameObject.Components)
            {
                if (component is T found)
                    result.Add(found);
            }

            for (int i = 0; i < gameObject.transform.childCount; i++)
                Collect(gameObject.transform.GetChild(i).gameObject, includeInactive, result);
        }

        /// <summary>
        /// Turns a plain Transform into a RectTransform, as Unity does when a UI component is added.
        /// </summary>
        internal void EnsureRectTransform()
        {
            if (transformField is RectTransform)
                return;

            RectTransform rect = new RectTransform();
            rect.gameObject = this;
            rect.CopyValuesFrom(transformField);
            rect.TakeHierarchyFrom(transformField);
            Components[Components.IndexOf(transformField)] = rect;
            transformField = rect;
        }

        /// <summary>
        /// Brings this object and its children in line with their active state: Awake and OnEnable on
        /// activation, OnDisable on deactivation.
        /// </summary>
        internal void RefreshActive()
        {
            bool active = activeInHierarchy;

            if (active != activeCached)
            {
                activeCached = active;

                foreach (Component component in Components.ToArray())
                {
                    if (!(component is MonoBehaviour behaviour))
                        continue;

                    if (active)
                        behaviour.Activate();
                    else
                        behaviour.Deactivate();
                }
            }

            for (int i = 0; i < transformField.childCount; i++)
                transformField.GetChild(i).gameObject.RefreshActive();
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;

            for (int i = transformField.childCount - 1; i >= 0; i--)
                transformField.GetChild(i).gameObject.DestroyNow();

            foreach (Component component in Components.ToArray())
                DestroyComponent(component);

            transformField.Attach(null, false);
            destroyed = true;
            All.Remove(this);
        }

        internal void DestroyComponent(Component component)
        {
            if (component.destroyed)
                return;

            if (component is MonoBehaviour behaviour)
            {
                if (activeCached)
                    behaviour.Deactivate();

                behaviour.CallDestroy();
                PlayerLoop.Unregister(behaviour);
            }

            if (!(component is Transform))
                Components.Remove(component);

            component.destroyed = true;
        }
    }
}
