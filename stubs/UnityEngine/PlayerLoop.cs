// Stand-in for Unity's player loop, the stand-in's own class for the host: levels, frames, physics steps and coroutines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static int s_Frame;
		internal static string s_NextLevel;
		static Dictionary<string, Action> s_Levels = new Dictionary<string, Action>();
		static float s_FixedTime;

		public static void Register(string level, Action build) => s_Levels[level] = build;

		public static void Load(string level)
		{
			foreach(GameObject obj in s_Objects)
				obj.m_Destroyed = true;
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_NextLevel = null;
			s_Levels[level]();
		}

		public static void Frame(float seconds)
		{
			s_Frame++;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			// Awake waits for the next frame here, unlike Unity, which calls it as soon as a
			// component is added.
			foreach(MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.m_Awoken))
			{
				behaviour.m_Awoken = true;
				behaviour.Send("Awake", null);
			}
			foreach(MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.m_Started))
			{
				behaviour.m_Started = true;
				behaviour.Send("Start", null);
			}
			for(s_FixedTime += Time.deltaTime; s_FixedTime >= Time.fixedDeltaTime; s_FixedTime -= Time.fixedDeltaTime)
			{
				Call("FixedUpdate");
				Physics2D.Step();
			}
			Call("Update");
			foreach(Coroutine coroutine in s_Coroutines.ToList())
			{
				if(coroutine.m_Owner.gameObject.m_Destroyed)
					s_Coroutines.Remove(coroutine);
				else if(coroutine.m_Frame < s_Frame && (coroutine.m_Wait -= Time.deltaTime) <= 0 && !coroutine.Step())
					s_Coroutines.Remove(coroutine);
			}
			Call("LateUpdate");
			s_Objects.RemoveAll(o => o.m_Destroyed);
			Input.pressed = KeyCode.None;
			if(s_NextLevel != null)
				Load(s_NextLevel);
		}

		static void Call(string methodName)
		{
			foreach(MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
				behaviour.Send(methodName, null);
		}
	}
}
