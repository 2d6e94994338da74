///////////////////////////////////////////////////////////////
// Program:  Match.cs                                        //
// Summary:  Builds the scene of a match, as the engine's    //
//           scene would, and runs it from lines of input.   //
///////////////////////////////////////////////////////////////

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using ERCharacter;
using ERCharManager;
using Items;
using Platforms;

namespace Start
{
	/// <summary>
	/// Ground 40 wide with its top at y = 0, a platform at y = 2 moving 4 to the right and back,
	/// an item, two fighters with input IDs 1 and 2 dropping in at x = -2 and x = 2, and the
	/// character manager that knows both.
	/// </summary>
	public class Match
	{
		/// <summary>
		/// These layer numbers become bit positions in the fighters' masks. The ground mask, for
		/// example, is (1 &lt;&lt; 8) | (1 &lt;&lt; 9) = 768, which covers ground and platform,
		/// while the moving-platform mask is 512 alone.
		/// </summary>
		public const int c_iGroundLayer = 8;
		public const int c_iPlatformLayer = 9;
		public const int c_iCharacterLayer = 10;
		public const int c_iItemLayer = 11;

		/// <summary>
		/// Run accepts only these names, joined to P1 or P2, so the fed names read like "P1
		/// Horizontal". An axis must carry =value and a button must not.
		/// </summary>
		private static readonly string[] s_Axes = { "Horizontal", "Vertical" };
		private static readonly string[] s_Buttons = { "Attack", "Elemental", "Jump", "Guard" };

		public readonly List<CharacterBase> m_Fighters = new List<CharacterBase>();
		public readonly CharacterManager m_Manager;
		public readonly ItemBase m_Item;
		public readonly PlatformBase m_Platform;
		public readonly Landscape m_Ground;

		public Match()
		{
			// A GameObject adds itself to the engine loop's scene as it is built, so the scene,
			// clock, input and GUI record are emptied first for a new match.
			EngineLoop.Clear();

			// The ground's centre is at y = -0.5 and it is 1 high, so its top is at 0. The
			// platform's centre is at 1.875 and it is 0.25 high, so its top is at 2.
			m_Ground = Solid<Landscape>( "Ground", "Landscape", c_iGroundLayer, new Vector3( 0f, -0.5f, 0f ), new Vector2( 40f, 1f ) );
			m_Platform = Solid<PlatformBase>( "Platform", "Platform", c_iPlatformLayer, new Vector3( 4f, 1.875f, 0f ), new Vector2( 3f, 0.25f ) );
			m_Platform.m_v3Travel = new Vector3( 4f, 0f, 0f );

			// The item is 0.25 high, so its bottom starts at 0.375 and it falls onto the ground on
			// the first physics steps.
			GameObject gOItem = Body( "Item", "Item", c_iItemLayer, new Vector3( -1f, 0.5f, 0f ), new Vector2( 0.25f, 0.25f ), 1f );
			gOItem.rigidbody2D.drag = 2f;
			m_Item = gOItem.AddComponent<ItemBase>();

			AddFighter( new Vector3( -2f, 0.5f, 0f ) );
			AddFighter( new Vector3( 2f, 0.5f, 0f ) );
			// The manager is built after both fighters, so its array lists them in input-ID order.
			// Its Start runs after theirs in the first frame, because the loop starts behaviours
			// in creation order.
			m_Manager = new GameObject( "Character Manager" ).AddComponent<CharacterManager>();
			m_Manager.m_Characters = m_Fighters.ToArray();
		}

