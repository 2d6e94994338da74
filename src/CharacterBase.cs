///////////////////////////////////////////////////////////////
// Program:  CharacterBase.cs                                //
// Summary:  Contains code to control the a character of the //
//           player or the AI for Elemental Rift.            //
///////////////////////////////////////////////////////////////

using UnityEngine;
using System.Collections.Generic;

using Platforms;
using Items;

namespace ERCharacter
{
	/// <summary>
	/// Drives one fighter from input through physics, hit detection and the on-screen display.
	/// Update reads the gamepad or runs ProcessAI, then runs the handler for m_PlayState, tracks
	/// any moving platform underfoot, refills the energy gauge and ticks ailments. FixedUpdate
	/// refreshes the ground flags, sets horizontal velocity for the state and launches pending
	/// jumps. LateUpdate carries the fighter along with its platform, and OnGUI draws the gauge,
	/// ailment icon and damage percentage. All timing counts Time.frameCount frames rather than
	/// seconds, so durations change with frame rate: at 60 fps, 60 frames is one second.
	/// </summary>
	public class CharacterBase : MonoBehaviour
	{
		///////////////////
		// G L O B A L S //
		///////////////////

		protected const float c_fDirectionInputDeadZone = 0.1875f;
		/// <summary>
		/// Radius of the circle at m_TGroundCheck used for both the ground check and the
		/// moving-platform check, so the two agree on what is underfoot.
		/// </summary>
		protected const float c_fGroundCheckRadius = 0.21875f;
		/// <summary>
		/// Larger circle at the feet used to find items to pick up, so an item lying slightly to
		/// one side can still be grabbed.
		/// </summary>
		protected const float c_fItemGroundCheckRadius = 0.375f;
		/// <summary>
		/// Share of damage that still lands when a physical hit is guarded: a 5-point hit adds only
		/// 0.25 to the damage percentage.
		/// </summary>
		protected const float c_fGuardedPhysicalMultiplier = 0.05f;
		/// <summary>
		/// Share of damage that still lands when an elemental hit is guarded. It is twice the
		/// physical share, so guarding stops specials less well.
		/// </summary>
		protected const float c_fGuardedElementalMultiplier = 0.1f;
		private const float c_fMaxSlopeThreshold = 0.75f;
		/// <summary>
		/// Upper cap on the damage percentage in m_fHealth while it is non-negative; any hit that
		/// would pass it clamps to 999.9.
		/// </summary>
		protected const float c_fMaxHealthPercentage = 999.9f;
		/// <summary>
		/// Frames the faint fade lasts. IsCharacterFullyFainted turns true, and the faint slide
		/// switches to halting, once this many frames have passed since m_fFaintBeginFrame.
		/// </summary>
		protected const float c_fFaintingProcessFrameCount = 24f;
		/// <summary>
		/// Scales the faint fade so the sprite stops 75% of the way from white to black instead of
		/// going fully black.
		/// </summary>
		private const float c_fFaintingFadingLerpMultiplier = 0.75f;
		private const int c_iGUIDepth = 3;
		/// <summary>
		/// Frames the ailment icon stays at its full 64-pixel size before it starts to shrink.
		/// </summary>
		private const float c_fFullSizeAilmentDisplayLength = 30f;
		/// <summary>
		/// Frames over which the ailment icon shrinks from 64 to 16 pixels, after the full-size
		/// period.
		/// </summary>
		private const float c_fAilmentDisplayShrinkLength = 15f;
		/// <summary>
		/// Frames the energy gauge takes to fade from black back to white after an attack fails for
		/// lack of energy.
		/// </summary>
		private const float c_fGUIEnergyExhaustDisplayLength = 12f;
		/// <summary>
		/// Damage percentage at which the health text reaches its largest font size and its colour
		/// reaches dark red.
		/// </summary>
		private const float c_fGUILifePercentageFullSizeCap = 255f;
		private const int c_iGUIFontMinSize = 12;
		private const int c_iGUIFontMaxSizeCap = 20;
		/// <summary>
		/// Extra font points shown on the frame a hit lands. The boost fades out linearly over
		/// c_fGUIFontInjuryFontSizeBoostFrameCount frames.
		/// </summary>
		private const int c_iGUIFontInjuryFontSizeBoost = 4;
		private const float c_fGUIFontInjuryFontSizeBoostFrameCount = 4f;
		/// <summary>
		/// Damage percentage that splits the low and high knockback and stun curves. It also scales
		/// every knockback force by 100.
		/// </summary>
		protected const float c_fBaseWeightMultiplierInjuryBalance = 100f;
		/// <summary>
		/// Factor applied to horizontal speed on each physics step while injured: 10 becomes 9,
		/// then 8.1, so a knockback slide dies out gradually.
		/// </summary>
		protected const float c_fInjuredHorizHaltingMultiplier = 0.9f;
		protected const string c_szGUIFontLoadPath = "Fonts/pricedown bl";
		protected const float c_fAilmentParalyzedGroundedSpeedMultiplier = 0.5f;
		protected const float c_fAilmentParalyzeAiredSpeedMultiplier = 0.625f;
		protected const float c_fAilmentBurnPhysicalAttackMultiplier = 0.5f;
		/// <summary>
		/// Damage percentage added per second while burned. It is scaled by Time.deltaTime, so it
		/// adds about 0.125 over the full burn.
		/// </summary>
		protected const float c_fAilmentBurnResidualDamagePerSec = 0.025f;
		protected const float c_fAilmentMystifyElementalAttackMultiplier = 0.5f;
		protected const float c_fAilmentMystifyGroundedSpeedMultiplier = 0.875f;
		protected const float c_fAilmentMystifyAiredSpeedMultiplier = 0.95f;
		protected const float c_fAilmentSlumpElementGaugeRecoveryMultiplier = 0.25f;
		/// <summary>
		/// Added to the damage percentage on every Update while poisoned. It is not scaled by
		/// Time.deltaTime, so the total depends on frame count.
		/// </summary>
		protected const float c_fAilmentPoisonResidualDamagePerSec = 0.07f;
		protected const float c_fAilmentBurdenJumpForceMultiplier = 0.625f;
		/// <summary>
		/// Dizzy points drained per second while the character is not dizzy, so built-up dizziness
		/// fades between hits.
		/// </summary>
		protected const float c_fAilmentDizzyRecoveryPerSec = 50f;
		/// <summary>
		/// Ailment lengths are counted in frames: 300 frames is five seconds at 60 fps.
		/// </summary>
		protected const float c_fAilmentParalyzeLength = 300f;
		protected const float c_fAilmentBurnLength = 300f;
		protected const float c_fAilmentMystifyLength = 300f;
		protected const float c_fAilmentSlumpLength = 300f;
		protected const float c_fAilmentPoisonLength = 300f;
		protected const float c_fAilmentBurdenLength = 300f;

		/// <summary>
		/// Selects whether Update reads the gamepad or runs ProcessAI. Start resets it to
		/// ePSStandard.
		/// </summary>
		public ePlayerInputStyle m_InputStyle;
		/// <summary>
		/// Current state. It changes only through SetPlayerState, which also stamps
		/// m_fPrevStateFrame on each change.
		/// </summary>
		public eCharacterState m_PlayState;
		/// <summary>
		/// Set to this in Start. SetPlayerState and the AI read the collider and position through
		/// it.
		/// </summary>
		protected CharacterBase Instance;

		public GUIStyle m_GSHealthFont;
		protected Color m_RGBGuiColor;
		public Texture2D m_T2DElementalGaugeGUI;
		public Texture2D m_T2DAilmentGUI;

		protected Animator m_Animator;
		/// <summary>
		/// Instance IDs of characters already struck by the current attack, so each target takes
		/// damage at most once per swing. TurnOffHitDetection clears it on every state change and
		/// during recovery.
		/// </summary>
		protected List<int> m_lstInjuredIDs;
		protected ERCharManager.CharacterManager m_CharManager;

		public AudioClip m_SFXStandAttack;
		public AudioClip m_SFXDuckAttack;
		public AudioClip m_SFXUpAttack;
		public AudioClip m_SFXJumpAttack;

		/// <summary>
		/// Attack statistics. The performed count rises once when an attack's active frames begin;
		/// the hit and guarded counts rise at most once per attack, guarded by the two trigger
		/// flags below.
		/// </summary>
		protected int m_iNumAttacksPerformed;
		protected int m_iNumAttacksHit;
		protected int m_iNumAttacksGuarded;
		protected bool m_bAttackHitTrigger;
		protected bool m_bAttackGuardTrigger;

		/// <summary>
		/// Only one ailment is held at a time; eAilNA means none. AttemptApplyAilment decides when
		/// a new one may replace the current one.
		/// </summary>
		protected ProjectileBase.eAilment m_AilmentStatus;

		/// <summary>
		/// Copy of Time.frameCount taken at the start of each Update. Every frame-based timer
		/// compares against it.
		/// </summary>
		protected float m_fCurrentFrame;
		/// <summary>
		/// Frame on which the current state was entered. Attack phases, jump prep and landing
		/// length are all measured from it.
		/// </summary>
		protected float m_fPrevStateFrame;
		protected float m_fPrevFootSFXFrame;
		/// <summary>
		/// Frame on which the current ailment began; each timed ailment ends 300 frames after it.
		/// </summary>
		protected float m_fAilmentBeginTick;
		/// <summary>
		/// Last frame on which energy was spent on a special, guarding or a failed attack. For
		/// m_fElementGaugeBreatherLength frames after it, the gauge refills only at the slow
		/// breather rate.
		/// </summary>
		protected float m_fPrevElementalAttackFrame;
		/// <summary>
		/// Frame of the last hit taken, guarded or not. OnGUI uses it for the brief
		/// enlarge-and-darken flash on the damage text.
		/// </summary>
		protected float m_fPrevFrameInjuryInflictedGUI;
		/// <summary>
		/// Frame on which an unaffordable attack emptied the gauge. It drives the black-to-white
		/// gauge fade in OnGUI.
		/// </summary>
		protected float m_fPrevFrameElementExhaust;
		protected float m_fFaintBeginFrame;
		/// <summary>
		/// Accumulated hit-stun in frames. The character stays injured, or locked in guard, until
		/// m_fPrevFrameInjuryInflicted plus this value is reached.
		/// </summary>
		protected float m_fStunValue;

		/// <summary>
		/// Damage percentage that rises with each hit. While non-negative it is capped at 999.9.
		/// While negative, hits push it toward zero, reaching zero faints the character, and OnGUI
		/// hides the number.
		/// </summary>
		public float m_fHealth;
		/// <summary>
		/// Energy gauge from 0 to m_fMaxElement. Attacks and specials pay into it, guarding drains
		/// it, and ElementalGaugeUpdate refills it in neutral states.
		/// </summary>
		protected float m_fElementGauge;
		/// <summary>
		/// Rises with each hit taken by the move's f_sDDizzyPower. Once it passes m_fDizzyLimit the
		/// dizzy ailment is applied.
		/// </summary>
		protected float m_fDizzyValue;

		/// <summary>
		/// Damage data of the attack now in its active frames, copied from one of the per-move
		/// structs below on the first active frame and reset by TurnOffHitDetection.
		/// </summary>
		protected ProjectileBase.sDamage m_sDamageData;
		/// <summary>
		/// False until an attack's first active frame, which uses it to play the sound, pay the
		/// cost and count the attack exactly once.
		/// </summary>
		protected bool m_bAttackEnabled;
		/// <summary>
		/// True while the ground-check circle touches ground. Around a jump launch,
		/// FixedUpdateGroundedCheck manages it together with m_bAirBorn.
		/// </summary>
		protected bool m_bGrounded;
		/// <summary>
		/// Set by the jump prep handlers in Update and consumed by the next FixedUpdate, which
		/// applies the jump force inside the physics step.
		/// </summary>
		protected bool m_bLaunchJump;

		public Transform m_TGroundCheck;
		public Transform m_THitBoxDetection;
		public Transform m_THeldItemPosition;
		public Transform m_THeadEquipPosition;

		public LayerMask m_LMGroundDefine;
		public LayerMask m_LMHitLayer;
		public LayerMask m_LMMovingPlatform;
		public LayerMask m_LMItemMask;

		/// <summary>
		/// Moving platform currently under the feet, found in Update and followed in LateUpdate.
		/// </summary>
		private Transform m_CurrentPlatform;
		protected GameObject m_gOHeldItem;
		protected GameObject m_gOAITarget;
		/// <summary>
		/// Frame on which the AI presses attack in close range. Three frames after it, the AI goes
		/// back to idle.
		/// </summary>
		protected int m_iAINextModeCheck;
		/// <summary>
		/// Random pick of 0, 1 or 2 in close range: 1 holds the stick up, 2 holds it down and 0
		/// leaves it neutral, which selects the attack.
		/// </summary>
		protected int m_iAIModeMiscData;

		protected bool m_bAttackInput;
		protected bool m_bSpecialInput;
		protected bool m_bJumpInput;
		protected bool m_bGuard;
		protected float m_fXAxisInput;
		protected float m_fYAxisInput;
		/// <summary>
		/// Strongest upward stick value seen during jump prep. It scales the jump force, and 0
		/// means full force.
		/// </summary>
		protected float m_fYMaxJumpRatePreJump;

		protected ProjectileBase.sDamage m_sDStandAttack;
		protected ProjectileBase.sDamage m_sDDuckAttack;
		protected ProjectileBase.sDamage m_sDUpAttack;
		protected ProjectileBase.sDamage m_sDJumpAttack;
		protected ProjectileBase.sDamage m_sDStandSpecial;
		protected ProjectileBase.sDamage m_sDDuckSpecial;
		protected ProjectileBase.sDamage m_sDUpSpecial;
		protected ProjectileBase.sDamage m_sDJumpSpecial;

		protected float m_fEleCostStandAttack;
		protected float m_fEleCostDuckAttack;
		protected float m_fEleCostUpAttack;
		protected float m_fEleCostJumpAttack;

		public int m_iInputID = 1;
		/// <summary>
		/// -1 means no hit-stun window is running. A hit sets it to the current frame only when it
		/// is not already set, so follow-up hits extend one window that starts at the first hit.
		/// </summary>
		protected float m_fPrevFrameInjuryInflicted = -1f;
		/// <summary>
		/// Jumps left while airborne; reset to m_iMaxMidAirJumps on every landing.
		/// </summary>
		protected int m_iNumRemainingMidAirJumps = 1;
		/// <summary>
		/// After a launch it is false while the feet still touch ground and true once they leave.
		/// Landing requires it to be true.
		/// </summary>
		protected bool m_bAirBorn = true;

		/// <summary>
		/// Platform position on the previous frame. Its difference from the current position is the
		/// shift applied to the character in LateUpdate.
		/// </summary>
		private Vector3 m_PlatformPrevFramePos = Vector3.zero;
		private Vector3 m_PlatformDelta = Vector3.zero;

		public AI.eAISubMode m_AIMode = AI.eAISubMode.eAISM_M_Idle;
		/// <summary>
		/// Distance to the target at which the AI stops chasing and switches to its close-range
		/// attack.
		/// </summary>
		protected float m_fAICloseRangeDistance = 0.75f;

		/// <summary>
		/// Minimum frames between footstep sounds while walking.
		/// </summary>
		protected float m_fWalkingSFXDelayFrames = 5f;
		protected float m_fWalkingSpeedAccel = 2675f;
		protected float m_fMaxWalkingSpeed = 16.5f;
		protected float m_fAirHorizontalSpeedAccel = 1800f;
		protected float m_fMaxAirHorizontalSpeed = 11f;
		protected float m_fMaxJumpingForce = 62500f;
		protected int m_iMaxMidAirJumps = 1;
		/// <summary>
		/// Factor applied to horizontal speed on each physics step while halting: 10 becomes 1,
		/// then 0.1, so the character stops almost at once.
		/// </summary>
		protected float m_fGroundedHaltingMultiplier = 0.1f;

