// Stand-in for the rest of Unity's API that the scripts use: time, input, application, preferences, resources, camera, animation, particles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1, deltaTime, fixedDeltaTime = 0.02f, realtimeSinceStartup;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static KeyCode pressed;

		public static bool GetKeyDown(KeyCode key) => pressed == key;
	}

	public static class Application
	{
		public static bool isEditor, hasQuit;

		public static void Quit() => hasQuit = true;

		public static void LoadLevel(string name) => PlayerLoop.s_NextLevel = name;

		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Opening URL " + url);
	}

	public static class PlayerPrefs
	{
		static string s_Path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> s_Values = File.Exists(s_Path) ? File.ReadAllLines(s_Path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue) => s_Values.GetValueOrDefault(key, defaultValue);

		public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue.ToString()));

		public static void SetString(string key, string value) => s_Values[key] = value;

		public static void SetInt(string key, int value) => SetString(key, value.ToString());

		public static void Save() => File.WriteAllLines(s_Path, s_Values.Select(p => p.Key + "\t" + p.Value));
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = Environment.MachineName;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogWarning(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixels = Screen.height / (2 * orthographicSize);
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x * pixels + Screen.width / 2f, offset.y * pixels + Screen.height / 2f, offset.z);
		}
	}

	public enum WrapMode { Loop }

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public int layer;
		public WrapMode wrapMode;
		public float speed = 1;
		public bool enabled;
	}

	public class Animation : Component
	{
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name creates and keeps a new state here, unlike Unity, where a clip the
		/// component does not hold gives null.
		/// </summary>
		public AnimationState this[string name] => m_States.TryGetValue(name, out AnimationState state) ? state : m_States[name] = new AnimationState();

		/// <summary>
		/// Switches at once and ignores fadeLength, unlike Unity, which blends the clips over that
		/// time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => Play(animation);

		public void Play(string animation)
		{
			AnimationState state = this[animation];
			foreach(AnimationState other in m_States.Values.Where(s => s.layer == state.layer))
				other.enabled = false;
			state.enabled = true;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public int particleCount;

		public void Emit(int count) => particleCount += count;
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
