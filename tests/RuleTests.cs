/*
 * Calls the fighters' damage, ailment and targeting methods directly, or after a few inputs, and
 * checks the exact numbers these rules yield. AttemptInflictInjuryToMe takes the other fighter's
 * position, a damage record and a percentage that scales the power. Hud.Hit sets only the power in
 * that record, so each test turns on a single field.
 */
using UnityEngine;
using Xunit;
using ERCharacter;

namespace Tests
{
	/// <summary>The rules the features rest on: damage, guard, ailments, dizziness, targets and items.</summary>
	public class RuleTests : MatchTest
	{
		[Fact]
		public void DamageScalesWithPowerAndSpreadAndIsCappedAt999Point9()
		{
			m_Match.Run( "10" );
			P1.AttemptInflictInjuryToMe( P2.transform.position, Hud.Hit( 10f ), 150f, true );
			// Power 10 at 150 adds 15.
			Assert.Equal( 15f, P1.m_fHealth, 3 );

			ProjectileBase.sDamage spread = Hud.Hit( 10f );
			spread.f_sDRandomizeRange = 0.0625f;
			P2.AttemptInflictInjuryToMe( P1.transform.position, spread, 100f, false );
			// A spread of 0.0625 on power 10 allows 10 ± 0.3125, half of 0.0625 times 10 on either
			// side.
			Assert.InRange( P2.m_fHealth, 9.6875f, 10.3125f );

			P1.m_fHealth = 999f;
			P1.AttemptInflictInjuryToMe( P2.transform.position, Hud.Hit( 10f ), 100f, false );
			// 999 plus 10 would be 1009, but the percentage stops at 999.9.
			Assert.Equal( 999.9f, P1.m_fHealth, 3 );
		}

		[Fact]
		public void ANegativePercentageFaintsAtZeroAndAFaintedFighterTakesNoHit()
		{
			m_Match.Run( "10" );
			P1.m_fHealth = -15f;
			// From -15 the hit brings P1 to -5, still below zero, so P1 is only injured.
			Assert.True( P1.AttemptInflictInjuryToMe( P2.transform.position, Hud.Hit( 10f ), 100f, false ) );
			Assert.Equal( eCharacterState.ePSInjured, P1.m_PlayState );
			P1.AttemptInflictInjuryToMe( P2.transform.position, Hud.Hit( 10f ), 100f, false );
			// The next hit takes P1 from -5 to 5, across zero, and P1 faints.
			Assert.Equal( eCharacterState.ePSFaint, P1.m_PlayState );
			Assert.False( P1.AttemptInflictInjuryToMe( P2.transform.position, Hud.Hit( 10f ), 100f, false ) );
			// The refused hit leaves the percentage at 5.
			Assert.Equal( 5f, P1.m_fHealth, 3 );
		}

		[Fact]
		public void GuardWithoutEnergyForTheDrainTakesTheFullHit()
		{
			// After 100 frames the gauge holds only a few points (about 3 at 90 frames in the
			// energy test), far short of the 50 the blocked hit would drain.
			m_Match.Run( "100" );
			m_Match.Run( "1 P1 Guard" );
			ProjectileBase.sDamage hit = Hud.Hit( 10f );
			hit.f_sDBlockedElementalDrain = 50f;
			P1.AttemptInflictInjuryToMe( P2.transform.position, hit, 100f, false );
			Assert.Equal( 10f, P1.m_fHealth, 3 );
			Assert.Equal( eCharacterState.ePSInjured, P1.m_PlayState );
		}

		[Fact]
		public void GuardBreaksWhenTheGaugeRunsOutAndBlockedStunHoldsTheGuard()
		{
			m_Match.Run( "100" );
			m_Match.Run( "16 P1 Guard" );
			// The energy from 100 frames pays for 16 frames of guard; on the 17th the gauge runs
			// out and P1 drops to idle.
			Assert.Equal( eCharacterState.ePSGuard, P1.m_PlayState );
			m_Match.Run( "1 P1 Guard" );
			Assert.Equal( eCharacterState.ePSIdle, P1.m_PlayState );

			m_Match.Run( "100" );
			m_Match.Run( "1 P2 Guard" );
			ProjectileBase.sDamage hit = Hud.Hit( 1f );
			hit.f_sDBlockedStunForce = 20f;
			// A blocked stun of 20 keeps P2 guarding for 15 frames after Guard is released, and P2
			// is idle by the 25th frame.
			P2.AttemptInflictInjuryToMe( P1.transform.position, hit, 100f, false );
			m_Match.Run( "15" );
			Assert.Equal( eCharacterState.ePSGuard, P2.m_PlayState );
			m_Match.Run( "10" );
			Assert.Equal( eCharacterState.ePSIdle, P2.m_PlayState );
		}