		protected float m_fMaxElement = 100f;
		protected float m_fGuardElementConsumptionPerSec = 20f;
		protected float m_fFullElementRegenPerSec = 12.5f;
		/// <summary>
		/// Frames after spending energy during which the gauge refills at the breather rate of 2
		/// per second instead of the full 12.5.
		/// </summary>
		protected float m_fElementGaugeBreatherLength = 90f;
		protected float m_fBreatherElementRegenPerSec = 2f;

		protected float m_fAttackPower = 100f;
		protected float m_fDefensePower = 100f;
		protected float m_fElementAtkPower = 100f;
		protected float m_fElementDefPower = 100f;

		/// <summary>
		/// Dizzy threshold checked in AttemptInflictInjuryToMe; dizziness applies once the value
		/// exceeds it.
		/// </summary>
		protected float m_fDizzyLimit = 250f;
		protected float m_fDizzyRegenPerSec = 7.5f;
		protected float m_fDizziedRegenPerSec = 50f;
		protected float m_fDizziedRegenPerButton = 25f;

		/// <summary>
		/// Offsets and forces for the standing toss and for drops. The x values are mirrored by
		/// facing direction, and moving throws use the multipliers that follow.
		/// </summary>
		public Vector2 m_v2StandingItemTossLocalOffset = Vector2.zero;
		public float m_fStandingItemTossXForce = -4f;
		public float m_fStandingItemTossYForce = 4.6f;
		public float m_fStandingItemTossTorque = 700f;
		public Vector2 m_v2MovingThrowItemLocalOffset = Vector2.zero;
		public float m_fMovingThrowItemXMultiplier = 2f;
		public float m_fMovingThrowItemYMultiplier = 0.5f;
		public float m_fMovingThrowItemYBaseForce = 160f;
		public float m_fMovingThrowItemTorque = 360f;

		protected bool m_bFaceRight = true;

		/// <summary>
		/// Frame counts for each move. An attack runs through start-up, active and recovery frames
		/// in order, all measured from the state's entry frame.
		/// </summary>
		protected float m_fFrameCountWalkCycle = 5f;
		protected float m_fFrameCountJumpPrep = 3f;
		protected float m_fFrameCountLanding = 3f;
		protected float m_fFrameGuardPrep = 4f;
		protected float m_fFrameCountMidAirJumpPrep = 4f;
		protected float m_fFrameCountStandAttackStartUp = 4f;
		protected float m_fFrameCountStandAttackActive = 5f;
		protected float m_fFrameCountStandAttackRecovery = 6f;
		protected float m_fFrameCountDuckAttackStartUp = 8f;
		protected float m_fFrameCountDuckAttackActive = 6f;
		protected float m_fFrameCountDuckAttackRecovery = 10f;
		protected float m_fFrameCountUpAttackStartUp = 4f;
		protected float m_fFrameCountUpAttackActive = 18f;
		protected float m_fFrameCountUpAttackRecovery = 7f;
		protected float m_fFrameCountJumpAttackStartUp = 8f;
		protected float m_fFrameCountJumpAttackActive = 3f;
		protected float m_fFrameCountJumpAttackRecovery = 12f;
		protected float m_fFrameCountStandSpecialStartUp = 3f;
		protected float m_fFrameCountStandSpecialActive = 6f;
		protected float m_fFrameCountStandSpecialRecovery = 4f;
		protected float m_fFrameCountDuckSpecialStartUp = 10f;
		protected float m_fFrameCountDuckSpecialActive = 26f;
		protected float m_fFrameCountDuckSpecialRecovery = 3f;
		protected float m_fFrameCountUpSpecialStartUp = 7f;
		protected float m_fFrameCountUpSpecialActive = 48f;
		protected float m_fFrameCountUpSpecialRecovery = 5f;
		protected float m_fFrameCountJumpSpecialStartUp = 4f;
		protected float m_fFrameCountJumpSpecialActive = 7f;
		protected float m_fFrameCountJumpSpecialRecovery = 5f;

		/// <summary>
		/// Energy cost of each special. SetPlayerState refuses the move and empties the gauge when
		/// the gauge is below the cost.
		/// </summary>
		protected float m_fEleCostStandSpecial = 10f;
		protected float m_fEleCostDuckSpecial = 10f;
		protected float m_fEleCostUpSpecial = 10f;
		protected float m_fEleCostJumpSpecial = 10f;

		/// <summary>
		/// Resets runtime state when the component starts. The energy gauge begins at 0, so
		/// specials costing 10 stay unaffordable until the gauge has refilled.
		/// </summary>
		private void Start()
		{
			Instance = this;
			// Must exist before any state change, because TurnOffHitDetection clears it on every
			// change.
			m_lstInjuredIDs = new List<int>();

			m_Animator = GetComponent<Animator>();
			
			CharacterStatSetup();
			FrameDataSetup();
			AttackDataSetup();
			
			m_GSHealthFont.font = (Font) Resources.Load( c_szGUIFontLoadPath );
				
			m_InputStyle = ePlayerInputStyle.ePSStandard;

			m_PlayState = eCharacterState.ePSIdle;
				
			m_gOHeldItem = null;
			m_fCurrentFrame = 0f;		
			m_fPrevStateFrame = 0f;	
			m_fAilmentBeginTick = 0f;
				
			m_fPrevElementalAttackFrame = 0f;
			m_fFaintBeginFrame = 0f;
				
			m_fElementGauge = 0f;
			m_fDizzyValue = 0f;
				
			m_bFaceRight = true;
			m_bAirBorn = true;
			m_bLaunchJump = false;
				
			m_sDamageData.Initialize();
			// Ties the damage data to this fighter's input slot through the owner ID.
			m_sDamageData.i_sDOwnerID = m_iInputID;
				
			m_AilmentStatus = ProjectileBase.eAilment.eAilNA;
			m_InputStyle = ePlayerInputStyle.ePSStandard;
			SetPlayerState(eCharacterState.ePSIdle);
		}
		
		/// <summary>
		/// Runs once per rendered frame. Input or AI comes first so the state handler sees this
		/// frame's buttons; platform tracking, gauge refill and ailment ticks follow.
		/// </summary>
		private void Update()
		{
			m_fCurrentFrame = Time.frameCount;

			// The 7 key hands the fighter to the AI, whose idle mode sees the same press and picks
			// a target at once.
			if( Input.GetKeyDown( KeyCode.Alpha7 ) == true ) { m_InputStyle = ePlayerInputStyle.ePSAI; }

			// Any other input style skips both input and state handling, which freezes the state
			// machine.
			switch(m_InputStyle)
			{
				case ePlayerInputStyle.ePSStandard:
					ReadPlayerInput();
					StateManager();
					break;
				case ePlayerInputStyle.ePSAI:
					ProcessAI();
					StateManager();
					break;
			}
				
			// Looks for a moving platform under the feet with the same circle the ground check
			// uses.
			Collider2D colCurrentPlatform = Physics2D.OverlapCircle(m_TGroundCheck.position, c_fGroundCheckRadius, m_LMMovingPlatform);
			
			if( colCurrentPlatform == null )
			{
				// Leaving the platform clears the tracking, so LateUpdate stops carrying the
				// character.
				m_CurrentPlatform = null;
				m_PlatformDelta = Vector2.zero;
				m_PlatformPrevFramePos = Vector2.zero;
			}	
			else if( m_CurrentPlatform != colCurrentPlatform.transform )
			{
				// On stepping onto a new platform, records its current position so the first delta
				// is measured from this frame rather than from a stale position.
				m_CurrentPlatform = colCurrentPlatform.transform;
				m_PlatformPrevFramePos = m_CurrentPlatform.position;
			}
				
			ElementalGaugeUpdate();
			AilmentUpdate();
		}
		
		/// <summary>
		/// Physics-step work: refresh the ground flags, set horizontal velocity for the state, then
		/// either launch a pending jump or keep a grounded character pinned down.
		/// </summary>
		private void FixedUpdate()
		{
			FixedUpdateGroundedCheck();
			
			m_Animator.SetFloat(  "Vertical Direction", m_fYAxisInput );
			
			FixedUpdateXAxisManagement();
						
			// The jump force is added here, in the physics step, although prep ends in Update.
			if( m_bLaunchJump == true )
			{
				// Marks the launch as not yet clear of the ground. FixedUpdateGroundedCheck sets
				// it once the feet leave, and ProcessJumpState needs it true before a landing
				// counts.
				m_bAirBorn = false;
				
				// A stick held up past the dead zone during prep scales the jump: 0.5 gives 62500
				// × 0.5 = 31250, and burden multiplies that by a further 0.625.
				if( m_fYMaxJumpRatePreJump >= c_fDirectionInputDeadZone )
				{
					rigidbody2D.AddForce( new Vector2( 
						rigidbody2D.velocity.x, m_fMaxJumpingForce * m_fYMaxJumpRatePreJump * getJumpAilmentMultiplier() ) );
				}
				else
				{
					// With no upward stick, the full force applies: 62500, or 39062.5 while
					// burdened. The force adds to any vertical velocity already present, so a
					// mid-air jump made while falling rises less.
					rigidbody2D.AddForce( new Vector2( 
						0.0f, m_fMaxJumpingForce * getJumpAilmentMultiplier() ) );
				}
				
				m_fYMaxJumpRatePreJump = 0f;
				SetPlayerState( eCharacterState.ePSJump );
				
				// Keeps the character treated as grounded until the ground check sees the feet
				// leave.
				m_bGrounded = true;
				m_Animator.SetBool( "Grounded", false );
				m_bLaunchJump = false;
			}
			else
			{
				if( m_PlayState != eCharacterState.ePSInjured
					&& m_PlayState != eCharacterState.ePSJumpPrep
					&& m_PlayState != eCharacterState.ePSJump
					&& m_bGrounded == true )
				{
					// Cancels upward velocity on the ground so the character is not lifted off
					// surfaces; only jumps and injuries may carry it upward.
					if( rigidbody2D.velocity.y > 0f )
					{
						rigidbody2D.velocity = 
							new Vector2( rigidbody2D.velocity.x, 0.0f );
					}
				}	
			}
		}

		/// <summary>
		/// Updates m_bGrounded and the animator's Grounded flag. During jump prep and jump it uses
		/// a two-phase scheme so the launch frames are not mistaken for a landing.
		/// </summary>
		protected void FixedUpdateGroundedCheck()
		{
			if( m_PlayState == eCharacterState.ePSJumpPrep || m_PlayState == eCharacterState.ePSJump )
			{
				// Already clear of the ground: a plain check, so touching ground again counts as
				// landing.
				if( m_bAirBorn == true )
				{
					m_bGrounded = Physics2D.OverlapCircle( m_TGroundCheck.position, c_fGroundCheckRadius, m_LMGroundDefine );
					m_Animator.SetBool( "Grounded", m_bGrounded );
				}
				else
				{
					// Just launched: m_bAirBorn becomes the inverse of the ground overlap, true
					// once the feet have left the ground.
					m_bAirBorn = Physics2D.OverlapCircle( m_TGroundCheck.position, c_fGroundCheckRadius, m_LMGroundDefine );
					if( m_bAirBorn == true ) { m_bAirBorn = false; } else { m_bAirBorn = true; }
					
					// m_bGrounded drops only after the feet leave, so landing detection starts on
					// a later step.
					if( m_bAirBorn == true ) { m_bGrounded = false; }

					if( m_PlayState == eCharacterState.ePSJump )
					{
						// In the jump state the animator stays grounded until the feet leave; in
						// prep it is shown the inverted flag instead.
						m_Animator.SetBool( "Grounded", true );
					}
					else
					{
						m_Animator.SetBool( "Grounded", m_bAirBorn );
					}
				}
			}
			else
			{
				m_bGrounded = Physics2D.OverlapCircle( m_TGroundCheck.position, c_fGroundCheckRadius, m_LMGroundDefine );
				m_Animator.SetBool( "Grounded", m_bGrounded );
			}
		}
		
		/// <summary>
		/// Picks a horizontal velocity rule for the current state. Walking accelerates, air states
		/// steer, injury slides and most other states halt; jump prep leaves velocity alone and
		/// only updates the animator.
		/// </summary>
		protected virtual void FixedUpdateXAxisManagement()
		{
			switch( m_PlayState )
			{
				case eCharacterState.ePSIdle:
					CalculateGroundedHaltingHorizontalVelocity();
					break;
				case eCharacterState.ePSWalk:
					CalculateGroundedHorizontalVelocity();
					break;	
				case eCharacterState.ePSGuard:
					CalculateGroundedHaltingHorizontalVelocity();
					break;
				case eCharacterState.ePSDuck:
					CalculateGroundedHaltingHorizontalVelocity();
					break;	
				case eCharacterState.ePSJumpPrep:
					m_Animator.SetFloat( "Horizontal Speed", Mathf.Abs(rigidbody2D.velocity.x) );					
					break;
				case eCharacterState.ePSJump:
					CalculateAirHorizontalVelocity();
					break;	
				case eCharacterState.ePSInjured:
					CalculateInjuredHorizontalVelocity();
					break;
				case eCharacterState.ePSStandAttack:
					CalculateGroundedHaltingHorizontalVelocity();
					break;	
				case eCharacterState.ePSDuckAttack:
					CalculateGroundedHaltingHorizontalVelocity();
					break;	
				case eCharacterState.ePSUpAttack:
					CalculateGroundedHaltingHorizontalVelocity();
					break;	
				case eCharacterState.ePSJumpAttack:
					CalculateAirHorizontalVelocity();
					break;	
				case eCharacterState.ePSStandSpecial:
					CalculateGroundedHaltingHorizontalVelocity();
					break;	
				case eCharacterState.ePSDuckSpecial:
					CalculateGroundedHaltingHorizontalVelocity();
					break;
				case eCharacterState.ePSUpSpecial:
					CalculateGroundedHaltingHorizontalVelocity();
					break;	
				case eCharacterState.ePSJumpSpecial:
					CalculateAirHorizontalVelocity();
					break;	
				case eCharacterState.ePSFaint:
					// For its first 24 frames a fainting character slides like an injured one,
					// then comes to a halt.
					if( m_fCurrentFrame >= m_fFaintBeginFrame + c_fFaintingProcessFrameCount )
					{
						CalculateGroundedHaltingHorizontalVelocity();
					}
					else
					{
						CalculateInjuredHorizontalVelocity();
					}
					break;
				case eCharacterState.ePSLanding:
					CalculateGroundedHaltingHorizontalVelocity();				
					break;
				case eCharacterState.ePSMidAirJumping:
					CalculateAirHorizontalVelocity();
					break;
			}
		}
		
		/// <summary>
		/// Runs after Update and shifts the character by the platform's movement this frame. A
		/// platform that moved 0.1 right moves the character 0.1 right, so it rides along without
		/// friction.
		/// </summary>
		private void LateUpdate()
		{
			if( m_CurrentPlatform != null )
			{
				m_PlatformDelta = m_CurrentPlatform.position - m_PlatformPrevFramePos;
				transform.position += m_PlatformDelta;
				
				m_PlatformPrevFramePos = m_CurrentPlatform.position;
			}
		}
		
