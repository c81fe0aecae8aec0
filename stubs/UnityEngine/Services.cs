// Stand-in for Unity's static services (time, screen, application, device, log, player prefs, layers,
// gizmos, render settings), its yield instructions and its inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time
		{
			get { return (float)Engine.s_time; }
		}

		public static float deltaTime
		{
			get { return Engine.s_deltaTime; }
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		/// <summary>
		/// Sets the size at once and ignores fullscreen, unlike Unity, which applies the change
		/// after the current frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; private set; }

		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		internal static void NewPersistentFolder()
		{
			if (persistentDataPath != null && Directory.Exists(persistentDataPath))
				Directory.Delete(persistentDataPath, true);
			persistentDataPath = Directory.CreateTempSubdirectory("game-data-").FullName;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName; }
		}
	}

	public static class Handheld
	{
		// The device's vibrator; nothing to drive here.
		public static void Vibrate()
		{
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory, unlike Unity, which writes them to disk.
		/// </summary>
		internal static Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static bool HasKey(string key)
		{
			return s_values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			s_values.Remove(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return s_values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			s_values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return s_values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
		}
	}

	public static class LayerMask
	{
		static readonly string[] s_builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		internal static List<string> s_userLayers = new List<string>();

		/// <summary>
		/// An unknown name gets a new layer numbered from 8, unlike Unity, which returns -1.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int builtIn = Array.IndexOf(s_builtIn, layerName);
			if (builtIn >= 0) return builtIn;
			if (!s_userLayers.Contains(layerName)) s_userLayers.Add(layerName);
			return 8 + s_userLayers.IndexOf(layerName);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
	}

	public class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public class WaitForFixedUpdate
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}
