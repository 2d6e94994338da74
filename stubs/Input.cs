// Stand-in for the Unity engine (Unity is served by no package registry and is not rebuilt).
// Input answered from what the start program feeds in for each frame, the frame clock, the
// screen size, the log and resource loading.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Alpha7
	}

	/// <summary>
	/// Axes, buttons and keys as fed for the current frame. A button or key is down on the first
	/// frame it is held after a frame it was not.
	/// </summary>
	public static class Input
	{
		private static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		private static HashSet<string> s_Held = new HashSet<string>();
		private static HashSet<string> s_PrevHeld = new HashSet<string>();

		/// <summary>Sets what is held on the next frame: axis values by name, and held button and key names.</summary>
		public static void Feed( IDictionary<string, float> a_Axes, IEnumerable<string> a_Held )
		{
			s_Axes = new Dictionary<string, float>( a_Axes );
			s_PrevHeld = s_Held;
			s_Held = new HashSet<string>( a_Held );
		}

		internal static void Clear()
		{
			s_Axes.Clear();
			s_Held.Clear();
			s_PrevHeld.Clear();
		}

		public static float GetAxisRaw( string a_szName ) { return s_Axes.TryGetValue( a_szName, out float f ) ? f : 0f; }
		public static bool GetButton( string a_szName ) { return s_Held.Contains( a_szName ); }
		public static bool GetButtonDown( string a_szName ) { return s_Held.Contains( a_szName ) && !s_PrevHeld.Contains( a_szName ); }
		public static bool GetKeyDown( KeyCode a_Key ) { return GetButtonDown( a_Key.ToString() ); }
	}

	/// <summary>Advanced by EngineLoop.RunFrame: one frame and one physics step of 1/60 s.</summary>
	public static class Time
	{
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Screen
	{
		public static int width { get { return 1200; } }
		public static int height { get { return 800; } }
	}

	/// <summary>Writes to standard error, apart from the match the start program prints.</summary>
	public static class Debug
	{
		public static void Log( object a_Message ) { System.Console.Error.WriteLine( a_Message ); }
	}

	/// <summary>No assets ship with the project: every load gives a blank placeholder font of that name.</summary>
	public static class Resources
	{
		public static Object Load( string a_szPath ) { return new Font { name = a_szPath }; }
	}
}