		/// <summary>
		/// Reads this fighter's axes and buttons by m_iInputID. IDs other than 1 and 2 fall back to
		/// player 1's mapping.
		/// </summary>
		protected void ReadPlayerInput()
		{
			// Clears the buttons first so each press counts only on the frame it happens.
			m_bAttackInput = false;
			m_bSpecialInput = false;
			m_bJumpInput = false;
			m_bGuard = false;
			
			switch(m_iInputID)
			{
				case 1:
					m_fXAxisInput = Input.GetAxisRaw( "P1 Horizontal" );
					m_fYAxisInput = Input.GetAxisRaw( "P1 Vertical" );
					
					// Attack, special and jump use GetButtonDown, true for a single frame per
					// press; guard uses GetButton, true for as long as it is held.
					m_bAttackInput = Input.GetButtonDown( "P1 Attack" );
					m_bSpecialInput = Input.GetButtonDown( "P1 Elemental" );
					m_bJumpInput = Input.GetButtonDown( "P1 Jump" );
					m_bGuard = Input.GetButton( "P1 Guard" );
					break;
				case 2:
					m_fXAxisInput = Input.GetAxisRaw( "P2 Horizontal" );
					m_fYAxisInput = Input.GetAxisRaw( "P2 Vertical" );
					
					m_bAttackInput = Input.GetButtonDown( "P2 Attack" );
					m_bSpecialInput = Input.GetButtonDown( "P2 Elemental" );
					m_bJumpInput = Input.GetButtonDown( "P2 Jump" );
					m_bGuard = Input.GetButton( "P2 Guard" );
					break;
				default:
					m_fXAxisInput = Input.GetAxisRaw( "P1 Horizontal" );
					m_fYAxisInput = Input.GetAxisRaw( "P1 Vertical" );
					
					m_bAttackInput = Input.GetButtonDown( "P1 Attack" );
					m_bSpecialInput = Input.GetButtonDown( "P1 Elemental" );
					m_bJumpInput = Input.GetButtonDown( "P1 Jump" );
					m_bGuard = Input.GetButton( "P1 Guard" );
					break;
			}
			
			// The jump trigger and Guarding flag go to the animator from the raw buttons, before
			// the state machine decides whether they act.
			if( m_bJumpInput == true )
			{
				m_Animator.SetTrigger( "Jump Button" );
			}
			m_Animator.SetBool( "Guarding", m_bGuard );
		}
		
		/// <summary>
		/// Simple AI that fills the same input fields as ReadPlayerInput. It idles until triggered,
		/// chases the nearest character, makes one attack in close range, then returns to idle.
		/// </summary>
		protected virtual void ProcessAI()
		{
			// Clears last frame's inputs so each mode sets only what it needs this frame.
			m_fXAxisInput = 0f;
			m_fYAxisInput = 0f;
			m_bAttackInput = false;
			m_bSpecialInput = false;
			m_bJumpInput = false;
			m_bGuard = false;
			
			switch( m_AIMode )
			{
				case AI.eAISubMode.eAISM_M_Idle:
					// Idle waits for the 7 key, then asks the character manager for the closest
					// character, passing m_iInputID - 1 as the index.
					if( Input.GetKeyDown( KeyCode.Alpha7 ) == true )
					{
						m_gOAITarget = m_CharManager.CalculateClosestCharacter( m_iInputID - 1 );
					
						m_AIMode = AI.eAISubMode.eAISM_A_ChaseTarget;				
					}
					break;
				case AI.eAISubMode.eAISM_A_ChaseTarget:
					// A lost target ends the chase and returns the AI to idle.
					if( m_gOAITarget == null )
					{
						m_AIMode = AI.eAISubMode.eAISM_M_Idle;
						break;
					}
					// Within 0.75 units the AI stops chasing and schedules one attack five frames
					// out.
					if( Mathf.Abs( Vector2.Distance( Instance.transform.position, m_gOAITarget.transform.position ) ) 
						<= m_fAICloseRangeDistance )
					{
						m_AIMode = AI.eAISubMode.eAISM_A_CloseRange;
						m_iAINextModeCheck = (int) m_fCurrentFrame + 5;
						// Random.Range with integer arguments excludes the upper bound, so this
						// yields 0, 1 or 2.
						m_iAIModeMiscData = Random.Range(0,3);
						break;
					}
					// In the air the AI steers and may jump again; on the ground it walks, or
					// jumps over obstacles.
					if( m_bGrounded == false || m_bAirBorn == true )
					{
						AIJumpTowardsDestination( m_gOAITarget.transform.position );
					}
					else
					{
						AIWalkTowardsDestination( m_gOAITarget.transform.position );
					}
					break;
				case AI.eAISubMode.eAISM_A_CloseRange:
					// The held direction selects which grounded attack ReadGroundedInput starts:
					// up, down or neutral.
					switch( m_iAIModeMiscData )
					{
						case 1:
							m_fYAxisInput = 1f;
							break;
						case 2:
							m_fYAxisInput = -1f;
							break;
					}
					// Attack is pressed only on the scheduled frame, and the AI returns to idle
					// from three frames after it. Scheduled at frame 100: press at 100, idle from
					// 103.
					if( m_fCurrentFrame == m_iAINextModeCheck ) {
						m_bAttackInput = true;
					} else if( m_fCurrentFrame > m_iAINextModeCheck + 2 ) {
						m_AIMode = AI.eAISubMode.eAISM_M_Idle;
					}
					break;
			}
			m_Animator.SetFloat(  "Vertical Direction", m_fYAxisInput );
		}
		
		/// <summary>
		/// Dispatches to one handler per state. Handlers read the input fields and call
		/// SetPlayerState to move on.
		/// </summary>
		protected void StateManager()
		{
			switch(m_PlayState)
			{
				case eCharacterState.ePSIdle:
					ProcessIdleState();
					break;
				case eCharacterState.ePSWalk:
					ProcessWalkingState();
					break;	
				case eCharacterState.ePSGuard:
					ProcessGuardState();
					break;
				case eCharacterState.ePSDuck:
					ProcessDuckState();
					break;	
				case eCharacterState.ePSJumpPrep:
					ProcessJumpPrepState();
					break;
				case eCharacterState.ePSJump:
					ProcessJumpState();
					break;
				case eCharacterState.ePSInjured:
					ProcessInjureState();
					break;	
				case eCharacterState.ePSStandAttack:
					ProcessStandAttackState();
					break;	
				case eCharacterState.ePSDuckAttack:
					ProcessDuckAttackState();
					break;	
				case eCharacterState.ePSUpAttack:
					ProcessUpAttackState();
					break;	
				case eCharacterState.ePSJumpAttack:
					ProcessJumpAttackState();
					break;	
				case eCharacterState.ePSStandSpecial:
					ProcessStandSpecialState();
					break;	
				case eCharacterState.ePSDuckSpecial:
					ProcessDuckingSpecialState();
					break;	
				case eCharacterState.ePSUpSpecial:
					ProcessUpSpecialState();
					break;	
				case eCharacterState.ePSJumpSpecial:
					ProcessJumpSpecialState();
					break;	
				case eCharacterState.ePSFaint:
					ProcessFaintState();
					break;	
				case eCharacterState.ePSLanding:
					ProcessLandingState();				
					break;
				case eCharacterState.ePSMidAirJumping:
					ProcessMidAirJumpPrepState();
					break;
			}
		}
		
		/// <summary>
		/// Draws this fighter's HUD at x = Screen.width / 6 × m_iInputID, so on a 1200-pixel screen
		/// player 1 sits at 200 and player 2 at 400. It draws the ailment icon, then the energy
		/// gauge, then the damage text or K.O.
		/// </summary>
		public void OnGUI()
		{
			GUI.depth = c_iGUIDepth;
			
            if (m_AilmentStatus != ProjectileBase.eAilment.eAilNA)
            {
                // The ailment texture is a 4-by-2 grid. getAilmentRenderPos gives the corner of a
                // cell, and each cell is 0.25 wide and 0.5 high.
                Vector2 v2AilmentTexPos = getAilmentRenderPos(m_AilmentStatus);
                // For its first 30 frames the ailment icon is drawn at 64 pixels.
                if (m_fCurrentFrame < m_fAilmentBeginTick + c_fFullSizeAilmentDisplayLength)
                {
                    GUI.DrawTextureWithTexCoords(
                        new Rect(Screen.width / 6f * m_iInputID + 24f, Screen.height / 32f - 6f, 64f, 64f),
                        m_T2DAilmentGUI, new Rect(v2AilmentTexPos.x, v2AilmentTexPos.y, 0.25f, 0.5f));
                }
                else
                {
                    // From 45 frames on it rests at 16 pixels with offset (72, 42), so its
                    // lower-right corner matches the full-size icon's.
                    if (m_fCurrentFrame >= m_fAilmentBeginTick + c_fFullSizeAilmentDisplayLength + c_fAilmentDisplayShrinkLength)
                    {
                        GUI.DrawTextureWithTexCoords(
                            new Rect(Screen.width / 6f * m_iInputID + 72f, Screen.height / 32f + 42f, 16f, 16f),
                            m_T2DAilmentGUI, new Rect(v2AilmentTexPos.x, v2AilmentTexPos.y, 0.25f, 0.5f));
                    }
                    else
                    {
                        // Between frames 30 and 45 it shrinks linearly. At 37.5 frames the lerp is
                        // 0.5, giving a 40-pixel icon moved 24 pixels right and down.
                        float fShrinkingLerp = (m_fCurrentFrame - m_fAilmentBeginTick - c_fFullSizeAilmentDisplayLength) / c_fAilmentDisplayShrinkLength;

                        GUI.DrawTextureWithTexCoords(
                            new Rect(Screen.width / 6f * m_iInputID + 24f + 48f * fShrinkingLerp,
                                Screen.height / 32f - 6f + 48f * fShrinkingLerp,
                                64f - 48f * fShrinkingLerp, 64f - 48f * fShrinkingLerp),
                            m_T2DAilmentGUI, new Rect(v2AilmentTexPos.x, v2AilmentTexPos.y, 0.25f, 0.5f));
                    }
                }
            }
			
			// Within 12 frames of an exhausted gauge, tints it from black toward white; six frames
			// in it is mid-grey.
			if( m_fCurrentFrame < m_fPrevFrameElementExhaust + c_fGUIEnergyExhaustDisplayLength )
			{
				GUI.color = Color.Lerp( Color.black, Color.white, ( m_fCurrentFrame - m_fPrevFrameElementExhaust) / c_fGUIEnergyExhaustDisplayLength );
			}
			// The left half of the gauge texture is the empty background.
			GUI.DrawTextureWithTexCoords( 
				new Rect( Screen.width / 6f * m_iInputID, Screen.height / 32f, 32f, 64f ), m_T2DElementalGaugeGUI, new Rect( 0f, 0f, 0.5f, 1.0f ) );
			// Fill fraction from 0 to 1. The right half of the texture is drawn over the lower
			// part: at 25% energy the fill starts 48 pixels down and is 16 pixels high.
			float fPercentageElement = m_fElementGauge / m_fMaxElement;
			GUI.DrawTextureWithTexCoords( 
				new Rect( Screen.width / 6f * m_iInputID, Screen.height / 32f + 64f * (1 - fPercentageElement), 
				 		  32f, 64f * fPercentageElement ), m_T2DElementalGaugeGUI, 
				new Rect( 0.5f, 0f, 0.5f, fPercentageElement ) );
			// Resets the tint so the exhaustion fade does not affect the text.
			GUI.color = Color.white;
			// A fainted fighter shows K.O. at the largest size instead of the percentage.
			if( m_PlayState == eCharacterState.ePSFaint )
			{
				m_GSHealthFont.fontSize = c_iGUIFontMaxSizeCap;
				GUI.color = Color.black;
				GUI.Label( new Rect( Screen.width / 6f * m_iInputID + 24, Screen.height / 32f - 8f, 64f, 64f ), "K.O.", m_GSHealthFont );

				return;
			}
			
			// A negative damage percentage is not displayed.
			if( m_fHealth < 0 )
			{
				return;
			}
		
			// Right-aligned in seven characters with one decimal, so 12.5 shows as "   12.5%".
			string szHealth = string.Format( "{0,7:f1}%", m_fHealth );
			
			if( m_fHealth >= c_fGUILifePercentageFullSizeCap )
			{
				m_GSHealthFont.fontSize = c_iGUIFontMaxSizeCap;
			}
			else
			{
				// The font grows from 12 toward 20 with damage: 127.5% gives (0.5 × 8) + 12 = 16.
				m_GSHealthFont.fontSize = (int)((( m_fHealth / c_fGUILifePercentageFullSizeCap ) * 8) + c_iGUIFontMinSize);
			}
			
			// Below 100% the colour runs from white to yellow; from 100% to 255% it runs from
			// yellow to dark red.
			if( m_fHealth < c_fBaseWeightMultiplierInjuryBalance )
			{
				m_RGBGuiColor = Color.Lerp( Color.white, Color.yellow, m_fHealth / c_fBaseWeightMultiplierInjuryBalance );
			}
			else
			{
				m_RGBGuiColor = Color.Lerp( Color.yellow, new Color( 0.50f, 0.00f, 0.00f ), ( m_fHealth - c_fBaseWeightMultiplierInjuryBalance ) / 155.0f );
			}
			
			// For 4 frames after a hit the text is larger and darker. On the hit frame it gains 4
			// points and is black; two frames later it gains 2 points and is half way back.
			if( m_fCurrentFrame < m_fPrevFrameInjuryInflictedGUI + c_fGUIFontInjuryFontSizeBoostFrameCount )
			{
				m_GSHealthFont.fontSize += (int) ( ( ( m_fPrevFrameInjuryInflictedGUI + c_fGUIFontInjuryFontSizeBoostFrameCount ) - m_fCurrentFrame ) / c_fGUIFontInjuryFontSizeBoostFrameCount * c_iGUIFontInjuryFontSizeBoost );
				m_RGBGuiColor = Color.Lerp( m_RGBGuiColor, Color.black, ( ( m_fPrevFrameInjuryInflictedGUI + c_fGUIFontInjuryFontSizeBoostFrameCount ) - m_fCurrentFrame ) / c_fGUIFontInjuryFontSizeBoostFrameCount );
			}
			
			GUI.color = m_RGBGuiColor;
			GUI.Label( new Rect( Screen.width / 6f * m_iInputID + 24, Screen.height / 32f - 8f, 64f, 64f ), szHealth, m_GSHealthFont );
		}		
		
		/// <summary>
		/// Ends the current attack's hitbox. It clears the struck targets, resets the damage data
		/// and the per-attack hit and guard triggers, and re-arms the first-active-frame setup. It
		/// runs on every state change and on every recovery frame.
		/// </summary>
		protected void TurnOffHitDetection()
		{
			m_lstInjuredIDs.Clear();
			
			m_sDamageData.Initialize();
			m_bAttackHitTrigger = false;
			m_bAttackGuardTrigger = false;
			
			m_bAttackEnabled = false;
		}
		
