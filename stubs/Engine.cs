// Stand-in for the 2D game engine that hosts the scripts in src/ (namespace UnityEngine). It is no
// engine: it keeps the scene's objects in memory and runs the scripts' life cycle (Awake, OnEnable,
// Start, Update) when Host.Step is called. Only the members that src/, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		DontRequireReceiver,
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	/// <summary>
	/// Plays the engine's part for whoever hosts the scripts: steps frames and forgets the scene.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// One frame: Start (the first time) then Update on each enabled behaviour of the active
		/// objects that existed when the frame began, in creation order.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			tk2dUITime.deltaTime = deltaTime;
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour == null || !behaviour.enabled || !go || !go.activeInHierarchy)
						continue;
					if (!behaviour.started)
					{
						behaviour.started = true;
						Call(behaviour, "Start");
					}
					Call(behaviour, "Update");
				}
			}
		}

		public static void Clear()
		{
			objects.Clear();
		}

		/// <summary>
		/// Calls the parameterless method of that name, public or not, declared on the component's
		/// type or a base type; does nothing when there is none.
		/// </summary>
		internal static void Call(Component component, string method_name)
		{
			MethodInfo method;
			if (!methods.TryGetValue((component.GetType(), method_name), out method))
			{
				for (Type type = component.GetType(); type != null && method == null; type = type.BaseType)
				{
					method = type.GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(component.GetType(), method_name)] = method;
			}
			if (method != null)
				method.Invoke(component, null);
		}
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Copies a GameObject with its children; the copy keeps the original's active state.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject copy = ((GameObject)original).Clone(null);
			copy.Wake();
			return copy;
		}

		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject)obj;
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			go.Remove();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform own_transform;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			own_transform = new Transform();
			own_transform.gameObject = this;
			Host.objects.Add(this);
		}

		public Transform transform { get { return own_transform; } }
		public bool activeSelf { get; private set; }
		internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component
		{
			Component component = Attach(typeof(T));
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && activeInHierarchy)
				behaviour.Wake();
			return (T)component;
		}

		public void SetActive(bool value)
		{
			bool was_active = activeInHierarchy;
			activeSelf = value;
			if (!was_active)
				Wake();
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
					return (T)(object)component;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			foreach (Component component in GetComponentsInChildren<Component>())
			{
				Host.Call(component, methodName);
			}
		}

		void Collect<T>(List<T> found, bool include_inactive)
		{
			if (!include_inactive && !activeInHierarchy)
				return;
			foreach (Component component in components)
			{
				if (component is T)
					found.Add((T)(object)component);
			}
			for (int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.Collect(found, include_inactive);
			}
		}

		Component Attach(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Awake (the first time) and OnEnable for each enabled behaviour of this object and its
		/// children, once they are active in the hierarchy.
		/// </summary>
		internal void Wake()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component component in components.ToArray())
			{
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null)
					behaviour.Wake();
			}
			for (int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.Wake();
			}
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components)
			{
				Component component_copy = copy.Attach(component.GetType());
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					field.SetValue(component_copy, field.GetValue(component));
				}
			}
			for (int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.Clone(copy.transform);
			}
			return copy;
		}

		internal void Remove()
		{
			destroyed = true;
			Host.objects.Remove(this);
			foreach (Component component in components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool is_enabled = true;
		bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return is_enabled; }
			set
			{
				bool was_enabled = is_enabled;
				is_enabled = value;
				if (value && !was_enabled && gameObject.activeInHierarchy)
					Host.Call(this, "OnEnable");
			}
		}

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Host.Call(this, "Awake");
			}
			if (is_enabled)
				Host.Call(this, "OnEnable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parent_transform;
		public Vector3 localPosition;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return parent_transform == null ? localPosition : parent_transform.position + localPosition; }
			set { localPosition = parent_transform == null ? value : value - parent_transform.position; }
		}

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				Vector3 world_position = position;
				if (parent_transform != null)
					parent_transform.children.Remove(this);
				parent_transform = value;
				if (value != null)
					value.children.Add(this);
				position = world_position;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
