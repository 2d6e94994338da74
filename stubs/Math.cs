// Stand-in for the Unity engine (Unity is served by no package registry and is not rebuilt).
// Vectors, colours, rectangles, layer masks and the math helpers the project calls.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float a_fX, float a_fY ) { x = a_fX; y = a_fY; }

		public static Vector2 zero { get { return new Vector2( 0f, 0f ); } }

		public static float Distance( Vector2 a_A, Vector2 a_B )
		{
			return (float) System.Math.Sqrt( ( a_A.x - a_B.x ) * ( a_A.x - a_B.x ) + ( a_A.y - a_B.y ) * ( a_A.y - a_B.y ) );
		}

		public static Vector2 operator +( Vector2 a_A, Vector2 a_B ) { return new Vector2( a_A.x + a_B.x, a_A.y + a_B.y ); }
		public static Vector2 operator *( Vector2 a_A, float a_f ) { return new Vector2( a_A.x * a_f, a_A.y * a_f ); }

		public static implicit operator Vector2( Vector3 a_V ) { return new Vector2( a_V.x, a_V.y ); }
		public static implicit operator Vector3( Vector2 a_V ) { return new Vector3( a_V.x, a_V.y, 0f ); }

		public override string ToString() { return string.Format( "({0:f2}, {1:f2})", x, y ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float a_fX, float a_fY, float a_fZ ) { x = a_fX; y = a_fY; z = a_fZ; }

		public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }
		public static Vector3 one { get { return new Vector3( 1f, 1f, 1f ); } }

		public static Vector3 Scale( Vector3 a_A, Vector3 a_B ) { return new Vector3( a_A.x * a_B.x, a_A.y * a_B.y, a_A.z * a_B.z ); }

		public static Vector3 operator +( Vector3 a_A, Vector3 a_B ) { return new Vector3( a_A.x + a_B.x, a_A.y + a_B.y, a_A.z + a_B.z ); }
		public static Vector3 operator -( Vector3 a_A, Vector3 a_B ) { return new Vector3( a_A.x - a_B.x, a_A.y - a_B.y, a_A.z - a_B.z ); }
		public static Vector3 operator -( Vector3 a_A ) { return new Vector3( -a_A.x, -a_A.y, -a_A.z ); }
		public static Vector3 operator *( Vector3 a_A, float a_f ) { return new Vector3( a_A.x * a_f, a_A.y * a_f, a_A.z * a_f ); }

		/// <summary>
		/// Prints only x and y to two places, unlike Unity, whose Vector3 text also shows z.
		/// </summary>
		public override string ToString() { return string.Format( "({0:f2}, {1:f2})", x, y ); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float a_fR, float a_fG, float a_fB ) { r = a_fR; g = a_fG; b = a_fB; a = 1f; }

		public static Color white { get { return new Color( 1f, 1f, 1f ); } }
		public static Color black { get { return new Color( 0f, 0f, 0f ); } }
		/// <summary>
		/// Pure yellow, unlike Unity's yellow, which is (1, 0.92, 0.016).
		/// </summary>
		public static Color yellow { get { return new Color( 1f, 1f, 0f ); } }

		/// <summary>Clamps t to [0, 1].</summary>
		public static Color Lerp( Color a_A, Color a_B, float a_fT )
		{
			float t = System.Math.Clamp( a_fT, 0f, 1f );
			return new Color( a_A.r + ( a_B.r - a_A.r ) * t, a_A.g + ( a_B.g - a_A.g ) * t, a_A.b + ( a_B.b - a_A.b ) * t );
		}

		public override string ToString() { return string.Format( "RGB({0:f2}, {1:f2}, {2:f2})", r, g, b ); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float a_fX, float a_fY, float a_fWidth, float a_fHeight ) { x = a_fX; y = a_fY; width = a_fWidth; height = a_fHeight; }

		public override string ToString() { return string.Format( "[{0:f1} {1:f1} {2:f1}x{3:f1}]", x, y, width, height ); }
	}

	/// <summary>A bit a layer: a game object on layer 8 matches a mask with bit 8 set.</summary>
	public struct LayerMask
	{
		public int value;

		public static implicit operator int( LayerMask a_Mask ) { return a_Mask.value; }
		public static implicit operator LayerMask( int a_iValue ) { return new LayerMask { value = a_iValue }; }
	}

	public static class Mathf
	{
		public static float Abs( float a_f ) { return System.Math.Abs( a_f ); }

		/// <summary>Runs 0 up to a_fLength and back down, repeating, as t grows.</summary>
		public static float PingPong( float a_fT, float a_fLength )
		{
			// C# % keeps the sign of a_fT, so t = -0.5 with length 1 gives -0.5 here, unlike
			// Unity, which wraps t into [0, 2) first and gives 0.5.
			float fCycle = a_fT % ( 2f * a_fLength );
			return a_fLength - Abs( fCycle - a_fLength );
		}
	}

	public static class Random
	{
		private static readonly System.Random s_Random = new System.Random();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range( int a_iMin, int a_iMax ) { return s_Random.Next( a_iMin, a_iMax ); }

		public static float Range( float a_fMin, float a_fMax ) { return a_fMin + (float) s_Random.NextDouble() * ( a_fMax - a_fMin ); }
	}
}
