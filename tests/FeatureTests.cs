/*
 * Drives a fresh two-fighter match in each test through Run strings, each giving a number of
 * frames and the inputs held over them. After each run the test checks a fighter's state, position
 * and percentage, or reads the HUD back through Hud. Many tests first let a few idle frames pass,
 * or move a fighter, so it stands on the ground and in place before any input begins. Percentage
 * rises as damage lands, and energy is read from the height of the gauge's fill.
 */
using UnityEngine;
using Xunit;
using ERCharacter;

namespace Tests
{
	/// <summary>One test a feature, run through the start program's match.</summary>
	public class FeatureTests : MatchTest
	{
		[Fact]
		public void StartLoadsTheFontAndIdlesOnTheGround()
		{
			m_Match.Run( "20" );
			Assert.Equal( "Fonts/pricedown bl", P1.m_GSHealthFont.font.name );
			Assert.Equal( eCharacterState.ePSIdle, P1.m_PlayState );
			// A fighter standing on the ground rests with its y between 0.3 and 0.45, and the
			// landing test reuses this band.
			Assert.InRange( P1.transform.position.y, 0.3f, 0.45f );
		}

		[Fact]
		public void EachPlayersInputDrivesOnlyItsFighter()
		{
			m_Match.Run( "10" );
			m_Match.Run( "20 P2 Horizontal=1" );
			// P1 starts at x = -2 and stays there while only P2's stick is held.
			Assert.Equal( -2f, P1.transform.position.x, 2 );
			Assert.True( P2.transform.position.x > 2.5f );
		}

		[Fact]
		public void WalkIgnoresTheDeadZoneAndTurnsToTheStick()
		{
			m_Match.Run( "10" );
			// A stick value of 0.1 is inside the dead zone, so P1 stays at x = -2.
			m_Match.Run( "10 P1 Horizontal=0.1" );
			Assert.Equal( -2f, P1.transform.position.x, 2 );
			m_Match.Run( "10 P1 Horizontal=-1" );
			Assert.Equal( eCharacterState.ePSWalk, P1.m_PlayState );
			Assert.True( P1.transform.position.x < -2.3f );
			Assert.False( P1.getDirectionFaceRight() );
		}

		[Fact]
		public void JumpMidAirJumpAndLandingWithAStep()
		{
			m_Match.Run( "10" );
			m_Match.Run( "1 P1 Jump" );
			m_Match.Run( "12" );
			float fFirstJumpY = P1.transform.position.y;
			Assert.True( fFirstJumpY > 1f );
			m_Match.Run( "1 P1 Jump" );
			m_Match.Run( "10" );
			Assert.True( P1.transform.position.y > fFirstJumpY );
			// Clearing the ground's played sounds here means only the landing can add the step
			// sound checked below.
			m_Match.m_Ground.GetComponent<AudioSource>().played.Clear();
			m_Match.Run( "120" );
			Assert.Equal( eCharacterState.ePSIdle, P1.m_PlayState );
			Assert.InRange( P1.transform.position.y, 0.3f, 0.45f );
			Assert.Contains( m_Match.m_Ground.m_SFXStep, m_Match.m_Ground.GetComponent<AudioSource>().played );
		}

		[Fact]
		public void GuardTakesAFractionOfAHitAndPaysWithEnergy()
		{
			// At x = -1.3, P2 stands within reach of P1, who starts at x = -2.
			P2.transform.position = new Vector3( -1.3f, 0.5f, 0f );
			m_Match.Run( "200" );
			m_Match.Run( "2 P2 Guard" );
			// Read after two frames of guard, so the drop below covers the rest of the held guard
			// and the blocked hit.
			float fGauge = Hud.Gauge( P2 );
			m_Match.Run( "1 P2 Guard P1 Attack" );
			m_Match.Run( "12 P2 Guard" );
			Assert.Equal( eCharacterState.ePSGuard, P2.m_PlayState );
			// Only 0.2 to 0.3 of the hit reaches P2's percentage while it guards.
			Assert.InRange( P2.m_fHealth, 0.2f, 0.3f );
			Assert.InRange( fGauge - Hud.Gauge( P2 ), 7.8f, 7.9f );
			// Letting go of guard with the stick held sideways walks.
			m_Match.Run( "20 P2 Horizontal=1" );
			Assert.Equal( eCharacterState.ePSWalk, P2.m_PlayState );
		}

		[Fact]
		public void StickDownDucks()
		{
			m_Match.Run( "10" );
			m_Match.Run( "5 P1 Vertical=-1" );
			Assert.Equal( eCharacterState.ePSDuck, P1.m_PlayState );
			Assert.Equal( 0.625f, P1.GetComponent<BoxCollider2D>().size.y );
		}

