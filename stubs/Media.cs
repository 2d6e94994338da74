// Stand-in for the Unity engine (Unity is served by no package registry and is not rebuilt).
// Immediate-mode GUI that records its draws, and plain textures, fonts, sounds, sprites and
// animator parameters that keep what they are given.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Font : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
	}

	/// <summary>One recorded draw: a texture with its texture coordinates, or a label's text.</summary>
	public struct GUIDraw
	{
		public Object owner;
		public Rect position;
		public Texture2D texture;
		public Rect texCoords;
		public string text;
		public int fontSize;
		public Color color;
		public int depth;
	}

	/// <summary>Draws are kept in drawn, for the frame's OnGUI pass, tagged with the behaviour that drew them.</summary>
	public static class GUI
	{
		internal static Object s_Owner;

		public static readonly List<GUIDraw> drawn = new List<GUIDraw>();
		public static int depth;
		public static Color color = Color.white;

		public static void DrawTextureWithTexCoords( Rect a_Position, Texture2D a_Texture, Rect a_TexCoords )
		{
			drawn.Add( new GUIDraw { owner = s_Owner, position = a_Position, texture = a_Texture, texCoords = a_TexCoords, color = color, depth = depth } );
		}

		public static void Label( Rect a_Position, string a_szText, GUIStyle a_Style )
		{
			drawn.Add( new GUIDraw { owner = s_Owner, position = a_Position, text = a_szText, fontSize = a_Style.fontSize, color = color, depth = depth } );
		}
	}

	public class Animator : Component
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetFloat( string a_szName, float a_fValue ) { parameters[a_szName] = a_fValue; }
		public void SetBool( string a_szName, bool a_bValue ) { parameters[a_szName] = a_bValue; }
		public void SetTrigger( string a_szName ) { parameters[a_szName] = true; }
	}

	public class AudioSource : Component
	{
		public readonly List<AudioClip> played = new List<AudioClip>();
		public AudioClip clip;

		public void Play() { played.Add( clip ); }
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}
}