		[Fact]
		public void OnlyDizzyReplacesAnActiveAilmentAndOnlyOnce()
		{
			m_Match.Run( "10" );
			Assert.True( P1.AttemptApplyAilment( ProjectileBase.eAilment.eAilBurn ) );
			m_Match.Run( "1" );
			// Burn's icon cell sits at (0.5, 0.5) in the ailment texture.
			Assert.Equal( new Vector2( 0.5f, 0.5f ), Hud.Ailment( P1 ) );
			// While one ailment is active a second is refused, but dizzy takes over, and only
			// once.
			Assert.False( P1.AttemptApplyAilment( ProjectileBase.eAilment.eAilPoison ) );
			Assert.True( P1.AttemptApplyAilment( ProjectileBase.eAilment.eAilDizzy ) );
			Assert.False( P1.AttemptApplyAilment( ProjectileBase.eAilment.eAilDizzy ) );
			// Dizzy without dizzy points ends on the next frame.
			m_Match.Run( "1" );
			Assert.Null( Hud.Ailment( P1 ) );
		}

		[Fact]
		public void AHitRollsItsAilmentAndDizzinessBuildsPastTheLimit()
		{
			m_Match.Run( "10" );
			ProjectileBase.sDamage hit = Hud.Hit( 1f );
			hit.eA_sDAilmentType = ProjectileBase.eAilment.eAilBurden;
			// With the probability left at 0, the burden never lands on P1.
			P1.AttemptInflictInjuryToMe( P2.transform.position, hit, 100f, false );
			hit.f_sDAilmentProbability = 1f;
			// With probability 1, P2 always gets the burden, whose icon sits at (0.5, 0).
			P2.AttemptInflictInjuryToMe( P1.transform.position, hit, 100f, false );
			m_Match.Run( "1" );
			Assert.Null( Hud.Ailment( P1 ) );
			Assert.Equal( new Vector2( 0.5f, 0f ), Hud.Ailment( P2 ) );

			ProjectileBase.sDamage dizzying = Hud.Hit( 1f );
			dizzying.f_sDDizzyPower = 200f;
			// The first 200 dizzy points do not reach the limit; the second 200 do, and dizzy's
			// icon at (0.75, 0) appears.
			P1.AttemptInflictInjuryToMe( P2.transform.position, dizzying, 100f, false );
			m_Match.Run( "1" );
			Assert.Null( Hud.Ailment( P1 ) );
			P1.AttemptInflictInjuryToMe( P2.transform.position, dizzying, 100f, false );
			m_Match.Run( "1" );
			Assert.Equal( new Vector2( 0.75f, 0f ), Hud.Ailment( P1 ) );
		}

		[Fact]
		public void TheClosestLiveOtherFighterIsTheTarget()
		{
			CharacterBase p3 = m_Match.AddFighter( new Vector3( -3f, 0.5f, 0f ) );
			// The manager's character array is reset to include the third fighter, who stands at x
			// = -3, closer to P1 than P2 is.
			m_Match.m_Manager.m_Characters = m_Match.m_Fighters.ToArray();
			m_Match.Run( "10" );
			Assert.Same( p3.gameObject, m_Match.m_Manager.CalculateClosestCharacter( 0 ) );
			p3.SetCharacterToFainted();
			// A fainted fighter is passed over, so the next closest live fighter is chosen.
			Assert.Same( P2.gameObject, m_Match.m_Manager.CalculateClosestCharacter( 0 ) );
			P2.ForceCharacterFaint();
			// With every other fighter fainted, there is no target.
			Assert.Null( m_Match.m_Manager.CalculateClosestCharacter( 0 ) );
		}

		[Fact]
		public void AHeldItemIsNotTakenAndTheAttackGoesAhead()
		{
			P2.transform.position = new Vector3( -1.5f, 0.5f, 0f );
			m_Match.Run( "10" );
			m_Match.m_Item.transform.position = P1.transform.position;
			// P1 picks up the item, which is then moved onto P2; P2's attack goes ahead as a stand
			// attack while P1 keeps the item.
			m_Match.Run( "1 P1 Attack" );
			m_Match.m_Item.transform.position = P2.transform.position;
			m_Match.Run( "1 P2 Attack" );
			Assert.Equal( eCharacterState.ePSStandAttack, P2.m_PlayState );
			Assert.Same( P1.m_THeldItemPosition, m_Match.m_Item.transform.parent );
		}
	}
}
