// Stand-in for the Unity engine: its objects, components and assets, as far as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects, components and assets: each GameObject adds itself to Engine.Objects when
    /// constructed and keeps its components in a list searched by type. Instantiate clones through
    /// the virtual Clone, where a GameObject rebuilds itself with copies of its components, and
    /// Destroy leaves removal to the engine's frame.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual Object Clone() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object
        {
            var clone = (T)original.Clone();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        // Takes the object away at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; }

        // A new object joins the loaded scene.
        public GameObject()
        {
            name = "New Game Object";
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // The clone copies the tag and the components with their fields, and joins the loaded scene.
        internal override Object Clone()
        {
            var clone = new GameObject { tag = tag };
            foreach (var component in components)
            {
                clone.Attach((Component)component.Clone());
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Console.WriteLine(message);

        // Calls the named method, private ones too, that many seconds from now.
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 localEulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        // Both turn in local space, by degrees.
        public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.AngleAxis(angle, axis);
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    /// <summary>
    /// Unity's Material needs a shader to be constructed; here new Material() works and leaves
    /// color at zero.
    /// </summary>
    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        internal override Object Clone()
        {
            var clone = (LineRenderer)base.Clone();
            clone.positions = (Vector3[])positions.Clone();
            return clone;
        }
    }

    // Mass 1, and no gravity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force * Engine.Step;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
