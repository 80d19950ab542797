// Stand-in for the Unity engine: time, input, screen, levels and settings. What a player would
// see that no object holds is written to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }

		// The physics step: FixedUpdate and the trigger messages run once for each such time.
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		E = 101
	}

	// Keys are down in the frame that they are pressed.
	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}

		public static bool GetButtonDown(string buttonName)
		{
			KeyCode key;
			return Enum.TryParse(buttonName, out key) && pressed.Contains(key);
		}
	}

	public static class Screen
	{
		static bool full, fullAsked, cursor = true;

		// A change takes effect at the end of the frame.
		public static bool fullScreen { get { return full; } set { fullAsked = value; } }

		public static bool showCursor
		{
			get { return cursor; }
			set
			{
				if (value != cursor)
					Console.WriteLine("Screen.showCursor " + value);
				cursor = value;
			}
		}

		internal static void EndFrame()
		{
			if (fullAsked != full)
				Console.WriteLine("Screen.fullScreen " + fullAsked);
			full = fullAsked;
		}
	}

	public static class Application
	{
		// Loaded at the end of the frame, by the builder registered for it.
		public static void LoadLevel(int index)
		{
			Engine.levelToLoad = index;
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
	}

	public static class Debug
	{
		// There is nothing to draw on.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
