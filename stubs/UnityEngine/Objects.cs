// Stand-in for the Unity engine's objects, components and transforms (not the engine): only what
// the project calls, plus new GameObject(name), AddComponent and SendMessage for the host's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class Object
	{
		public virtual string name { get; set; }

		// Copies the object with its components and children, at the same place.
		public static GameObject Instantiate(GameObject original)
		{
			// Unlike Unity, the copy keeps the original's name with no (Clone) suffix, and no
			// Awake is called on it.
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component clone = component.Copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children)
			{
				Instantiate(child.gameObject).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// Only the flag changes here; Unity would also call OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			// Unlike Unity, adding a component calls neither Awake nor OnEnable; the host sends
			// Awake itself.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls the named method, whatever its access, on each component of this object.
		public void SendMessage(string methodName)
		{
			// A method that no component has is skipped silently here, whereas Unity's default
			// SendMessage logs an error when there is no receiver.
			foreach (Component component in components.ToArray())
			{
				component.Call(methodName);
			}
		}

		internal IEnumerable<Component> Tree(bool includeInactive) => includeInactive || activeSelf
			? components.Concat(transform.children.SelectMany(c => c.gameObject.Tree(includeInactive)))
			: Enumerable.Empty<Component>();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.Tree(includeInactive).OfType<T>().ToArray();

		internal virtual Component Copy() => (Component)MemberwiseClone();

		internal void Call(string methodName) => GetType()
			.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
			?.Invoke(this, null);
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		// Disabling calls OnDisable, as the engine does.
		public bool enabled
		{
			get => isEnabled;
			set
			{
				// Only disabling calls a method here; Unity also calls OnEnable when a behaviour
				// is enabled again.
				bool disabling = isEnabled && !value;
				isEnabled = value;
				if (disabling)
				{
					Call("OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 localPosition;
		private Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		public Vector3 right => rotation * new Vector3(1f, 0f, 0f);
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

		public void LookAt(Transform target) => forward = target.position - position;
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
		public void Translate(Vector3 translation) => position = position + rotation * translation;
	}
}
