// Stand-in for the Unity engine, which cannot be had here: scene objects, components and their
// lifecycle, plain but working, with only the members that the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool alive { get { return !destroyed; } }

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || !a.alive;
			bool bNull = (object)b == null || !b.alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be passed here: a component fails the cast with
			// InvalidCastException, whereas Unity clones the component's GameObject and returns
			// the matching component.
			return (T)(Object)GameObject.Clone((GameObject)(Object)original);
		}

		/// <summary>
		/// Takes effect at the end of the frame; destroying twice is harmless.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				FrameLoop.destroying.Add(obj);
			}
		}

		public static T[] FindObjectsOfType<T>()
		{
			return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Activation here only runs Awake on components that have not had it; Unity also calls
		/// OnEnable, and OnDisable on deactivation, which this stub never calls.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			if (!wasActive && activeInHierarchy)
			{
				wake();
			}
		}

		/// <summary>
		/// Awake of every component in this active tree that has not had it yet.
		/// </summary>
		void wake()
		{
			foreach (Component component in components.ToArray())
			{
				component.wake();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.active)
				{
					child.gameObject.wake();
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (activeInHierarchy)
			{
				component.wake();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// Calls the named method on every script of this object, as an animation event does.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
				method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called on the removed components, unlike Unity.
		/// </summary>
		internal void destroyTree()
		{
			destroyed = true;
			all.Remove(this);
			transform.parent?.children.Remove(transform);
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.destroyTree();
			}
		}

		/// <summary>
		/// Copies the tree with its components. Fields of the copies that pointed inside the
		/// original, lists and arrays included, point at the copy's own objects. The copy sits at
		/// the root and keeps the original's activeSelf.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = copyTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (Component copy in map.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(copy, remap(field.GetValue(copy), map));
					}
				}
			}
			if (root.activeInHierarchy)
			{
				root.wake();
			}
			return root;
		}

		static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { active = original.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.eulerAngles = original.transform.eulerAngles;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component component in original.components.Skip(1))
			{
				Component clone = component.copy();
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in original.transform.children)
			{
				copyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj)
			{
				return map.TryGetValue(obj, out Object copy) ? copy : value;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(list.GetType());
				foreach (object item in list)
				{
					copy.Add(remap(item, map));
				}
				return copy;
			}
			return value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool alive { get { return !destroyed && !gameObject.destroyed; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual void wake()
		{
		}

		internal virtual Component copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		bool awoken;
		bool started;

		internal override void wake()
		{
			if (!awoken)
			{
				awoken = true;
				call("Awake");
			}
		}

		internal override Component copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.copy();
			copy.awoken = copy.started = false;
			return copy;
		}

		/// <summary>
		/// Start before the first Update, then Update.
		/// </summary>
		internal void update()
		{
			if (!started)
			{
				started = true;
				call("Start");
			}
			call("Update");
		}

		void call(string methodName)
		{
			for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}

		/// <summary>
		/// Runs to the first yield now; the rest runs in later frames while this object is active.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			FrameLoop.resume(this, routine);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		/// <summary>
		/// Setting the parent keeps the world position, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		/// <summary>
		/// Parent rotation is ignored: a parent at (1, 0, 0) with lossyScale (2, 2, 1) puts local
		/// (1, 1, 0) at (3, 2, 0), where Unity would also rotate it by the parent's eulerAngles.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 scale = parent.lossyScale, offset = value - parent.position;
				localPosition = new Vector3(divide(offset.x, scale.x), divide(offset.y, scale.y), divide(offset.z, scale.z));
			}
		}

		static float divide(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}
}