		/// <summary>
		/// A fighter as its prefab would be: idle-sized collider, body, animator, sounds, sprite, the
		/// child transforms CharacterBase places, HUD textures and the layer masks.
		/// </summary>
		public CharacterBase AddFighter( Vector3 a_v3Position )
		{
			// The name counts the fighter before it is added, giving "Fighter 1" and "Fighter 2".
			// The collider's centre at y = 0.5 + 0.125 with half-height 0.5 puts its bottom at
			// 0.125 above the ground top.
			GameObject gOFighter = Body( "Fighter " + ( m_Fighters.Count + 1 ), "Character", c_iCharacterLayer, a_v3Position, new Vector2( 0.5625f, 1f ), 100f );
			gOFighter.GetComponent<BoxCollider2D>().center = new Vector2( 0.0625f, 0.125f );
			gOFighter.rigidbody2D.gravityScale = 3f;
			gOFighter.AddComponent<Animator>();
			gOFighter.AddComponent<AudioSource>();
			gOFighter.AddComponent<SpriteRenderer>();

			CharacterBase fighter = gOFighter.AddComponent<CharacterBase>();
			// At local y -0.375 the ground check starts at world y 0.125, level with the
			// collider's bottom.
			fighter.m_TGroundCheck = Child( gOFighter, "Ground Check", new Vector3( 0.0625f, -0.375f, 0f ) );
			fighter.m_THitBoxDetection = Child( gOFighter, "Hit Box", Vector3.zero );
			// The transform scales local positions by the parent's scale, so a fighter flipped to
			// a negative x scale holds the item at -0.375.
			fighter.m_THeldItemPosition = Child( gOFighter, "Held Item", new Vector3( 0.375f, 0f, 0f ) );
			fighter.m_THeadEquipPosition = Child( gOFighter, "Head Equip", new Vector3( 0f, 0.625f, 0f ) );
			fighter.m_GSHealthFont = new GUIStyle();
			fighter.m_T2DElementalGaugeGUI = new Texture2D();
			fighter.m_T2DAilmentGUI = new Texture2D();
			fighter.m_LMGroundDefine = ( 1 << c_iGroundLayer ) | ( 1 << c_iPlatformLayer );
			fighter.m_LMMovingPlatform = 1 << c_iPlatformLayer;
			fighter.m_LMItemMask = 1 << c_iItemLayer;
			fighter.m_LMHitLayer = 1 << c_iCharacterLayer;

			m_Fighters.Add( fighter );
			// The fighter is added before its ID is set, so IDs run 1 and 2, matching the
			// manager's index plus one.
			fighter.setPlayerInputID( m_Fighters.Count );
			return fighter;
		}

		/// <summary>
		/// A Solid has no Rigidbody2D, so physics does not move it. The AudioSource is what
		/// Landscape.PlayStepSFX fetches and plays.
		/// </summary>
		private static T Solid<T>( string a_szName, string a_szTag, int a_iLayer, Vector3 a_v3Position, Vector2 a_v2Size ) where T : Landscape, new()
		{
			GameObject gOSolid = Collider( a_szName, a_szTag, a_iLayer, a_v3Position, a_v2Size );
			gOSolid.AddComponent<AudioSource>();
			T landscape = gOSolid.AddComponent<T>();
			landscape.m_SFXStep = new AudioClip { name = a_szName + " step" };
			return landscape;
		}

		private static GameObject Body( string a_szName, string a_szTag, int a_iLayer, Vector3 a_v3Position, Vector2 a_v2Size, float a_fMass )
		{
			GameObject gOBody = Collider( a_szName, a_szTag, a_iLayer, a_v3Position, a_v2Size );
			gOBody.AddComponent<Rigidbody2D>().mass = a_fMass;
			return gOBody;
		}

		private static GameObject Collider( string a_szName, string a_szTag, int a_iLayer, Vector3 a_v3Position, Vector2 a_v2Size )
		{
			GameObject gOObject = new GameObject( a_szName ) { tag = a_szTag, layer = a_iLayer };
			gOObject.transform.position = a_v3Position;
			gOObject.AddComponent<BoxCollider2D>().size = a_v2Size;
			return gOObject;
		}

		private static Transform Child( GameObject a_gOParent, string a_szName, Vector3 a_v3LocalPosition )
		{
			Transform tChild = new GameObject( a_szName ).transform;
			// The parent setter keeps the world position, so the local offset has to be set after
			// parenting.
			tChild.parent = a_gOParent.transform;
			tChild.localPosition = a_v3LocalPosition;
			return tChild;
		}