		/// <summary>
		/// Applies the horizontal dead zone, turns the character toward the stick by negating
		/// localScale.x, and returns true when the stick is past the dead zone. An input of 0.15 is
		/// zeroed and returns false.
		/// </summary>
		protected bool CheckDirectionFacing()
		{
			HorizontalDeadZoneCheck();
			
			if( Mathf.Abs( m_fXAxisInput ) >= c_fDirectionInputDeadZone ) 
			{
				if( m_fXAxisInput > 0 )
				{
					if( m_bFaceRight == false )
					{
						m_bFaceRight = true;
						transform.localScale = 
							new Vector3( transform.localScale.x * -1, transform.localScale.y, transform.localScale.z );
					}
				}
				else
				{
					if( m_bFaceRight == true )
					{
						m_bFaceRight = false;
						transform.localScale = 
							new Vector3( transform.localScale.x * -1, transform.localScale.y, transform.localScale.z );
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// In the air, attack takes priority over special, and special over jump. With no button
		/// pressed the state is set to jump, which ends an aerial move's recovery; a jump press
		/// with no mid-air jumps left changes nothing.
		/// </summary>
		protected void ReadAiredInput()
		{
			if( m_bAttackInput == true )
			{
				SetPlayerState( eCharacterState.ePSJumpAttack );
			}
			else if( m_bSpecialInput == true )
			{
				SetPlayerState( eCharacterState.ePSJumpSpecial );
			}
			else if( m_bJumpInput == true )
			{
				if( m_iNumRemainingMidAirJumps > 0 )
				{
					SetPlayerState( eCharacterState.ePSMidAirJumping );
				}
			}
			else
			{
				SetPlayerState( eCharacterState.ePSJump );
			}
		}
		
		/// <summary>
		/// Maps the stick direction and this frame's buttons to grounded actions. Without a button,
		/// the only change it makes is entering duck when the stick is held down.
		/// </summary>
		protected void ReadGroundedInput()
		{		
			if( Mathf.Abs( m_fYAxisInput ) > c_fDirectionInputDeadZone ) 
			{
				if( m_fYAxisInput < -c_fDirectionInputDeadZone ) 
				{
					if( m_bAttackInput == true ) 
					{
						// With an item held, attack uses the item if it allows that, otherwise
						// throws it, and no attack starts.
						if( m_gOHeldItem != null )
						{
							if( m_gOHeldItem.GetComponent<ItemBase>().IsUsableWhileHeld() == true )
							{
								m_gOHeldItem.GetComponent<ItemBase>().UseWhileHeld();							
							}
							else
							{
								HurlHeldItem();
							}
						}
						else
						{
							// With empty hands, attack first tries to pick up an item. The attack
							// starts only if nothing was there to take.
							if( !CheckingForItemPickUp() )
							{
								SetPlayerState( eCharacterState.ePSDuckAttack );
							}
						}
					}
					else if( m_bSpecialInput == true )
					{
						SetPlayerState( eCharacterState.ePSDuckSpecial );
					}
					else
					{
						SetPlayerState( eCharacterState.ePSDuck );
					}						
				} 
				else 
				{
					// Stick up gives an up attack or up special; with neither button pressed
					// nothing changes.
					if( m_bAttackInput == true ) 
					{
						if( m_gOHeldItem != null )
						{
							if( m_gOHeldItem.GetComponent<ItemBase>().IsUsableWhileHeld() == true )
							{
								m_gOHeldItem.GetComponent<ItemBase>().UseWhileHeld();							
							}
							else
							{
								HurlHeldItem();
							}
						}
						else
						{
							if( !CheckingForItemPickUp() )
							{
								SetPlayerState( eCharacterState.ePSUpAttack );
							}
						}
					}
					else if( m_bSpecialInput == true )
					{
						SetPlayerState( eCharacterState.ePSUpSpecial );
					}
				}
			}
			else 
			{
				// Stick neutral gives a standing attack or special.
				if( m_bAttackInput == true ) 
				{
					if( m_gOHeldItem != null )
					{
						if( m_gOHeldItem.GetComponent<ItemBase>().IsUsableWhileHeld() == true )
						{
							m_gOHeldItem.GetComponent<ItemBase>().UseWhileHeld();							
						}
						else
						{
							HurlHeldItem();
						}
					}
					else
					{
						if( !CheckingForItemPickUp() )
						{
							SetPlayerState ( eCharacterState.ePSStandAttack );
						}
					}
				}
				else if( m_bSpecialInput == true )
				{
					SetPlayerState( eCharacterState.ePSStandSpecial );
				}
			}
		}
		
		/// <summary>
		/// Returns true when a ready item lies within 0.375 of the feet, even if PickUpItem then
		/// fails, so the attack press is used up. m_gOHeldItem is set only on success. Returns
		/// false for no collider, no ItemBase, or an item that is not ready.
		/// </summary>
		protected bool CheckingForItemPickUp()
		{
			Collider2D colItem = Physics2D.OverlapCircle( m_TGroundCheck.position, c_fItemGroundCheckRadius, m_LMItemMask );
			if( colItem == null )																			{ return false; }
			
			ItemBase ibPickupItem = colItem.gameObject.GetComponent<ItemBase>();
			if( ibPickupItem != null )
			{
				if( ibPickupItem.IsReadyToPickUp() == true )
				{
					if( ibPickupItem.PickUpItem( m_THeldItemPosition, m_iInputID ) == true ) { m_gOHeldItem = colItem.gameObject; }
					return true;
				}
				else { return false; }
			}
			return false;
		}
		
		/// <summary>
		/// Releases the held item in the facing direction. Moving faster than the dead zone in the
		/// facing direction throws it with force; otherwise it is tossed with a fixed velocity.
		/// Facing left mirrors the x offset and the spin.
		/// </summary>
		protected virtual void HurlHeldItem()
		{
			if( m_gOHeldItem != null )
			{
				m_gOHeldItem.GetComponent<ItemBase>().BeginToBeHurled();
				m_gOHeldItem.transform.localScale = Vector3.one;
												
				if( m_bFaceRight == true )
				{
					// Moving throw: x force = run speed × m_fAttackPower × 2, and y force = 160 ×
					// item mass × 0.5. At 10 units/s the x force is 2000, and an item of mass 1
					// gets 80 upward.
					if( rigidbody2D.velocity.x > c_fDirectionInputDeadZone )
				    {
				        m_gOHeldItem.transform.position = 
							new Vector3( 
							m_gOHeldItem.transform.position.x + m_v2MovingThrowItemLocalOffset.x, 
							m_gOHeldItem.transform.position.y + m_v2MovingThrowItemLocalOffset.y, 
							m_gOHeldItem.transform.position.z );

						m_gOHeldItem.rigidbody2D.AddForce( 
							new Vector2( rigidbody2D.velocity.x * m_fAttackPower * m_fMovingThrowItemXMultiplier, 
											m_fMovingThrowItemYBaseForce * m_gOHeldItem.rigidbody2D.mass 
												* m_fMovingThrowItemYMultiplier ) );
						m_gOHeldItem.rigidbody2D.AddTorque( m_fMovingThrowItemTorque );
				    }
					else
					{
						// The standing toss sets velocity directly. With the default -4 the x
						// value is negated to 4, giving (4, 4.6), with a spin of 700.
						m_gOHeldItem.transform.position = 
								new Vector3( 
									m_gOHeldItem.transform.position.x + m_v2StandingItemTossLocalOffset.x, 
									m_gOHeldItem.transform.position.y + m_v2StandingItemTossLocalOffset.y, 
									m_gOHeldItem.transform.position.z );

						m_gOHeldItem.rigidbody2D.velocity = new Vector2( -m_fStandingItemTossXForce, m_fStandingItemTossYForce );
						m_gOHeldItem.rigidbody2D.AddTorque( m_fStandingItemTossTorque );
					}
				}
				else
				{
					if( rigidbody2D.velocity.x < -c_fDirectionInputDeadZone )
				    {
				        m_gOHeldItem.transform.position = 
							new Vector3( 
							m_gOHeldItem.transform.position.x - m_v2MovingThrowItemLocalOffset.x, 
							m_gOHeldItem.transform.position.y + m_v2MovingThrowItemLocalOffset.y, 
							m_gOHeldItem.transform.position.z );

						m_gOHeldItem.rigidbody2D.AddForce( 
							new Vector2( rigidbody2D.velocity.x * m_fAttackPower * m_fMovingThrowItemXMultiplier, 
											m_fMovingThrowItemYBaseForce * m_gOHeldItem.rigidbody2D.mass 
												* m_fMovingThrowItemYMultiplier ) );
						m_gOHeldItem.rigidbody2D.AddTorque( -m_fMovingThrowItemTorque );
				    }
					else
					{
						m_gOHeldItem.transform.position = 
								new Vector3( 
									m_gOHeldItem.transform.position.x - m_v2StandingItemTossLocalOffset.x, 
									m_gOHeldItem.transform.position.y + m_v2StandingItemTossLocalOffset.y, 
									m_gOHeldItem.transform.position.z );

						m_gOHeldItem.rigidbody2D.velocity = new Vector2( m_fStandingItemTossXForce, m_fStandingItemTossYForce );
						m_gOHeldItem.rigidbody2D.AddTorque( -m_fStandingItemTossTorque );
					}					
				}
				// Clearing the reference frees the hands for the next pickup.
				m_gOHeldItem = null;
			}
		}
		
		/// <summary>
		/// Works like the standing toss but calls DropItem instead of BeginToBeHurled. The state
		/// handlers call it when guard is pressed with an item in hand.
		/// </summary>
		protected virtual void DropHeldItem()
		{
			if( m_gOHeldItem != null )
			{
				m_gOHeldItem.GetComponent<ItemBase>().DropItem();
				m_gOHeldItem.transform.localScale = Vector3.one;
												
				if( m_bFaceRight == true )
				{
					m_gOHeldItem.transform.position = 
							new Vector3( 
									m_gOHeldItem.transform.position.x + m_v2StandingItemTossLocalOffset.x, 
									m_gOHeldItem.transform.position.y + m_v2StandingItemTossLocalOffset.y, 
									m_gOHeldItem.transform.position.z );

					m_gOHeldItem.rigidbody2D.velocity = new Vector2( -m_fStandingItemTossXForce, m_fStandingItemTossYForce );
					m_gOHeldItem.rigidbody2D.AddTorque( m_fStandingItemTossTorque );
				}
				else
				{
					m_gOHeldItem.transform.position = 
							new Vector3( 
								m_gOHeldItem.transform.position.x - m_v2StandingItemTossLocalOffset.x, 
								m_gOHeldItem.transform.position.y + m_v2StandingItemTossLocalOffset.y, 
								m_gOHeldItem.transform.position.z );

					m_gOHeldItem.rigidbody2D.velocity = new Vector2( m_fStandingItemTossXForce, m_fStandingItemTossYForce );
					m_gOHeldItem.rigidbody2D.AddTorque( -m_fStandingItemTossTorque );
				}					
				m_gOHeldItem = null;
			}
		}
		
		public Transform getHeadEquipTransform()
		{
			return m_THeadEquipPosition;
		}
		
		/// <summary>
		/// The only place m_PlayState changes. Entering a new state resizes the box collider for
		/// that pose, stamps m_fPrevStateFrame and clears hit detection. Attack and special states
		/// first check the gauge against their cost; with too little, EnergyFailAttackAttempt
		/// empties it and the method returns false without changing state. Setting the current
		/// state again does nothing and returns true.
		/// </summary>
		protected virtual bool SetPlayerState( eCharacterState a_State )
		{
            if (m_PlayState != a_State)
            {
                BoxCollider2D bcCollider;
                switch (a_State)
                {
                    case eCharacterState.ePSIdle:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0.125f);
                        bcCollider.size = new Vector2(0.5625f, 1f);
                        break;
                    case eCharacterState.ePSWalk:
                        // Starting a walk resets the footstep timer, so the first step sound comes
                        // five frames in.
                        m_fPrevFootSFXFrame = m_fCurrentFrame;
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0.125f);
                        bcCollider.size = new Vector2(0.59375f, 1f);
                        break;
                    case eCharacterState.ePSGuard:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.125f, 0.125f);
                        bcCollider.size = new Vector2(0.625f, 1f);
                        break;
                    case eCharacterState.ePSDuck:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0f);
                        bcCollider.size = new Vector2(0.5625f, 0.625f);
                        break;
                    case eCharacterState.ePSJumpPrep:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.125f, 0.125f);
                        bcCollider.size = new Vector2(0.875f, 0.75f);
                        break;
                    case eCharacterState.ePSJump:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0f, 0.125f);
                        bcCollider.size = new Vector2(0.5f, 1f);
                        break;
                    case eCharacterState.ePSInjured:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0f, 0.125f);
                        bcCollider.size = new Vector2(0.875f, 1f);
                        break;
                    case eCharacterState.ePSStandAttack:
                        // The physical attack costs default to zero, so these checks refuse a move
                        // only when a subclass sets a cost.
                        if (m_fElementGauge < m_fEleCostStandAttack) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0.0625f);
                        bcCollider.size = new Vector2(0.625f, 0.875f);
                        m_Animator.SetTrigger("Standard Attack");
                        break;
                    case eCharacterState.ePSDuckAttack:
                        if (m_fElementGauge < m_fEleCostDuckAttack) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0f, 0f);
                        bcCollider.size = new Vector2(0.625f, 0.5625f);
                        m_Animator.SetTrigger("Standard Attack");
                        break;
                    case eCharacterState.ePSUpAttack:
                        if (m_fElementGauge < m_fEleCostUpAttack) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0f);
                        bcCollider.size = new Vector2(1.0625f, 0.5625f);
                        m_Animator.SetTrigger("Standard Attack");
                        break;
                    case eCharacterState.ePSJumpAttack:
                        if (m_fElementGauge < m_fEleCostJumpAttack) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0f, -0.0625f);
                        bcCollider.size = new Vector2(0.625f, 1.3125f);
                        m_Animator.SetTrigger("Standard Attack");
                        break;
                    case eCharacterState.ePSStandSpecial:
                        if (m_fElementGauge < m_fEleCostStandSpecial) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0f, 0.0625f);
                        bcCollider.size = new Vector2(0.625f, 1.0f);
                        m_Animator.SetTrigger("Special Attack");
                        break;
                    case eCharacterState.ePSDuckSpecial:
                        if (m_fElementGauge < m_fEleCostDuckSpecial) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0f);
                        bcCollider.size = new Vector2(0.5625f, 0.5f);
                        m_Animator.SetTrigger("Special Attack");
                        break;
                    case eCharacterState.ePSUpSpecial:
                        if (m_fElementGauge < m_fEleCostUpSpecial) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0f, 0.0625f);
                        bcCollider.size = new Vector2(0.5625f, 1.0f);
                        m_Animator.SetTrigger("Special Attack");
                        break;
                    case eCharacterState.ePSJumpSpecial:
                        if (m_fElementGauge < m_fEleCostJumpSpecial) { EnergyFailAttackAttempt(); return false; }
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0.125f);
                        bcCollider.size = new Vector2(0.625f, 1f);
                        m_Animator.SetTrigger("Special Attack");
                        break;
                    case eCharacterState.ePSLanding:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, 0f);
                        bcCollider.size = new Vector2(0.5625f, 0.5f);
                        break;
                    case eCharacterState.ePSMidAirJumping:
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(-0.125f, 0.125f);
                        bcCollider.size = new Vector2(0.625f, 1f);
                        break;
                    case eCharacterState.ePSFaint:
                        // The faint start frame times both the sprite fade and
                        // IsCharacterFullyFainted.
                        m_fFaintBeginFrame = m_fCurrentFrame;
                        bcCollider = Instance.GetComponent<BoxCollider2D>();
                        bcCollider.center = new Vector2(0.0625f, -0.25f);
                        bcCollider.size = new Vector2(1.25f, 0.50f);
                        break;
                }
                m_PlayState = a_State;
                m_fPrevStateFrame = m_fCurrentFrame;
                TurnOffHitDetection();
                
            }
			return true;
		}

		/// <summary>
		/// Zeroes stick values strictly between -0.1875 and 0.1875; a value of exactly 0.1875 is
		/// kept.
		/// </summary>
		private void HorizontalDeadZoneCheck()
		{
			if( m_fXAxisInput < c_fDirectionInputDeadZone && m_fXAxisInput > -c_fDirectionInputDeadZone )
			{
				m_fXAxisInput = 0f;
			}
		}
		
		private void VerticalDeadZoneCheck()
		{
			if( m_fYAxisInput < c_fDirectionInputDeadZone && m_fYAxisInput > -c_fDirectionInputDeadZone )
			{
				m_fYAxisInput = 0f;
			}
		}
		
		/// <summary>
		/// Turns a grounded state into a fall when the ground check loses contact. m_bAirBorn is
		/// set so the next contact counts as a landing, upward speed is dropped, and the jump state
		/// is entered.
		/// </summary>
		protected void BeginFalling()
		{
			m_bAirBorn = true;
			
			if( rigidbody2D.velocity.y > 0f )
			{
				rigidbody2D.velocity = 
					new Vector2( rigidbody2D.velocity.x, 0.0f );
			}
		
			m_fYMaxJumpRatePreJump = 0f;
			SetPlayerState( eCharacterState.ePSJump );
		}
		
		/// <summary>
		/// Restores the mid-air jumps, enters the short landing state and plays a step sound for
		/// the surface landed on.
		/// </summary>
		protected void BeginLanding()
		{
			m_iNumRemainingMidAirJumps = m_iMaxMidAirJumps;
			m_bAirBorn = false;
			m_fYMaxJumpRatePreJump = 0f;
			SetPlayerState( eCharacterState.ePSLanding );
			
			PlayGroundedWalkSFX();
		}
		
		/// <summary>
		/// Casts 2 units down from the character's origin to find the surface and lets that surface
		/// play its own step sound. The timestamp paces walking steps.
		/// </summary>
		protected void PlayGroundedWalkSFX()
		{
			RaycastHit2D rhLandedSurface = Physics2D.Raycast( transform.position, -transform.up, 2f, m_LMGroundDefine );
			
			if( rhLandedSurface == true )
			{
				switch( rhLandedSurface.transform.tag )
				{
					case "Landscape":
						rhLandedSurface.transform.GetComponent<Landscape>().PlayStepSFX();
                        m_fPrevFootSFXFrame = m_fCurrentFrame;
						break;
					case "Platform":
						rhLandedSurface.transform.GetComponent<PlatformBase>().PlayStepSFX();
                        m_fPrevFootSFXFrame = m_fCurrentFrame;
						break;
					// Standing on another character makes no sound but still resets the step
					// timer.
					case "Character":
                        m_fPrevFootSFXFrame = m_fCurrentFrame;
						break;
					default:
						Debug.Log( "Unexpected landing with " + rhLandedSurface.transform.name + "   Tag: " + rhLandedSurface.transform.tag );
						break;
				}
			}
		}
		
		/// <summary>
		/// Handles an unaffordable move: empties the gauge, restarts slow breather regeneration and
		/// starts the gauge fade in OnGUI.
		/// </summary>
		protected void EnergyFailAttackAttempt()
		{ 
			m_fPrevElementalAttackFrame = m_fCurrentFrame;
			m_fElementGauge = 0f;
			m_fPrevFrameElementExhaust = m_fCurrentFrame;
		}
		
		/// <summary>
		/// Enters jump prep and records the upward stick at this moment; ProcessJumpPrepState may
		/// raise the value before launch.
		/// </summary>
		protected void BeginJump() 
		{
			SetPlayerState( eCharacterState.ePSJumpPrep );
			if( m_fYAxisInput > c_fDirectionInputDeadZone )
			{
				m_fYMaxJumpRatePreJump = m_fYAxisInput;
			}
			else
			{
				m_fYMaxJumpRatePreJump = 0f;
			}			
		}
		
		/// <summary>
		/// Pushes toward the stick while below the speed limit, then clamps to the limit. The limit
		/// is 16.5, or 8.25 while paralysed, and the force is 2675 × stick × multiplier. A zero
		/// stick goes to the right-hand branch and adds no force.
		/// </summary>
		protected void CalculateGroundedHorizontalVelocity()
		{
			float fCurrentStateSpeedMultiplier = getGroundedAilmentSpeedMultiplier();
			
			if( m_fXAxisInput < 0 )
			{
				if( rigidbody2D.velocity.x > -( m_fMaxWalkingSpeed * fCurrentStateSpeedMultiplier ) )
				{
					rigidbody2D.AddForce( 
						new Vector2( m_fXAxisInput * m_fWalkingSpeedAccel * fCurrentStateSpeedMultiplier, 0f ) );
					
					if( rigidbody2D.velocity.x < -( m_fMaxWalkingSpeed * fCurrentStateSpeedMultiplier ) )
					{
						rigidbody2D.velocity = 
							new Vector2( -m_fMaxWalkingSpeed * fCurrentStateSpeedMultiplier, rigidbody2D.velocity.y );
					}
				}
			}
			else
			{
				if( rigidbody2D.velocity.x < ( m_fMaxWalkingSpeed * fCurrentStateSpeedMultiplier ) )
				{
					rigidbody2D.AddForce( 
						new Vector2( m_fXAxisInput * m_fWalkingSpeedAccel * fCurrentStateSpeedMultiplier, 0f ) );
					
					if( rigidbody2D.velocity.x > ( m_fMaxWalkingSpeed * fCurrentStateSpeedMultiplier ) )
					{
						rigidbody2D.velocity = 
							new Vector2( m_fMaxWalkingSpeed * fCurrentStateSpeedMultiplier, rigidbody2D.velocity.y );
					}
				}
			}
			m_Animator.SetFloat( "Horizontal Speed", Mathf.Abs( rigidbody2D.velocity.x ) );
		}

		/// <summary>
		/// The animator's Horizontal Speed follows the damped velocity so walk animations wind down
		/// with it.
		/// </summary>
		protected void CalculateGroundedHaltingHorizontalVelocity()
		{
			rigidbody2D.velocity = new Vector2( rigidbody2D.velocity.x * m_fGroundedHaltingMultiplier, rigidbody2D.velocity.y );
			m_Animator.SetFloat( "Horizontal Speed", Mathf.Abs( rigidbody2D.velocity.x ) );
		}
		
		protected void CalculateInjuredHorizontalVelocity()
		{
			rigidbody2D.velocity = new Vector2( rigidbody2D.velocity.x * c_fInjuredHorizHaltingMultiplier, rigidbody2D.velocity.y );
			m_Animator.SetFloat( "Horizontal Speed", Mathf.Abs( rigidbody2D.velocity.x ) );
		}
		
		/// <summary>
		/// Same scheme as grounded walking but with air values: a force of 1800 and a limit of 11,
		/// or 6.875 while paralysed.
		/// </summary>
		protected void CalculateAirHorizontalVelocity()
		{
			float fCurrentStateSpeedMultiplier = getAirAilmentSpeedMultiplier();
			
			if( m_fXAxisInput < 0 )
			{
				if( rigidbody2D.velocity.x > -( m_fMaxAirHorizontalSpeed * fCurrentStateSpeedMultiplier ) )
				{
					rigidbody2D.AddForce( 
						new Vector2( m_fXAxisInput * m_fAirHorizontalSpeedAccel * fCurrentStateSpeedMultiplier, 0f ) );
					
					if( rigidbody2D.velocity.x < -( m_fMaxAirHorizontalSpeed * fCurrentStateSpeedMultiplier ) )
					{
						rigidbody2D.velocity = 
							new Vector2( -m_fMaxAirHorizontalSpeed * fCurrentStateSpeedMultiplier, rigidbody2D.velocity.y );
					}
				}
			}
			else
			{
				if( rigidbody2D.velocity.x < ( m_fMaxAirHorizontalSpeed * fCurrentStateSpeedMultiplier ) )
				{
					rigidbody2D.AddForce( 
						new Vector2( m_fXAxisInput * m_fAirHorizontalSpeedAccel * fCurrentStateSpeedMultiplier, 0f ) );
					
					if( rigidbody2D.velocity.x > ( m_fMaxAirHorizontalSpeed * fCurrentStateSpeedMultiplier ) )
					{
						rigidbody2D.velocity = 
							new Vector2( m_fMaxAirHorizontalSpeed * fCurrentStateSpeedMultiplier, rigidbody2D.velocity.y );
					}
				}
			}
			m_Animator.SetFloat( "Horizontal Speed", Mathf.Abs( rigidbody2D.velocity.x ) );
		}

		/// <summary>
		/// Applies the current attack to one collider found in the hitbox. A character other than
		/// this one, not yet struck by this attack, takes damage scaled by the attack stat; that
		/// stat is halved while burned for physical hits and while mystified for elemental hits.
		/// </summary>
		protected void AttackContactWithCollider( Collider2D a_CollidedTarget, bool a_bElemental )
		{
			switch( a_CollidedTarget.gameObject.tag )
			{
				case "Character":
					if( a_CollidedTarget.transform.GetInstanceID() != transform.GetInstanceID()
							&& m_lstInjuredIDs.IndexOf( a_CollidedTarget.transform.GetInstanceID() ) == -1 )
					{
						CharacterBase cTarget = a_CollidedTarget.GetComponent<CharacterBase>();
						bool bApplied;
						if( a_bElemental == true )
						{
							bApplied = cTarget.AttemptInflictInjuryToMe(
								transform.position, m_sDamageData, m_fElementAtkPower * getElementalAttackAilmentMultiplier(), 
								a_bElemental );
						}
						else
						{
							bApplied = cTarget.AttemptInflictInjuryToMe(
								transform.position, m_sDamageData, m_fAttackPower * getPhysicalAttackAilmentMultiplier(), 
								a_bElemental );
						}
						// A blocked hit leaves the target in guard; a fainted target takes no hit.
						if( bApplied == true ) { NotifyHitContact( cTarget.m_PlayState == eCharacterState.ePSGuard ); }
						
						// Recording the ID stops later active frames from hitting the same target
						// again.
						m_lstInjuredIDs.Add( a_CollidedTarget.transform.GetInstanceID() );
					}
					break;	
				case "Item":
					if( m_gOHeldItem != a_CollidedTarget.gameObject )
					{
					}
					break;
				case "Item Container":
					Debug.Log( "Need collision function for 'Item Container' in AttackContactWithCollider()." );
					break;
				default:
					Debug.Log( "CharacterBase - AttackContactWithCollider: Unknown type of collision.  Look into this."
							  + "  Layer is " + a_CollidedTarget.gameObject.layer.ToString() + ".  Name is " 
							  + a_CollidedTarget.gameObject.name );
					break;
			}	

		}
		
		/// <summary>
		/// Priority order: jump, then guard (which drops a held item instead of guarding), then
		/// walking and grounded actions. Losing ground starts a fall.
		/// </summary>
		protected void ProcessIdleState()
		{
			if( m_bGrounded == true )
			{
				if( m_bJumpInput == true ) 
				{
					BeginJump();
				} 
				else if( m_bGuard == true ) 
				{
					if( m_gOHeldItem != null )
					{
						DropHeldItem();
					}
					else
					{
						SetPlayerState( eCharacterState.ePSGuard );
					}
				} 
				else
				{
					// Walking is entered first, so an attack pressed in the same frame still
					// replaces it.
					if( CheckDirectionFacing() == true ) 
					{
						SetPlayerState( eCharacterState.ePSWalk );
					}
					ReadGroundedInput();
				}
			} 
			else
			{
				BeginFalling();
			}						
		}
		
		/// <summary>
		/// Releasing the stick returns to idle but still reads grounded actions on that frame.
		/// </summary>
		protected void ProcessWalkingState() 
		{
			if( m_bGrounded == true ) 
			{
				if( CheckDirectionFacing() == true )
				{
					if( m_bJumpInput == true ) 
					{
						BeginJump();
					} 
					else if( m_bGuard == true ) 
					{
						if( m_gOHeldItem != null )
						{
							DropHeldItem();
						}
						else
						{
							SetPlayerState( eCharacterState.ePSGuard );
						}
					} 
					else 
					{
						// Plays a footstep every m_fWalkingSFXDelayFrames frames: a walk entered
						// at frame 100 steps at 105, 110 and so on.
						if( m_fCurrentFrame >= m_fPrevFootSFXFrame + m_fWalkingSFXDelayFrames ) { PlayGroundedWalkSFX(); }
						ReadGroundedInput();
					}
				}
				else
				{
					SetPlayerState( eCharacterState.ePSIdle );
					ReadGroundedInput();
				}
			} 
			else 
			{
				BeginFalling();
			}
		}
		
		/// <summary>
		/// Guard holds while the button is held or while a blocked hit's stun is running. Each
		/// frame drains 20 per second and restarts the breather, so a full gauge of 100 lasts five
		/// seconds.
		/// </summary>
		protected void ProcessGuardState()
		{
			if( m_bGrounded == true ) 
			{
				if( m_bGuard == true || m_fCurrentFrame <= m_fPrevFrameInjuryInflicted + m_fStunValue ) 
				{
					m_fElementGauge -= m_fGuardElementConsumptionPerSec * Time.deltaTime;
					m_fPrevElementalAttackFrame = m_fCurrentFrame;
					// An empty gauge breaks guard and hands control back to normal grounded input.
					if( m_fElementGauge <= 0 ) 
					{
						m_Animator.SetBool( "Guarding", false );
						
						m_bGuard = false;
						if( CheckDirectionFacing() == false ) 
						{
							SetPlayerState( eCharacterState.ePSIdle );
						}
						else
						{
							SetPlayerState( eCharacterState.ePSWalk );
						}
						ReadGroundedInput();
					}
				}
				else
				{
					// Clears a finished stun window so the next blocked hit starts a fresh one.
					if( m_fPrevFrameInjuryInflicted > 0f ) { m_fPrevFrameInjuryInflicted = -1; m_fStunValue = 0f; }
					
					if( m_bJumpInput == true ) 
					{
						BeginJump();
					} 
					else
					{
						if( CheckDirectionFacing() == false ) 
						{
							SetPlayerState( eCharacterState.ePSIdle );
						}
						else
						{
							SetPlayerState( eCharacterState.ePSWalk );
						}
						ReadGroundedInput();
					}
				}
			} 
			else 
			{
				BeginFalling();
			}			
		}
		
		/// <summary>
		/// Ducking lasts while the stick is held down. Releasing it returns to walk or idle, and
		/// grounded actions are read either way.
		/// </summary>
		protected void ProcessDuckState()
		{
			if( m_bGrounded == true ) 
			{
				CheckDirectionFacing();
				
				if( m_bJumpInput == true )
				{ 
					BeginJump();
				} 
				else if( m_bGuard == true )
				{ 
					if( m_gOHeldItem != null )
					{
						DropHeldItem();
					}
					else
					{
						SetPlayerState( eCharacterState.ePSGuard );
					}
				} 
				else
				{
					if( m_fYAxisInput > -c_fDirectionInputDeadZone )
					{
						if( Mathf.Abs( m_fXAxisInput ) >= c_fDirectionInputDeadZone )
						{
							SetPlayerState( eCharacterState.ePSWalk );
						} 
						else 
						{
							SetPlayerState( eCharacterState.ePSIdle );
						}
					}
					ReadGroundedInput();
				}
			} 
			else 
			{
				BeginFalling();
			}
		}
		
		/// <summary>
		/// Waits m_fFrameCountJumpPrep frames (3) from entry while keeping the strongest upward
		/// stick, then flags the launch for FixedUpdate.
		/// </summary>
		protected void ProcessJumpPrepState()
		{
			if( m_bGrounded == true )
			{
				CheckDirectionFacing();
				
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountJumpPrep ) ) 
				{
					m_bLaunchJump = true;
				}
				else
				{
					if( m_fYAxisInput >= c_fDirectionInputDeadZone && m_fYAxisInput > m_fYMaxJumpRatePreJump )
					{
						m_fYMaxJumpRatePreJump = m_fYAxisInput;
					}
				}
			}
			else
			{
				BeginFalling();
			}
		}
		
		/// <summary>
		/// Landing needs grounded and airborne at once, so the frames right after a launch, while
		/// the feet still touch ground, are handled as air.
		/// </summary>
		protected void ProcessJumpState()
		{
			if( m_bGrounded == true )
			{
				if( m_bAirBorn == true )
				{
					BeginLanding();
				}
				else
				{
					CheckDirectionFacing();
					
					ReadAiredInput();
				}
			}
			else 
			{
				CheckDirectionFacing();
				
				ReadAiredInput();
			}
		}
        
		/// <summary>
		/// Holds the injured state until the stun window ends, then clears the window and picks
		/// fall, jump, guard, walk or idle.
		/// </summary>
		protected void ProcessInjureState()
		{
			if( m_fCurrentFrame >= m_fPrevFrameInjuryInflicted + m_fStunValue )
			{
				m_Animator.SetBool( "Injured", false );
				
				m_fStunValue = 0f;
				m_fPrevFrameInjuryInflicted = -1;
				
				if( m_bGrounded == false ) 
				{
					BeginFalling();
				}
				else
				{
					m_bAirBorn = false;
					
					if( m_bJumpInput == true ) 
					{
						BeginJump();
					} 
					else if( m_bGuard == true ) 
					{
						if( m_gOHeldItem != null )
						{
							DropHeldItem();
						}
						else
						{
							SetPlayerState( eCharacterState.ePSGuard );
						}
					} 
					else 
					{
						// Idle is set first, then walk if the stick is pushed; both are real state
						// changes.
						SetPlayerState( eCharacterState.ePSIdle );
						if( CheckDirectionFacing() == true ) 
						{
							SetPlayerState( eCharacterState.ePSWalk );
						}
						ReadGroundedInput();
					}
				}
			}
			else
			{
				m_Animator.SetBool( "Injured", true );
			}
		}
		
		/// <summary>
		/// Air version of jump prep. It spends one mid-air jump when it launches, and landing
		/// during prep cancels it.
		/// </summary>
		protected void ProcessMidAirJumpPrepState()
		{
			
			if( m_bGrounded == true && m_bAirBorn == true )
			{
				BeginLanding();
			}
			else
			{
				CheckDirectionFacing();
				
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountMidAirJumpPrep ) ) 
				{
					m_bLaunchJump = true;
					m_iNumRemainingMidAirJumps --;
				}
				else
				{
					if( m_fYAxisInput >= c_fDirectionInputDeadZone && m_fYAxisInput > m_fYMaxJumpRatePreJump )
					{
						m_fYMaxJumpRatePreJump = m_fYAxisInput;
					}
				}
			}
		}
		
		/// <summary>
		/// Attack phases from entry frame F: nothing until F+4, hitbox active from F+4 to F+9,
		/// recovery from F+10, and control returns at F+16 to walk or idle. Losing ground cancels
		/// into a fall. The other attack and special handlers follow this pattern with their own
		/// frame counts.
		/// </summary>
		protected virtual void ProcessStandAttackState() 
		{ 
			if( m_bGrounded == true ) 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountStandAttackStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountStandAttackStartUp 
												+ m_fFrameCountStandAttackActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountStandAttackStartUp 
													+ m_fFrameCountStandAttackActive + m_fFrameCountStandAttackRecovery ) ) 
						{
							if( CheckDirectionFacing() == true ) 
							{
								SetPlayerState( eCharacterState.ePSWalk );
							} 
							else 
							{
								SetPlayerState( eCharacterState.ePSIdle );
							}
							ReadGroundedInput();
						}
					} 
					else 
					{
						// First active frame only: play the sound, load the damage data, place the
						// hitbox, pay the cost and count the attack.
						if( m_bAttackEnabled == false )
						{
							GetComponent<AudioSource>().clip = m_SFXStandAttack;
							GetComponent<AudioSource>().Play();
							
							m_sDamageData = m_sDStandAttack;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostStandAttack;
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}
						
						// The hitbox is an axis-aligned rectangle centred on m_THitBoxDetection:
						// 0.5625 by 0.1875 spans ±0.28125 by ±0.09375. It is checked on every
						// active frame, so a target that walks in late is still hit, once.
						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
									new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
											m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
									new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
											m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
									m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], false );
							}
						}
					}
				} 
			} 
			else 
			{
				BeginFalling();
			}						
		}
		
		/// <summary>
		/// Duck attack: active from F+8 to F+14, recovery from F+15, and control back at F+25.
		/// </summary>
		protected void ProcessDuckAttackState() 
		{ 
			if( m_bGrounded == true ) 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountDuckAttackStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountDuckAttackStartUp 
												+ m_fFrameCountDuckAttackActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountDuckAttackStartUp 
													+ m_fFrameCountDuckAttackActive + m_fFrameCountDuckAttackRecovery ) ) 
						{
							if( CheckDirectionFacing() == true ) 
							{
								SetPlayerState( eCharacterState.ePSWalk );
							} 
							else 
							{
								SetPlayerState( eCharacterState.ePSIdle );
							}
							ReadGroundedInput();
						}
					} 
					else 
					{
						if( m_bAttackEnabled == false )
						{
							GetComponent<AudioSource>().clip = m_SFXDuckAttack;
							GetComponent<AudioSource>().Play();
							
							m_sDamageData = m_sDDuckAttack;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostDuckAttack;		
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}

						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
								new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
									m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
								new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
									m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
								m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], false );
							}
						}
					}
				} 
			} 
			else 
			{
				BeginFalling();
			}			
		}
		
		/// <summary>
		/// Up attack: active from F+4 to F+22, and control back at F+30.
		/// </summary>
		protected virtual void ProcessUpAttackState() 
		{ 
			if( m_bGrounded == true ) 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountUpAttackStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountUpAttackStartUp 
												+ m_fFrameCountUpAttackActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountUpAttackStartUp 
													+ m_fFrameCountUpAttackActive + m_fFrameCountUpAttackRecovery ) ) 
						{
							if( CheckDirectionFacing() == true ) 
							{
								SetPlayerState( eCharacterState.ePSWalk );
							} 
							else 
							{
								SetPlayerState( eCharacterState.ePSIdle );
							}
							ReadGroundedInput();
						}
					} 
					else 
					{
						if( m_bAttackEnabled == false )
						{
							GetComponent<AudioSource>().clip = m_SFXUpAttack;
							GetComponent<AudioSource>().Play();
							
							m_sDamageData = m_sDUpAttack;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostUpAttack;			
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}

						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
									new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
										m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
									new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
										m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
									m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], false );
							}
						}
					}
				} 
			} 
			else 
			{
				BeginFalling();
			}
		}
		
		/// <summary>
		/// Aerial attack: landing at any point cancels into the landing state. It is active from
		/// F+8 to F+11, and aerial input resumes at F+24; with no buttons that input returns the
		/// state to jump.
		/// </summary>
		protected void ProcessJumpAttackState() 
		{ 
			
			if( m_bGrounded == true && m_bAirBorn == true ) 
			{
				BeginLanding();
			} 
			else 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountJumpAttackStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountJumpAttackStartUp 
												+ m_fFrameCountJumpAttackActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountJumpAttackStartUp 
													+ m_fFrameCountJumpAttackActive + m_fFrameCountJumpAttackRecovery ) ) 
						{
							CheckDirectionFacing();
						
							ReadAiredInput();
						}
					}
					else 
					{
						if( m_bAttackEnabled == false )
						{
							GetComponent<AudioSource>().clip = m_SFXJumpAttack;
							GetComponent<AudioSource>().Play();
							
							m_sDamageData = m_sDJumpAttack;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostJumpAttack;	
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}
						
						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
										new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
											m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
										new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
											m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
										m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], false );
							}
						}
					}
				}
			}	
		}
		
		/// <summary>
		/// Specials work like attacks but deal elemental damage and also restart the energy
		/// breather. Stand special: active from F+3 to F+9, and control back at F+14.
		/// </summary>
		protected virtual void ProcessStandSpecialState() 
		{ 
			if( m_bGrounded == true ) 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountStandSpecialStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountStandSpecialStartUp 
												+ m_fFrameCountStandSpecialActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountStandSpecialStartUp 
													+ m_fFrameCountStandSpecialActive 
													+ m_fFrameCountStandSpecialRecovery ) ) 
						{
							if( CheckDirectionFacing() == true ) 
							{
								SetPlayerState( eCharacterState.ePSWalk );
							} 
							else 
							{
								SetPlayerState( eCharacterState.ePSIdle );
							}
							ReadGroundedInput();
						}
					} 
					else 
					{
						if( m_bAttackEnabled == false )
						{
							m_sDamageData = m_sDStandSpecial;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostStandSpecial;		
							
							// Spending energy on a special postpones full-rate refill for
							// m_fElementGaugeBreatherLength frames.
							m_fPrevElementalAttackFrame = m_fCurrentFrame;
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}

						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
									new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
										m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
									new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
										m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
									m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], true );
							}
						}
					}
				} 
			} 
			else 
			{
				BeginFalling();
			}						
		}
		
		/// <summary>
		/// Duck special: active from F+10 to F+36, and control back at F+40.
		/// </summary>
		protected virtual void ProcessDuckingSpecialState() 
		{ 
			if( m_bGrounded == true ) 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountDuckSpecialStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountDuckSpecialStartUp + 
												m_fFrameCountDuckSpecialActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountDuckSpecialStartUp 
												+ m_fFrameCountDuckSpecialActive 
												+ m_fFrameCountDuckSpecialRecovery ) ) 
						{
							if( CheckDirectionFacing() == true ) 
							{
								SetPlayerState( eCharacterState.ePSWalk );
							} 
							else 
							{
								SetPlayerState( eCharacterState.ePSIdle );
							}
							ReadGroundedInput();
						}
					} 
					else 
					{
						if( m_bAttackEnabled == false )
						{
							m_sDamageData = m_sDDuckSpecial;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostDuckSpecial;		
							
							m_fPrevElementalAttackFrame = m_fCurrentFrame;
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}

						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
									new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
										m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
									new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
										m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
									m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], true );
							}
						}
					}
				} 
			} 
			else 
			{
				BeginFalling();
			}						
		}
		
		/// <summary>
		/// Up special: active from F+7 to F+55, and control back at F+61.
		/// </summary>
		protected virtual void ProcessUpSpecialState()
		{ 
			if( m_bGrounded == true ) 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountUpSpecialStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountUpSpecialStartUp 
												+ m_fFrameCountUpSpecialActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountUpSpecialStartUp 
													+ m_fFrameCountUpSpecialActive + m_fFrameCountUpSpecialRecovery ) ) 
						{
							if( CheckDirectionFacing() == true ) 
							{
								SetPlayerState( eCharacterState.ePSWalk );
							} 
							else 
							{
								SetPlayerState( eCharacterState.ePSIdle );
							}
							ReadGroundedInput();
						}
					} 
					else 
					{
						if( m_bAttackEnabled == false )
						{
							m_sDamageData = m_sDUpSpecial;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostUpSpecial;		
							
							m_fPrevElementalAttackFrame = m_fCurrentFrame;
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}

						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
									new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
										m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
									new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
										m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
									m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], true );
							}
						}
					}
				} 
			} 
			else 
			{
				BeginFalling();
			}						
		}
		
		/// <summary>
		/// Aerial special: landing cancels it. It is active from F+4 to F+11, and aerial input
		/// resumes at F+17.
		/// </summary>
		protected virtual void ProcessJumpSpecialState() 
		{ 
			if( m_bGrounded == true && m_bAirBorn == true ) 
			{
				BeginLanding();
			} 
			else 
			{
				if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountJumpSpecialStartUp ) ) 
				{
					if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountJumpSpecialStartUp 
												+ m_fFrameCountJumpSpecialActive ) ) 
					{
						TurnOffHitDetection();
						if( m_fCurrentFrame > ( m_fPrevStateFrame + m_fFrameCountJumpSpecialStartUp 
														+ m_fFrameCountJumpSpecialActive 
														+ m_fFrameCountJumpSpecialRecovery ) ) 
						{
							CheckDirectionFacing();
						
							ReadAiredInput();
						}
					} 
					else 
					{
						if( m_bAttackEnabled == false )
						{
							m_sDamageData = m_sDJumpSpecial;
							
							m_THitBoxDetection.localPosition = m_sDamageData.v3_sDLocalPosition;
							
							m_fElementGauge -= m_fEleCostJumpSpecial;		
							
							m_fPrevElementalAttackFrame = m_fCurrentFrame;
							
							m_iNumAttacksPerformed ++;
							
							m_bAttackEnabled = true;
						}

						Collider2D[] colTargets = 
							Physics2D.OverlapAreaAll( 
									new Vector2( m_THitBoxDetection.position.x - m_sDamageData.f_sDHitBoxWidth/2f,
										m_THitBoxDetection.position.y - m_sDamageData.f_sDHitBoxHeight/2f ), 
									new Vector2( m_THitBoxDetection.position.x + m_sDamageData.f_sDHitBoxWidth/2f, 
										m_THitBoxDetection.position.y + m_sDamageData.f_sDHitBoxHeight/2f ), 
									m_LMHitLayer );
						if( colTargets != null )
						{
							for( int i = 0; i < colTargets.Length; i++ )
							{
								AttackContactWithCollider( colTargets[i], true );
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Keeps the animator in the fainted pose and fades the sprite for 24 frames. At 12 frames
		/// the lerp is 0.5 × 0.75 = 0.375; past 24 frames the colour holds.
		/// </summary>
		protected void ProcessFaintState()
		{		
			m_Animator.SetBool( "Fainted", true );
			
			if( m_fCurrentFrame < m_fFaintBeginFrame + c_fFaintingProcessFrameCount )
			{
				gameObject.GetComponent<SpriteRenderer>().color = Color.Lerp( Color.white, Color.black, 
				  		(m_fCurrentFrame-m_fFaintBeginFrame)/c_fFaintingProcessFrameCount * c_fFaintingFadingLerpMultiplier );
			}
		}
		
		/// <summary>
		/// Landing lasts m_fFrameCountLanding frames (3). After that a jump press starts a new
		/// jump, otherwise the state becomes walk or idle by the stick.
		/// </summary>
		protected void ProcessLandingState()
		{
			CheckDirectionFacing();
					
			if( m_fCurrentFrame >= ( m_fPrevStateFrame + m_fFrameCountLanding ) ) 
			{
				if( m_bJumpInput == true ) 
				{
					BeginJump();
				} 
				else if( CheckDirectionFacing() == true ) 
				{
					SetPlayerState( eCharacterState.ePSWalk );
				}
				else 
				{
					SetPlayerState( eCharacterState.ePSIdle );
				}
			}
		}
		
		/// <summary>
		/// Enters faint through SetPlayerState, which records the start frame that the fade and
		/// IsCharacterFullyFainted measure from.
		/// </summary>
		public void SetCharacterToFainted()
		{
			SetPlayerState( eCharacterState.ePSFaint );
		}
		
		/// <summary>
		/// Also backdates the faint start to frame 0, so once the frame count is past 24 the
		/// character counts as fully fainted at once and the sprite fade is skipped.
		/// </summary>
		public void ForceCharacterFaint()
		{
			SetPlayerState( eCharacterState.ePSFaint );
			m_fFaintBeginFrame = 0f;
		}
		
		/// <summary>
		/// True only in the faint state and only once 24 frames have passed since it began.
		/// </summary>
		public virtual bool IsCharacterFullyFainted()
		{
			if( m_PlayState == eCharacterState.ePSFaint )
			{
				if( m_fCurrentFrame >= m_fFaintBeginFrame + c_fFaintingProcessFrameCount )
				{
					return true;
				}
				return false;
			}
			return false;
		}
		
		/// <summary>
		/// Returns true when the ailment was set. eAilNA always clears the current ailment. With no
		/// ailment active, any ailment is applied and timed from this frame. With one active, only
		/// dizzy may replace it, and only if the current one is not dizzy; all other cases return
		/// false.
		/// </summary>
		public virtual bool AttemptApplyAilment( ProjectileBase.eAilment a_Ailment )
		{
			if( a_Ailment == ProjectileBase.eAilment.eAilNA )
			{
				m_AilmentStatus = a_Ailment;
				m_fAilmentBeginTick = 0f;
				return true;
			}
			else
			{
				if( m_AilmentStatus == ProjectileBase.eAilment.eAilNA )
				{
					m_AilmentStatus = a_Ailment;
					m_fAilmentBeginTick = m_fCurrentFrame;
					return true;
				}
				else
				{
					if( a_Ailment == ProjectileBase.eAilment.eAilDizzy )
					{
						if( m_AilmentStatus != ProjectileBase.eAilment.eAilDizzy )
						{
							m_AilmentStatus = a_Ailment;
							m_fAilmentBeginTick = m_fCurrentFrame;
							return true;
						}
						else
						{
							return false;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Refills energy only in neutral and movement states, not during attacks, guard or faint.
		/// From empty at the full rate of 12.5 per second it reaches 10 in 0.8 s; slump cuts that
		/// rate to 3.125 per second.
		/// </summary>
		protected void ElementalGaugeUpdate()
		{
			if( m_PlayState == eCharacterState.ePSIdle
					|| m_PlayState == eCharacterState.ePSDuck
					|| m_PlayState == eCharacterState.ePSInjured
					|| m_PlayState == eCharacterState.ePSJump
					|| m_PlayState == eCharacterState.ePSJumpPrep
					|| m_PlayState == eCharacterState.ePSWalk
					|| m_PlayState == eCharacterState.ePSLanding )
			{
				if( m_fCurrentFrame > m_fPrevElementalAttackFrame + m_fElementGaugeBreatherLength )
				{
					m_fElementGauge += m_fFullElementRegenPerSec * Time.deltaTime
						* getElementalGaugeRecoveryAilmentMultiplier();
				}
				else
				{
					m_fElementGauge += m_fBreatherElementRegenPerSec * Time.deltaTime
						* getElementalGaugeRecoveryAilmentMultiplier();
				}
				
				if( m_fElementGauge > m_fMaxElement )
				{
					m_fElementGauge = m_fMaxElement;
				}
			}	
		}
		
		/// <summary>
		/// Fades dizziness and ticks the active ailment. Timed ailments clear after 300 frames;
		/// dizzy instead clears once its points run out.
		/// </summary>
		protected void AilmentUpdate()
		{
			if( m_AilmentStatus != ProjectileBase.eAilment.eAilDizzy )
			{
				// Dizzy points drain at 50 per second unless the character is dizzy, which uses
				// its own recovery below.
				m_fDizzyValue -= c_fAilmentDizzyRecoveryPerSec * Time.deltaTime;
				if( m_fDizzyValue < 0f ) { m_fDizzyValue = 0f; }
			}
			
			switch( m_AilmentStatus )
			{
				case ProjectileBase.eAilment.eAilNA:
					break;
				case ProjectileBase.eAilment.eAilParalyze:
					if( m_fCurrentFrame >= m_fAilmentBeginTick + c_fAilmentParalyzeLength ) {
						AttemptApplyAilment( ProjectileBase.eAilment.eAilNA );
					}
					break;
				case ProjectileBase.eAilment.eAilBurn:
					// Burn adds 0.025 per second, about 0.125 over its 300 frames at 60 fps.
					m_fHealth += c_fAilmentBurnResidualDamagePerSec * Time.deltaTime;
				
					if( m_fCurrentFrame >= m_fAilmentBeginTick + c_fAilmentBurnLength ) {
						AttemptApplyAilment( ProjectileBase.eAilment.eAilNA );
					}
					break;
				case ProjectileBase.eAilment.eAilMystify:
					if( m_fCurrentFrame >= m_fAilmentBeginTick + c_fAilmentMystifyLength ) {
						AttemptApplyAilment( ProjectileBase.eAilment.eAilNA );
					}
					break;
				case ProjectileBase.eAilment.eAilSlump:
				
					if( m_fCurrentFrame >= m_fAilmentBeginTick + c_fAilmentSlumpLength ) {
						AttemptApplyAilment( ProjectileBase.eAilment.eAilNA );
					}
					break;
				case ProjectileBase.eAilment.eAilPoison:
					// Poison adds 0.07 on each Update, so over 300 frames it adds 21.
					m_fHealth += c_fAilmentPoisonResidualDamagePerSec;
				
					if( m_fCurrentFrame >= m_fAilmentBeginTick + c_fAilmentPoisonLength ) {
						AttemptApplyAilment( ProjectileBase.eAilment.eAilNA );
					}
					break;
				case ProjectileBase.eAilment.eAilBurden:
					if( m_fCurrentFrame >= m_fAilmentBeginTick + c_fAilmentBurdenLength ) {
						AttemptApplyAilment( ProjectileBase.eAilment.eAilNA );
					}
					break;
				case ProjectileBase.eAilment.eAilDizzy:
					// Dizzy recovery drains 50 per second plus 25 for each button press. From 260
					// points, three presses on one frame remove 75.
					m_fDizzyValue -= m_fDizziedRegenPerSec * Time.deltaTime;
					if( m_bAttackInput == true )
					{
						m_fDizzyValue -= m_fDizziedRegenPerButton;
					}
					if( m_bSpecialInput == true )
					{
						m_fDizzyValue -= m_fDizziedRegenPerButton;
					}
					if( m_bJumpInput == true )
					{
						m_fDizzyValue -= m_fDizziedRegenPerButton;
					}				
				
					if( m_fDizzyValue <= 0f )
					{
						// Clearing the ailment with eAilNA always returns true, so the leftover
						// negative value resets to zero.
						if( AttemptApplyAilment( ProjectileBase.eAilment.eAilNA ) == true ) 
						{
							m_fDizzyValue = 0f;
						}
					}
					break;
				default:
					Debug.Log( "Unknown ailment.  Please handle for " + m_AilmentStatus.ToString() );
					break;
			}
		}
		/// <summary>
		/// Speed factor for grounded movement: paralyse 0.5, mystify 0.875, every other case 1.
		/// </summary>
		protected float getGroundedAilmentSpeedMultiplier()
		{
			float fReturnValue = 1f;
			
			switch( m_AilmentStatus )
			{
				case ProjectileBase.eAilment.eAilParalyze:
					fReturnValue = c_fAilmentParalyzedGroundedSpeedMultiplier;
					break;
				case ProjectileBase.eAilment.eAilMystify:
					fReturnValue = c_fAilmentMystifyGroundedSpeedMultiplier;
					break;
				case ProjectileBase.eAilment.eAilBurn:
				default:
					fReturnValue = 1f;
					break;
			}
			
			return fReturnValue;
		}

		/// <summary>
		/// Speed factor for air movement: paralyse 0.625, mystify 0.95, every other case 1.
		/// </summary>
		protected float getAirAilmentSpeedMultiplier()
		{
			float fReturnValue = 1f;

			switch( m_AilmentStatus )
			{
				case ProjectileBase.eAilment.eAilParalyze:
					fReturnValue = c_fAilmentParalyzeAiredSpeedMultiplier;
					break;
				case ProjectileBase.eAilment.eAilMystify:
					fReturnValue = c_fAilmentMystifyAiredSpeedMultiplier;
					break;
				case ProjectileBase.eAilment.eAilBurn:
				default:
					fReturnValue = 1f;
					break;
			}

			return fReturnValue;
		}
		
		/// <summary>
		/// Burn halves physical attack power: with equal stats, a standing attack's 5 damage
		/// becomes 2.5.
		/// </summary>
		protected float getPhysicalAttackAilmentMultiplier()
		{
			float fReturnValue = 1f;		
			
			switch( m_AilmentStatus )
			{
				case ProjectileBase.eAilment.eAilBurn:
					fReturnValue = c_fAilmentBurnPhysicalAttackMultiplier;
					break;
				default:
					fReturnValue = 1f;
					break;
			}
			
			return fReturnValue;
		}
		
		/// <summary>
		/// Mystify halves elemental attack power; every other case leaves it unchanged.
		/// </summary>
		protected float getElementalAttackAilmentMultiplier()
		{
			float fReturnValue = 1f;		
			
			switch( m_AilmentStatus )
			{
				case ProjectileBase.eAilment.eAilMystify:
					fReturnValue = c_fAilmentMystifyElementalAttackMultiplier;
					break;
				default:
					fReturnValue = 1f;
					break;
			}
			
			return fReturnValue;
		}
		
		/// <summary>
		/// Slump cuts energy refill to a quarter; every other case leaves it unchanged.
		/// </summary>
		protected float getElementalGaugeRecoveryAilmentMultiplier()
		{
			float fReturnValue = 1f;		
			
			switch( m_AilmentStatus )
			{
				case ProjectileBase.eAilment.eAilSlump:
					fReturnValue = c_fAilmentSlumpElementGaugeRecoveryMultiplier;
					break;
				default:
					fReturnValue = 1f;
					break;
			}
			
			return fReturnValue;
		}
		
		/// <summary>
		/// Burden scales jump force by 0.625; every other case leaves it unchanged.
		/// </summary>
		protected float getJumpAilmentMultiplier()
		{
			float fReturnValue = 1f;		
			
			switch( m_AilmentStatus )
			{
				case ProjectileBase.eAilment.eAilBurden:
					fReturnValue = c_fAilmentBurdenJumpForceMultiplier;
					break;
				default:
					fReturnValue = 1f;
					break;
			}
			
			return fReturnValue;
		}
		
		/// <summary>
		/// Probes half a unit ahead of the feet, at the target's height minus 0.25. Ground there
		/// counts as an obstacle, so the AI jumps; otherwise it walks toward the target. A target
		/// at exactly the same x produces no input.
		/// </summary>
		protected virtual void AIWalkTowardsDestination( Vector3 a_v3TargetPos )
		{
			if( a_v3TargetPos.x < Instance.transform.position.x )
			{
				Collider2D colLeftPath = Physics2D.OverlapPoint( 
											new Vector2(
												m_TGroundCheck.position.x - 0.5f, a_v3TargetPos.y - 0.25f ), 
										 	m_LMGroundDefine );
				if( colLeftPath == null )
				{
					m_fXAxisInput = -1f;
				}
				else
				{
					Debug.Log( "Jumping now" );
					m_bJumpInput = true;
				}
			}
			else if( a_v3TargetPos.x > Instance.transform.position.x )
			{
				Collider2D colRightPath = Physics2D.OverlapPoint( 
											new Vector2( 
												m_TGroundCheck.position.x + 0.5f, a_v3TargetPos.y - 0.25f ), 
										 	m_LMGroundDefine );
				if( colRightPath == null )
				{
					m_fXAxisInput = 1f;
				}
				else
				{
					Debug.Log( "Jumping now" );
					m_bJumpInput = true;
				}
			}
		}
		
		/// <summary>
		/// While rising, the AI only steers toward the target. Otherwise it presses jump again if
		/// the target is higher, which uses a mid-air jump if one is left, and steers.
		/// </summary>
		protected virtual void AIJumpTowardsDestination( Vector3 a_v3TargetPos )
		{
			if( rigidbody2D.velocity.y > 0f )
			{
				if( a_v3TargetPos.x < Instance.transform.position.x )
				{
					m_fXAxisInput = -1f;
				}
				else
				{
					m_fXAxisInput = 1f;
				}
			}
			else
			{
				if( a_v3TargetPos.y > Instance.transform.position.y )
				{
					m_bJumpInput = true;
				}
				
				if( a_v3TargetPos.x < Instance.transform.position.x )
				{
					m_fXAxisInput = -1f;
				}
				else
				{
					m_fXAxisInput = 1f;
				}
			}
		}		
		
		/////////////////
		// F U N C T I //
		/////////////////
		
		public bool AttemptInflictInjuryToMe( Vector3 a_InflictedTransformPos, ProjectileBase.sDamage a_DamageData, 
												float a_fAttackPowerStat, bool a_bElemental )
		{
			// Applies a hit from another character and returns true, or returns false with no
			// effect if this character has fainted. It rolls damage, applies it as guarded or as a
			// full hit with knockback and stun, then may add an ailment and dizzy points.
			if( m_PlayState != eCharacterState.ePSFaint )
			{
				// Random factor centred on 1: a range of 0.0625 gives a value from 0.96875 to
				// 1.03125.
				float fDamageRandomAdjust = 1f - a_DamageData.f_sDRandomizeRange/2f 
												+ Random.Range( 0f, a_DamageData.f_sDRandomizeRange );

				float fTypeEffectivenessMultiplier = 1f; // Effectiveness System not implemented
				float fDamageToInflict = 0f;
				
				if( a_bElemental == true )
				{
					// Damage = move power × attacker's stat ÷ this character's defence × random
					// factor. A standing attack at stats of 100 deals 5, between about 4.84 and
					// 5.16.
					fDamageToInflict = (a_DamageData.f_sDAttackPower * a_fAttackPowerStat * fTypeEffectivenessMultiplier 
										    / m_fElementDefPower) * fDamageRandomAdjust;
				}
				else
				{
					fDamageToInflict = (a_DamageData.f_sDAttackPower * a_fAttackPowerStat 
										    / m_fDefensePower) * fDamageRandomAdjust;
				}
				
				// Guard reduces damage only if the gauge can pay the move's drain. Otherwise the
				// hit lands in full even while guarding.
				if( m_PlayState == eCharacterState.ePSGuard && m_fElementGauge >= a_DamageData.f_sDBlockedElementalDrain )
				{
					m_fElementGauge -= a_DamageData.f_sDBlockedElementalDrain;
					
					if( m_fHealth >= 0f )
					{
						if( a_bElemental == true ) 
						{
							m_fHealth += (fDamageToInflict * c_fGuardedElementalMultiplier);
						}
						else
						{
							m_fHealth += (fDamageToInflict * c_fGuardedPhysicalMultiplier);
						}
						
						if( m_fHealth > c_fMaxHealthPercentage ) 
						{
							m_fHealth = c_fMaxHealthPercentage;
						}
					}
					else
					{
						// When the damage percentage is negative, the guarded damage still counts
						// toward zero, and reaching zero faints the character.
						if( a_bElemental == true ) 
						{
							m_fHealth += (fDamageToInflict * c_fGuardedElementalMultiplier);
						}
						else
						{
							m_fHealth += (fDamageToInflict * c_fGuardedPhysicalMultiplier);
						}
						
						if( m_fHealth >= 0f )
						{
							SetPlayerState( eCharacterState.ePSFaint );
						}
					}
					
					if( m_PlayState != eCharacterState.ePSFaint )
					{
						// Blocked stun keeps ProcessGuardState locked in guard until the window
						// ends.
						m_fStunValue += a_DamageData.f_sDBlockedStunForce;
						if( m_fPrevFrameInjuryInflicted <= 0f ) { m_fPrevFrameInjuryInflicted = m_fCurrentFrame; }
					}
				}
				else
				{
					// A non-negative percentage gains the damage and is capped at 999.9. A
					// negative one gains it, enters injured, and faints if it reaches zero.
					if( m_fHealth >= 0f )
					{
						m_fHealth += fDamageToInflict;
						if( m_fHealth > c_fMaxHealthPercentage ) 
						{
							m_fHealth = c_fMaxHealthPercentage;
						}
						SetPlayerState( eCharacterState.ePSInjured );
					}
					else
					{
						m_fHealth += fDamageToInflict;
						
						SetPlayerState( eCharacterState.ePSInjured );
						
						if( m_fHealth >= 0f )
						{
							SetPlayerState( eCharacterState.ePSFaint );
						}
					}
				
					// Knockback scale: below 100%, health/200 + 0.55 (0.55 at 0%, 1.0 at 90%);
					// from 100%, 1 + (health − 100)/150 (2.0 at 250%). A standing attack at 0%
					// pushes with 0.55 × 225 × 100 = 12375 sideways.
					float fWeightCalcMultiple = 1f;
				
                    if (m_fHealth < c_fBaseWeightMultiplierInjuryBalance)
                    {							
                        fWeightCalcMultiple = (m_fHealth / 200f) + 0.55f;
                    }
                    else
                    {	
                        fWeightCalcMultiple = 1f + ((m_fHealth - c_fBaseWeightMultiplierInjuryBalance) / 150f);
                    }
				
                    // Pushes away from the attacker; an attacker at the same x pushes right.
                    // transform.right is not affected by the facing flip, which changes only the
                    // scale.
                    if (a_InflictedTransformPos.x <= transform.position.x)
                    {
                        rigidbody2D.AddForce(transform.right * (fWeightCalcMultiple
                                * a_DamageData.f_sDXAxisAtkForce * c_fBaseWeightMultiplierInjuryBalance));
                    }
                    else
                    {
                        rigidbody2D.AddForce(transform.right * -(fWeightCalcMultiple
                            * a_DamageData.f_sDXAxisAtkForce * c_fBaseWeightMultiplierInjuryBalance));
                    }
                    // Vertical push along transform.up. A negative move value, such as the duck
                    // attack's, pushes the target downward.
                    rigidbody2D.AddForce(transform.up * (fWeightCalcMultiple
                        * a_DamageData.f_sDYAxisAtkForce * c_fBaseWeightMultiplierInjuryBalance));
				
					// Stun scale: below 100%, health/400 + 1; from 100%, (health − 100)/200 +
					// 1.25. An up attack at 200% adds 10 × 1.75 = 17.5 frames of stun.
					if( m_PlayState == eCharacterState.ePSInjured )
					{
						fWeightCalcMultiple = 1f;
                        if (m_fHealth < c_fBaseWeightMultiplierInjuryBalance)
                        {							
                            fWeightCalcMultiple = (m_fHealth / 400f) + 1f;
                        }
                        else
                        {	
                            fWeightCalcMultiple = ((m_fHealth - c_fBaseWeightMultiplierInjuryBalance) / 200f) + 1.25f;
                        }
						m_fStunValue += (a_DamageData.f_sDStunForce * fWeightCalcMultiple);
						if( m_fPrevFrameInjuryInflicted <= 0f ) { m_fPrevFrameInjuryInflicted = m_fCurrentFrame; }
					}
				}
					
				// A character that fainted from this hit gets neither ailment nor dizziness.
				if( m_PlayState != eCharacterState.ePSFaint )
				{
					if( a_DamageData.eA_sDAilmentType != ProjectileBase.eAilment.eAilNA )
					{
						// Roll in [0, 1) against the move's probability, so a probability of 0
						// never applies the ailment.
						float fAilmentRoll = Random.Range( 0f, 1f );
						if( fAilmentRoll < a_DamageData.f_sDAilmentProbability )
						{
							AttemptApplyAilment( a_DamageData.eA_sDAilmentType ); 
						} 
					}
					
					// A standing attack adds 25 dizzy points, so about eleven quick hits pass the
					// limit of 250 before decay catches up.
					m_fDizzyValue += a_DamageData.f_sDDizzyPower;
					if( m_fDizzyValue > m_fDizzyLimit ) { AttemptApplyAilment( ProjectileBase.eAilment.eAilDizzy ); }
				}
				
				// Also set on guarded hits, so the damage text flashes either way.
				m_fPrevFrameInjuryInflictedGUI = m_fCurrentFrame;
				
				Debug.Log( "Injury inflicted...make effective soon" );
				return true;
			}
			return false;
		}
		
		public int getInputID()
		{
			return m_iInputID;
		}
		
		public bool getDirectionFaceRight()
		{
			return m_bFaceRight;
		}
		
		/// <summary>
		/// Counts at most one guard and one hit per attack, using triggers that TurnOffHitDetection
		/// resets. A false argument also resets this attacker's own dizzy points.
		/// </summary>
		protected void NotifyHitContact( bool a_bGuarded )
		{
			if( a_bGuarded == true )
			{
				if( m_bAttackGuardTrigger == false )
				{
					m_iNumAttacksGuarded ++;
					m_bAttackGuardTrigger = true;
				}
			}
			else
			{
				m_fDizzyValue = 0f;
				if( m_bAttackHitTrigger == false )
				{
					m_iNumAttacksHit ++;
					m_bAttackHitTrigger = true;
				}
			}
		}
		
		/// <summary>
		/// Cell corners in the ailment texture: the 0.5 row holds paralyse, burn and mystify at x
		/// 0.25 to 0.75, and the 0 row holds slump, poison, burden and dizzy at x 0 to 0.75. Any
		/// other value returns (0, 0).
		/// </summary>
		private Vector2 getAilmentRenderPos( ProjectileBase.eAilment a_Ailment )
		{
			Vector2 v2Return = Vector2.zero;
			
			switch( a_Ailment )
			{
				case ProjectileBase.eAilment.eAilParalyze:
					v2Return = new Vector2( 0.25f, 0.5f );
					break;
				case ProjectileBase.eAilment.eAilBurn:
					v2Return = new Vector2( 0.5f, 0.5f );
					break;
				case ProjectileBase.eAilment.eAilMystify:
					v2Return = new Vector2( 0.75f, 0.5f );
					break;
				case ProjectileBase.eAilment.eAilSlump:
					v2Return = new Vector2( 0.0f, 0.0f );
					break;
				case ProjectileBase.eAilment.eAilPoison:
					v2Return = new Vector2( 0.25f, 0.0f );
					break;
				case ProjectileBase.eAilment.eAilBurden:
					v2Return = new Vector2( 0.5f, 0.0f );
					break;
				case ProjectileBase.eAilment.eAilDizzy:
					v2Return = new Vector2( 0.75f, 0.0f );
					break;
			}
			return v2Return;
		}
		
		/////////////////////
		// A C C E S S O R //
		/////////////////////
		
		public void setPlayerInputID( int a_ID )
		{
			m_iInputID = a_ID;
		}
		
		/// <summary>
		/// Adds energy, clamped at the maximum: 95 plus 10 gives 100.
		/// </summary>
		public void giveElemenalEnergy( float a_fEnergyAmount )
		{
			if( m_fElementGauge + a_fEnergyAmount >= m_fMaxElement )
			{
				m_fElementGauge = m_fMaxElement;
			}
			else
			{
				m_fElementGauge += a_fEnergyAmount;
			}	
		}

		/// <summary>
		/// The AI needs this manager before it can pick a chase target through
		/// CalculateClosestCharacter.
		/// </summary>
		public void ReceiveCharManager( ERCharManager.CharacterManager a_Manager ) { m_CharManager = a_Manager; }
		
		protected virtual void CharacterStatSetup(){}
		
		protected virtual void FrameDataSetup()
		{
		}
		
		/// <summary>
		/// Default move table. Physical attacks cost nothing and specials cost 10. Local positions
		/// place the hitbox centre, and the x and y forces are later multiplied by 100 and the
		/// weight scale in AttemptInflictInjuryToMe. The special hitboxes here have zero size.
		/// </summary>
		protected virtual void AttackDataSetup()
		{ 
			m_fEleCostStandAttack = 0f;
			m_fEleCostDuckAttack = 0f;
			m_fEleCostUpAttack = 0f;
			m_fEleCostJumpAttack = 0f;
			m_fEleCostStandSpecial = 10f;
			m_fEleCostDuckSpecial = 10f;
			m_fEleCostUpSpecial = 10f;
			m_fEleCostJumpSpecial = 10f;
			
			// Standing jab: a short, flat box in front at chest height, with light damage and
			// mostly sideways knockback.
			m_sDStandAttack.v3_sDLocalPosition = new Vector3(  0.625f, -0.03125f, 0f );
			m_sDStandAttack.f_sDHitBoxWidth = 0.5625f;
			m_sDStandAttack.f_sDHitBoxHeight = 0.1875f;
			m_sDStandAttack.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDStandAttack.f_sDAttackPower = 5f;
			m_sDStandAttack.f_sDXAxisAtkForce = 225f;
			m_sDStandAttack.f_sDYAxisAtkForce = 75f;
			m_sDStandAttack.f_sDDizzyPower = 25f;
			m_sDStandAttack.f_sDStunForce = 4f;
			m_sDStandAttack.f_sDBlockedStunForce = 2f;
			m_sDStandAttack.f_sDBlockedElementalDrain = 3.5f;
			m_sDStandAttack.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDStandAttack.f_sDAilmentProbability = 0f;
			m_sDStandAttack.f_sDRandomizeRange = 0.0625f;
			
			m_sDDuckAttack.v3_sDLocalPosition = new Vector3(  0.5f, -0.59375f, 0f );
			m_sDDuckAttack.f_sDHitBoxWidth = 0.625f;
			m_sDDuckAttack.f_sDHitBoxHeight = 0.1875f;
			m_sDDuckAttack.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDDuckAttack.f_sDAttackPower = 9.5f;
			m_sDDuckAttack.f_sDXAxisAtkForce = 50f;
			// A negative y force makes the duck attack push the target downward instead of
			// launching it.
			m_sDDuckAttack.f_sDYAxisAtkForce = -400f;
			m_sDDuckAttack.f_sDDizzyPower = 60f;
			m_sDDuckAttack.f_sDStunForce = 7f;
			m_sDDuckAttack.f_sDBlockedStunForce = 4f;
			m_sDDuckAttack.f_sDBlockedElementalDrain = 8.5f;
			m_sDDuckAttack.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDDuckAttack.f_sDAilmentProbability = 0f;
			m_sDDuckAttack.f_sDRandomizeRange = 0.0625f;
						
			m_sDUpAttack.v3_sDLocalPosition = new Vector3(  0.5f, 0f, 0f );
			m_sDUpAttack.f_sDHitBoxWidth = 0.1875f;
			m_sDUpAttack.f_sDHitBoxHeight = 1.125f;
			m_sDUpAttack.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDUpAttack.f_sDAttackPower = 13f;
			m_sDUpAttack.f_sDXAxisAtkForce = 125f;
			// The up attack's large y force launches the target: at 0% it pushes upward with 0.55
			// × 1333 × 100 ≈ 73315.
			m_sDUpAttack.f_sDYAxisAtkForce = 1333f;
			m_sDUpAttack.f_sDDizzyPower = 65f;
			m_sDUpAttack.f_sDStunForce = 10f;
			m_sDUpAttack.f_sDBlockedStunForce = 6f;
			m_sDUpAttack.f_sDBlockedElementalDrain = 11f;
			m_sDUpAttack.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDUpAttack.f_sDAilmentProbability = 0f;
			m_sDUpAttack.f_sDRandomizeRange = 0.0625f;			

			m_sDJumpAttack.v3_sDLocalPosition = new Vector3(  0.125f, -0.4375f, 0f );
			m_sDJumpAttack.f_sDHitBoxWidth = 0.3125f;
			m_sDJumpAttack.f_sDHitBoxHeight = 0.125f;
			m_sDJumpAttack.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDJumpAttack.f_sDAttackPower = 16f;
			// The jump attack's x force is the largest sideways push in the table: at 100% it is 1
			// × 1400 × 100 = 140000.
			m_sDJumpAttack.f_sDXAxisAtkForce = 1400f;
			m_sDJumpAttack.f_sDYAxisAtkForce = 300f;
			m_sDJumpAttack.f_sDDizzyPower = 55f;
			m_sDJumpAttack.f_sDStunForce = 3f;
			m_sDJumpAttack.f_sDBlockedStunForce = 2f;
			m_sDJumpAttack.f_sDBlockedElementalDrain = 5.5f;
			m_sDJumpAttack.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDJumpAttack.f_sDAilmentProbability = 0f;
			m_sDJumpAttack.f_sDRandomizeRange = 0.0625f;			
			
			m_sDStandSpecial.v3_sDLocalPosition = new Vector3(  0f, 0f, 0f );
			m_sDStandSpecial.f_sDHitBoxWidth = 0f;
			m_sDStandSpecial.f_sDHitBoxHeight = 0f;
			m_sDStandSpecial.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDStandSpecial.f_sDAttackPower = 11f;
			m_sDStandSpecial.f_sDXAxisAtkForce = 100f;
			m_sDStandSpecial.f_sDYAxisAtkForce = 0f;
			m_sDStandSpecial.f_sDDizzyPower = 40f;
			m_sDStandSpecial.f_sDStunForce = 3f;
			m_sDStandSpecial.f_sDBlockedStunForce = 2f;
			m_sDStandSpecial.f_sDBlockedElementalDrain = 6.5f;
			m_sDStandSpecial.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDStandSpecial.f_sDAilmentProbability = 0f;
			m_sDStandSpecial.f_sDRandomizeRange = 0.0625f;			
			
			m_sDDuckSpecial.v3_sDLocalPosition = new Vector3(  0f, 0f, 0f );
			m_sDDuckSpecial.f_sDHitBoxWidth = 0f;
			m_sDDuckSpecial.f_sDHitBoxHeight = 0f;
			m_sDDuckSpecial.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDDuckSpecial.f_sDAttackPower = 11f;
			m_sDDuckSpecial.f_sDXAxisAtkForce = 100f;
			m_sDDuckSpecial.f_sDYAxisAtkForce = 0f;
			m_sDDuckSpecial.f_sDDizzyPower = 40f;
			m_sDDuckSpecial.f_sDStunForce = 3f;
			m_sDDuckSpecial.f_sDBlockedStunForce = 2f;
			m_sDDuckSpecial.f_sDBlockedElementalDrain = 6.5f;
			m_sDDuckSpecial.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDDuckSpecial.f_sDAilmentProbability = 0f;
			m_sDDuckSpecial.f_sDRandomizeRange = 0.0625f;			
						
			m_sDUpSpecial.v3_sDLocalPosition = new Vector3(  0f, 0f, 0f );
			m_sDUpSpecial.f_sDHitBoxWidth = 0f;
			m_sDUpSpecial.f_sDHitBoxHeight = 0f;
			m_sDUpSpecial.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDUpSpecial.f_sDAttackPower = 11f;
			m_sDUpSpecial.f_sDXAxisAtkForce = 100f;
			m_sDUpSpecial.f_sDYAxisAtkForce = 0f;
			m_sDUpSpecial.f_sDDizzyPower = 40f;
			m_sDUpSpecial.f_sDStunForce = 3f;
			m_sDUpSpecial.f_sDBlockedStunForce = 2f;
			m_sDUpSpecial.f_sDBlockedElementalDrain = 6.5f;
			m_sDUpSpecial.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDUpSpecial.f_sDAilmentProbability = 0f;
			m_sDUpSpecial.f_sDRandomizeRange = 0.0625f;			
			
			m_sDJumpSpecial.v3_sDLocalPosition = new Vector3(  0f, 0f, 0f );
			m_sDJumpSpecial.f_sDHitBoxWidth = 0f;
			m_sDJumpSpecial.f_sDHitBoxHeight = 0f;
			m_sDJumpSpecial.eEl_sDElementType = ProjectileBase.eElement.eElementNA;
			m_sDJumpSpecial.f_sDAttackPower = 11f;
			m_sDJumpSpecial.f_sDXAxisAtkForce = 100f;
			m_sDJumpSpecial.f_sDYAxisAtkForce = 0f;
			m_sDJumpSpecial.f_sDDizzyPower = 40f;
			m_sDJumpSpecial.f_sDStunForce = 3f;
			m_sDJumpSpecial.f_sDBlockedStunForce = 2f;
			m_sDJumpSpecial.f_sDBlockedElementalDrain = 6.5f;
			m_sDJumpSpecial.eA_sDAilmentType = ProjectileBase.eAilment.eAilNA;
			m_sDJumpSpecial.f_sDAilmentProbability = 0f;
			m_sDJumpSpecial.f_sDRandomizeRange = 0.0625f;			
		}
	}
}