		[Fact]
		public void AStandAttackHitsFromTheMoveTableOncePerSwing()
		{
			P2.transform.position = new Vector3( -1.3f, 0.5f, 0f );
			m_Match.Run( "10" );
			// 200 dizzy points are not enough to make P1 dizzy; the rule tests show that a second
			// 200 is needed.
			ProjectileBase.sDamage dizzying = Hud.Hit( 0f );
			dizzying.f_sDDizzyPower = 200f;
			P1.AttemptInflictInjuryToMe( P2.transform.position, dizzying, 100f, false );
			m_Match.Run( "1" );
			m_Match.Run( "1 P1 Attack" );
			Assert.Equal( eCharacterState.ePSStandAttack, P1.m_PlayState );
			m_Match.Run( "20" );
			// The window is 5 ± 0.16, the move's power with its random spread.
			Assert.InRange( P2.m_fHealth, 4.84f, 5.16f );
			// A clean hit clears the attacker's own dizzy points, so 100 more do not make it dizzy.
			dizzying.f_sDDizzyPower = 100f;
			P1.AttemptInflictInjuryToMe( P2.transform.position, dizzying, 100f, false );
			m_Match.Run( "1" );
			Assert.Null( Hud.Ailment( P1 ) );
		}

		[Fact]
		public void AnUpAttackHitsWithItsOwnPower()
		{
			P2.transform.position = new Vector3( -1.5f, 0.5f, 0f );
			m_Match.Run( "10" );
			m_Match.Run( "1 P1 Vertical=1 P1 Attack" );
			Assert.Equal( eCharacterState.ePSUpAttack, P1.m_PlayState );
			m_Match.Run( "30" );
			// The window 12.59 to 13.41 centres on 13, well above the stand attack's 5.
			Assert.InRange( P2.m_fHealth, 12.59f, 13.41f );
		}

		[Fact]
		public void ASpecialIsRefusedWithoutEnergyAndPaidWithIt()
		{
			m_Match.Run( "10" );
			m_Match.Run( "1 P1 Elemental" );
			Assert.Equal( eCharacterState.ePSIdle, P1.m_PlayState );
			// Without enough energy the gauge's first draw is tinted, with its red channel below
			// 1.
			Assert.True( Hud.Draws( P1, P1.m_T2DElementalGaugeGUI )[0].color.r < 1f );

			// 200 idle frames refill enough energy to pay for the special.
			m_Match.Run( "200" );
			float fGauge = Hud.Gauge( P1 );
			m_Match.Run( "12 P1 Elemental" );
			Assert.Equal( eCharacterState.ePSStandSpecial, P1.m_PlayState );
			// About 10 energy is paid over the 12 frames.
			Assert.InRange( fGauge - Hud.Gauge( P1 ), 9.5f, 10f );
		}

		[Fact]
		public void AHitPushesAndStunsItsTarget()
		{
			m_Match.Run( "10" );
			ProjectileBase.sDamage hit = Hud.Hit( 10f );
			// The x force pushes P2 back, and the stun force keeps it injured over the frames that
			// follow.
			hit.f_sDXAxisAtkForce = 225f;
			hit.f_sDStunForce = 20f;
			Assert.True( P2.AttemptInflictInjuryToMe( P1.transform.position, hit, 100f, false ) );
			// Power 10 at 100 adds exactly 10 to P2's percentage.
			Assert.Equal( 10f, P2.m_fHealth, 3 );
			m_Match.Run( "10" );
			Assert.Equal( eCharacterState.ePSInjured, P2.m_PlayState );
			Assert.True( P2.transform.position.x > 2.1f );
		}

		[Fact]
		public void AnAilmentShowsTicksAndExpires()
		{
			m_Match.Run( "10" );
			Assert.True( P1.AttemptApplyAilment( ProjectileBase.eAilment.eAilPoison ) );
			m_Match.Run( "100" );
			Assert.Equal( new Vector2( 0.25f, 0f ), Hud.Ailment( P1 ) );
			Assert.Equal( 7f, P1.m_fHealth, 1 );
			m_Match.Run( "201" );
			Assert.Null( Hud.Ailment( P1 ) );
			Assert.Equal( 21f, P1.m_fHealth, 1 );
		}

		[Fact]
		public void EnergyRefillsAfterTheBreatherAndIsCapped()
		{
			m_Match.Run( "90" );
			float fSlow = Hud.Gauge( P1 );
			m_Match.Run( "60" );
			// Energy grows by only about 3 over the first 90 frames, then by about 12.5 over the
			// next 60.
			Assert.InRange( fSlow, 2.9f, 3.1f );
			Assert.InRange( Hud.Gauge( P1 ) - fSlow, 12.3f, 12.7f );
			P1.giveElemenalEnergy( 200f );
			m_Match.Run( "1" );
			// Giving 200 energy overfills the gauge, which then reads the cap of 100.
			Assert.Equal( 100f, Hud.Gauge( P1 ), 3 );
		}