		/// <summary>
		/// Reads "FRAMES [P1|P2 NAME[=VALUE]] ... [key=KEYCODE]", holds that input for FRAMES
		/// frames and returns the report. Throws FormatException for a line it cannot read.
		/// </summary>
		public string Run( string a_szLine )
		{
			// A null separator splits on any whitespace, and empty entries are dropped.
			string[] tokens = a_szLine.Split( (char[]) null, System.StringSplitOptions.RemoveEmptyEntries );
			if( tokens.Length == 0 || !int.TryParse( tokens[0], out int iFrames ) || iFrames < 1 )
			{
				throw new System.FormatException( "a line starts with a frame count of 1 or more" );
			}

			Dictionary<string, float> axes = new Dictionary<string, float>();
			List<string> held = new List<string>();
			for( int i = 1; i < tokens.Length; i++ )
			{
				if( tokens[i].StartsWith( "key=" ) )
				{
					// The key is stored under its enum name, e.g. key=Alpha7 gives "Alpha7", which
					// Input.GetKeyDown looks up.
					if( !System.Enum.TryParse( tokens[i].Substring( 4 ), out KeyCode key ) ) { throw new System.FormatException( "unknown key in " + tokens[i] ); }
					held.Add( key.ToString() );
					continue;
				}
				if( ( tokens[i] != "P1" && tokens[i] != "P2" ) || i + 1 == tokens.Length )
				{
					throw new System.FormatException( "expected P1 or P2 and a name at " + tokens[i] );
				}
				// The ++i consumes the name token, so tokens[i - 1] is its P1 or P2.
				string[] parts = tokens[++i].Split( '=' );
				string szName = tokens[i - 1] + " " + parts[0];
				// "P1 Horizontal=-1" sets axes["P1 Horizontal"] to -1 in invariant culture, and a
				// later token for the same axis wins.
				if( parts.Length == 2 && s_Axes.Contains( parts[0] ) && float.TryParse( parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float fValue ) )
				{
					axes[szName] = fValue;
				}
				else if( parts.Length == 1 && s_Buttons.Contains( parts[0] ) )
				{
					// Held names are fed on every frame of the line. "3 P1 Jump" is down on the
					// first of its 3 frames only, and not at all if the previous line also held
					// Jump.
					held.Add( szName );
				}
				else
				{
					throw new System.FormatException( "not an axis=value or a button: " + tokens[i] );
				}
			}

			// An axis the line leaves out reads 0 on every frame of the run.
			for( int i = 0; i < iFrames; i++ )
			{
				Input.Feed( axes, held );
				EngineLoop.RunFrame();
			}
			return Report();
		}

		/// <summary>
		/// One line per fighter with its state, position, damage and what its HUD drew this frame,
		/// then the item's position.
		/// </summary>
		public string Report()
		{
			System.Text.StringBuilder report = new System.Text.StringBuilder();
			report.AppendFormat( "frame {0}\n", Time.frameCount );
			foreach( CharacterBase fighter in m_Fighters )
			{
				// GUI.drawn holds only the last frame's OnGUI draws, each tagged with the
				// behaviour that drew it.
				List<GUIDraw> draws = GUI.drawn.Where( d => d.owner == fighter ).ToList();
				// Gauge and ailment draws are told apart by comparing texture references with the
				// fighter's own textures. The second gauge draw's rectangle is reported as the
				// fill, and a red below 1 on the first marks exhaustion.
				GUIDraw[] gauge = draws.Where( d => d.texture == fighter.m_T2DElementalGaugeGUI ).ToArray();
				GUIDraw[] ailment = draws.Where( d => d.texture == fighter.m_T2DAilmentGUI ).ToArray();
				// Only the first text draw is reported.
				GUIDraw[] label = draws.Where( d => d.text != null ).ToArray();
				// The invariant culture keeps a '.' decimal point in the damage value, and {1,-16}
				// pads the state name to 16 characters.
				report.AppendFormat( System.Globalization.CultureInfo.InvariantCulture,
					"  P{0} {1,-16} pos {2} damage {3:f2} | HUD gauge fill {4}{5} ailment {6} text \"{7}\"\n",
					fighter.getInputID(), fighter.m_PlayState, fighter.transform.position, fighter.m_fHealth,
					gauge.Length > 1 ? gauge[1].position.ToString() : "-",
					gauge.Length > 0 && gauge[0].color.r < 1f ? " (exhausted)" : "",
					ailment.Length > 0 ? "icon at " + ailment[0].texCoords.x + "," + ailment[0].texCoords.y : "none",
					label.Length > 0 ? label[0].text : "" );
			}
			// The item counts as held while it has a hold position.
			report.AppendFormat( "  item pos {0}{1}\n", m_Item.transform.position, m_Item.IsReadyToPickUp() ? "" : " (held)" );
			return report.ToString();
		}
	}
}
