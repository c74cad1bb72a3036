// Stand-in for the Unity engine, the host of DamageSystem, which is not rebuilt here: only the
// members that DamageSystem, its example and its tests call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// As in Unity, an object reference answers true and null answers false.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }

        /// <summary>
        /// A component is named after its GameObject, as in Unity.
        /// </summary>
        public override string name
        {
            get { return gameObject.name; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Every GameObject made so far, for Find.
        /// </summary>
        private static readonly List<GameObject> _created = new List<GameObject>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            _created.Add(this);
        }

        public Transform transform { get; private set; }

        public static GameObject Find(string name)
        {
            return _created.Find(delegate(GameObject created) { return created.name == name; });
        }

        /// <summary>
        /// Creates the component on this object and calls its Awake at once, as the engine does:
        /// the most derived Awake, private ones in base classes included.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            for (Type type = typeof(T); type != null; type = type.BaseType)
            {
                MethodInfo awake = type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (awake != null)
                {
                    awake.Invoke(component, null);
                    break;
                }
            }
            return component;
        }
    }

    public class Transform
    {
        public Vector3 position { get; set; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", x, y, z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