		[Fact]
		public void AnItemIsPickedUpThrownUsedAndDropped()
		{
			m_Match.Run( "10" );
			// Walking right for 12 frames brings P1 onto the item, so the attack picks it up.
			m_Match.Run( "12 P1 Horizontal=1" );
			m_Match.Run( "1 P1 Attack" );
			Assert.False( m_Match.m_Item.IsReadyToPickUp() );
			Assert.Same( P1.m_THeldItemPosition, m_Match.m_Item.transform.parent );
			m_Match.Run( "6" );
			// A second attack while holding throws the item, which lands more than 0.6 ahead of P1
			// and can be picked up again.
			m_Match.Run( "1 P1 Attack" );
			m_Match.Run( "10" );
			Assert.True( m_Match.m_Item.IsReadyToPickUp() );
			Assert.True( m_Match.m_Item.transform.position.x > P1.transform.position.x + 0.6f );

			m_Match.m_Item.transform.position = P1.transform.position;
			// With this use energy, using the held item raises the gauge by 20.
			m_Match.m_Item.m_fHeldUseEnergy = 20f;
			m_Match.Run( "1 P1 Attack" );
			m_Match.Run( "1" );
			float fGauge = Hud.Gauge( P1 );
			m_Match.Run( "1 P1 Attack" );
			Assert.InRange( Hud.Gauge( P1 ) - fGauge, 20f, 20.1f );
			// Guarding drops the held item.
			m_Match.Run( "1 P1 Guard" );
			Assert.True( m_Match.m_Item.IsReadyToPickUp() );
		}

		[Fact]
		public void APlatformCarriesTheFighterOnIt()
		{
			P1.transform.position = new Vector3( 4f, 2.5f, 0f );
			// These 40 frames let P1 fall from (4, 2.5) onto the platform before both x positions
			// are recorded.
			m_Match.Run( "40" );
			float fPlatformX = m_Match.m_Platform.transform.position.x;
			float fFighterX = P1.transform.position.x;
			m_Match.Run( "30" );
			Assert.True( P1.transform.position.y > 2f );
			// Over the next 30 frames P1's x moves by the same amount as the platform's, to two
			// decimals.
			Assert.Equal( m_Match.m_Platform.transform.position.x - fPlatformX, P1.transform.position.x - fFighterX, 2 );
		}

		[Fact]
		public void Key7HandsAFighterToTheAiWhichChasesAndAttacks()
		{
			P2.transform.position = new Vector3( 3f, 0.5f, 0f );
			m_Match.Run( "10" );
			// Key 7 switches P1's input style to AI.
			m_Match.Run( "1 key=Alpha7" );
			Assert.Equal( ePlayerInputStyle.ePSAI, P1.m_InputStyle );
			m_Match.Run( "30" );
			Assert.True( P1.transform.position.x > 0f );
			bool bAttacked = false;
			// Any state whose name contains Attack counts, so a stand attack, an up attack or any
			// other attack passes.
			for( int i = 0; i < 60 && !bAttacked; i++ )
			{
				m_Match.Run( "1" );
				bAttacked = P1.m_PlayState.ToString().Contains( "Attack" );
			}
			Assert.True( bAttacked );
		}

		[Fact]
		public void TheHudShowsDamageAndKO()
		{
			m_Match.Run( "10" );
			P1.AttemptInflictInjuryToMe( P2.transform.position, Hud.Hit( 12.5f ), 100f, false );
			m_Match.Run( "1" );
			// The percentage is printed with one decimal, right-aligned in eight characters.
			Assert.Equal( "   12.5%", Hud.Text( P1 ) );
			P1.SetCharacterToFainted();
			m_Match.Run( "1" );
			// A fainted fighter shows K.O. instead of a percentage.
			Assert.Equal( "K.O.", Hud.Text( P1 ) );
		}

		[Fact]
		public void AFaintFadesAndEndsAfter24Frames()
		{
			m_Match.Run( "30" );
			P1.SetCharacterToFainted();
			// Halfway through the 24 frames P1 is still fading, and its sprite's red is already
			// below 1.
			m_Match.Run( "12" );
			Assert.False( P1.IsCharacterFullyFainted() );
			Assert.True( P1.GetComponent<SpriteRenderer>().color.r < 1f );
			m_Match.Run( "12" );
			Assert.True( P1.IsCharacterFullyFainted() );

			// A forced faint skips the fade, so a single frame is enough.
			P2.ForceCharacterFaint();
			m_Match.Run( "1" );
			Assert.True( P2.IsCharacterFullyFainted() );
		}

		[Fact]
		public void OtherClassesReachTheFighterThroughItsPublicCalls()
		{
			m_Match.Run( "1" );
			// P2 is fighter index 1 and has input ID 2.
			Assert.Equal( 2, P2.getInputID() );
			Assert.Same( P2.m_THeadEquipPosition, P2.getHeadEquipTransform() );
			// The closest character to index 1, P2, is P1, the only other fighter.
			Assert.Same( P1.gameObject, m_Match.m_Manager.CalculateClosestCharacter( 1 ) );
		}
	}
}
