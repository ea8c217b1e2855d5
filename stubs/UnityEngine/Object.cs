// Stand-in for Unity's objects: Object, GameObject, Component, Transform, MonoBehaviour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original) => ((GameObject)original).Clone();

		public static void Destroy(Object obj)
		{
			// Only GameObjects are affected, and only by a flag; destroying a component does
			// nothing here, unlike Unity, which removes it.
			if(obj is GameObject gameObject)
				gameObject.m_Destroyed = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component => PlayerLoop.s_Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_Components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Destroyed;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.s_Objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Animation animation => GetComponent<Animation>();

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : Component => m_Components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			m_Components.Add(component);
			return component;
		}

		public static GameObject Find(string name) => PlayerLoop.s_Objects.Find(o => o.name == name && o.activeInHierarchy);

		/// <summary>
		/// A message no behaviour handles is silently dropped, unlike Unity's default, which logs
		/// an error.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach(MonoBehaviour behaviour in m_Components.OfType<MonoBehaviour>().ToList())
				behaviour.Send(methodName, value);
		}

		/// <summary>
		/// Only this object's own components are copied, unlike Unity's Instantiate, which also
		/// clones the child objects.
		/// </summary>
		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name + "(Clone)") { tag = tag, layer = layer, activeSelf = activeSelf };
			copy.m_Components = m_Components.Select(c => c.Copy(copy)).ToList();
			copy.transform = copy.GetComponent<Transform>();
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool m_Awoken, m_Started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component Copy(GameObject to)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = to;
			copy.m_Awoken = copy.m_Started = false;
			return copy;
		}
	}

	public class Transform : Component
	{
		Vector3 m_LocalPosition;
		Transform m_Parent;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 eulerAngles;
		public Vector3 forward = Vector3.forward;

		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
			set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
		}

		public Transform parent
		{
			get => m_Parent;
			set
			{
				Vector3 worldPosition = position;
				m_Parent = value;
				position = worldPosition;
			}
		}

		public void LookAt(Vector3 worldPosition) => forward = worldPosition - position;

		public void Rotate(Vector3 eulers) => eulerAngles += eulers;
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { m_Owner = this, m_Routine = routine };
			if(coroutine.Step())
				PlayerLoop.s_Coroutines.Add(coroutine);
			return coroutine;
		}

		internal void Send(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal float m_Wait;
		internal int m_Frame;

		internal bool Step()
		{
			if(!m_Routine.MoveNext())
				return false;
			// Any yield but WaitForSeconds waits just one frame, unlike Unity, where yielding
			// another coroutine waits for it to finish.
			m_Wait = m_Routine.Current is WaitForSeconds wait ? wait.m_Seconds : 0;
			m_Frame = PlayerLoop.s_Frame;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) => m_Seconds = seconds;
	}
}
