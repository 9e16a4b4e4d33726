// Stand-in for the Unity engine, not the engine: time, input, screen, application, resources and
// the device calls. Time follows the frames the host runs; there is no wall clock.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static float realtime, fixedTime, frameTime, frameDelta;
		internal static bool inFixed;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return inFixed ? fixedTime : frameTime; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		/// <summary>
		/// smoothDeltaTime is just deltaTime in this stub, without the smoothing Unity applies.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get { return realtime; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		/// <summary>Screen pixels from the bottom-left.</summary>
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static Touch[] touches { get { return Host.touches; } }
		public static int touchCount { get { return Host.touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static string persistentDataPath { get { return Host.persistentDataPath; } }
		public static string loadedLevelName { get { return Host.loadedLevelName; } }
		public static int loadedLevel { get { return Array.IndexOf(Host.levels, Host.loadedLevelName); } }
		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void LoadLevel(int index) { Host.pendingLevel = Host.levels[index]; }
	}

	public static class Resources
	{
		/// <summary>A Texture2D when Resources/path.png exists, null otherwise.</summary>
		public static Object Load(string path)
		{
			if (!File.Exists(Path.Combine(Host.resourcesPath, path + ".png"))) return null;
			Texture2D texture = new Texture2D();
			texture.name = path;
			return texture;
		}
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed 1 gives the same numbers every run; Unity seeds its generator anew at
		/// each start.
		/// </summary>
		static System.Random generator = new System.Random(1);
		public static float value { get { return (float)generator.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected string javaName;
		public AndroidJavaObject(string name) { javaName = name; }
		public T GetStatic<T>(string field)
		{
			// Nothing reaches Android: calls only print a line and return a T built from a string.
			Console.WriteLine("android: " + javaName + "." + field);
			return (T)Activator.CreateInstance(typeof(T), javaName + "." + field);
		}
		public void Call(string method, params object[] args)
		{
			Console.WriteLine("android: " + method + "(" + string.Join(", ", args) + ")");
		}
		public T Call<T>(string method, params object[] args)
		{
			Call(method, args);
			return (T)Activator.CreateInstance(typeof(T), method);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string name) : base(name) { }
	}

	public static class iPhoneUtils
	{
		public static void Vibrate() { Console.WriteLine("iphone: Vibrate()"); }
	}
}
