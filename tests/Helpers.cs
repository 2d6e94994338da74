using System.Linq;
using UnityEngine;
using ERCharacter;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

namespace Tests
{
	/// <summary>A fresh match for each test, with its two fighters.</summary>
	public abstract class MatchTest
	{
		protected readonly Start.Match m_Match = new Start.Match();
		protected CharacterBase P1 { get { return m_Match.m_Fighters[0]; } }
		protected CharacterBase P2 { get { return m_Match.m_Fighters[1]; } }
	}

	/// <summary>Reads a fighter's HUD from the draws its OnGUI recorded on the last frame.</summary>
	public static class Hud
	{
		public static GUIDraw[] Draws( CharacterBase a_Fighter, Texture2D a_Texture )
		{
			return GUI.drawn.Where( d => d.owner == a_Fighter && d.texture == a_Texture ).ToArray();
		}

		/// <summary>Energy from 0 to 100, from the height of the gauge's fill (64 pixels when full).</summary>
		public static float Gauge( CharacterBase a_Fighter )
		{
			return Draws( a_Fighter, a_Fighter.m_T2DElementalGaugeGUI )[1].position.height * 100f / 64f;
		}

		/// <summary>The corner of the ailment icon's cell in the ailment texture, or null with no icon.</summary>
		public static Vector2? Ailment( CharacterBase a_Fighter )
		{
			GUIDraw[] icon = Draws( a_Fighter, a_Fighter.m_T2DAilmentGUI );
			return icon.Length == 0 ? null : new Vector2( icon[0].texCoords.x, icon[0].texCoords.y );
		}

		public static string Text( CharacterBase a_Fighter )
		{
			return GUI.drawn.Single( d => d.owner == a_Fighter && d.text != null ).text;
		}

		/// <summary>A hit of the given power with no random spread, knockback or ailment.</summary>
		public static ProjectileBase.sDamage Hit( float a_fPower )
		{
			return new ProjectileBase.sDamage { f_sDAttackPower = a_fPower };
		}
	}
}
