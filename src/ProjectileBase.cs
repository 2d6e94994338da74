///////////////////////////////////////////////////////////////
// Program:  ProjectileBase.cs                               //
// Summary:  Damage data carried by an attack or projectile, //
//           with its element and ailment.                   //
///////////////////////////////////////////////////////////////

using UnityEngine;

namespace ERCharacter
{
	public class ProjectileBase
	{
		/// <summary>
		/// eAilNA means no ailment; a character holds at most one of the others at a time.
		/// </summary>
		public enum eAilment
		{
			eAilNA,
			eAilParalyze,
			eAilBurn,
			eAilMystify,
			eAilSlump,
			eAilPoison,
			eAilBurden,
			eAilDizzy
		}

		public enum eElement
		{
			eElementNA
		}

		/// <summary>
		/// One move's hitbox and effect. The hitbox is centred at v3_sDLocalPosition from the
		/// attacker and sized f_sDHitBoxWidth by f_sDHitBoxHeight.
		/// </summary>
		public struct sDamage
		{
			public Vector3 v3_sDLocalPosition;
			public float f_sDHitBoxWidth;
			public float f_sDHitBoxHeight;
			public eElement eEl_sDElementType;
			public float f_sDAttackPower;
			public float f_sDXAxisAtkForce;
			public float f_sDYAxisAtkForce;
			public float f_sDDizzyPower;
			public float f_sDStunForce;
			public float f_sDBlockedStunForce;
			public float f_sDBlockedElementalDrain;
			public eAilment eA_sDAilmentType;
			public float f_sDAilmentProbability;
			public float f_sDRandomizeRange;
			public int i_sDOwnerID;

			/// <summary>
			/// Resets every field to zero: an empty hitbox with no power, no element, no ailment
			/// and no owner.
			/// </summary>
			public void Initialize()
			{
				this = new sDamage();
			}
		}
	}
}
