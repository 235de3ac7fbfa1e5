// Stand-in for Unity's object model: Object, GameObject, Component, Transform, MonoBehaviour and
// Animation, with Unity's lifecycle: Awake once when the object is first active, Start before the
// component's first frame, and coroutines stopped by SetActive(false) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool isDestroyed => destroyed;

        internal virtual Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Components are copied field by field, so a list or other reference field is shared with
        /// the original. Unity's Instantiate gives the copy its own serialized data.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();

        public static void Destroy(Object obj)
        {
            // Takes effect at once and sends no OnDestroy. Unity destroys the object after the
            // current frame's update and calls OnDestroy.
            obj.destroyed = true;
            EngineLoop.StopCoroutines(obj);
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.isDestroyed, bNull = b is null || b.isDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        // A prefab from Resources is an asset: its components never wake.
        internal bool isAsset;

        public Transform transform { get; }
        public bool activeSelf => active;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            return Attach((Component)Activator.CreateInstance(type));
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.awoken = false;
                Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var component in components)
                if (component is T found) return found;
            return null;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // No OnDisable or OnEnable is sent here, unlike Unity. Reactivating only sends Awake
            // to behaviours that never woke.
            if (!value)
            {
                EngineLoop.StopCoroutines(this);
                return;
            }
            foreach (var component in components.ToArray())
                if (component is MonoBehaviour behaviour) Wake(behaviour);
        }

        private void Wake(MonoBehaviour behaviour)
        {
            if (!active || isAsset || behaviour.awoken) return;
            behaviour.awoken = true;
            behaviour.Call("Awake");
            EngineLoop.starting.Add(behaviour);
        }

        internal override Object Clone()
        {
            var clone = new GameObject(name + "(Clone)");
            clone.active = false;
            clone.transform.position = transform.position;
            foreach (var component in components)
                if (!(component is Transform)) clone.Attach((Component)component.Clone());
            clone.SetActive(active);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool isDestroyed => destroyed || gameObject.destroyed;
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        // Unity calls its messages whatever their access; a thrown exception reaches the loop's caller.
        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool realtime, done;
    }

    /// <summary>Records that its clip plays; no clip is rendered.</summary>
    public class Animation : Component
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            // Always returns true, and isPlaying never goes back to false. Unity returns false
            // when there is no clip and clears isPlaying when the clip ends.
            isPlaying = true;
            return true;
        }
    }
}
