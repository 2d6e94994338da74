// Stand-in for the Unity engine (Unity is served by no package registry and is not rebuilt).
// Game objects, components, transforms and the frame loop that calls each MonoBehaviour's
// Start, FixedUpdate, Update, LateUpdate and OnGUI by name, as the engine does.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int s_iNextID;
		private readonly int m_iID = ++s_iNextID;

		public virtual string name { get; set; }

		public int GetInstanceID() { return m_iID; }

		public static implicit operator bool( Object a_Object ) { return a_Object is not null; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();

		public string tag = "Untagged";
		public int layer;

		public GameObject( string a_szName )
		{
			name = a_szName;
			AddComponent<Transform>();
			EngineLoop.s_Objects.Add( this );
		}

		public Transform transform { get { return (Transform) m_Components[0]; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_Components.Add( component );
			return component;
		}

		public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	/// <summary>
	/// Position and scale only: nothing in the project rotates a transform, so right and up are fixed.
	/// A child's world position is its parent's position plus the local position scaled by the
	/// parent, so a fighter flipped with a negative x scale carries its children to the other side.
	/// </summary>
	public class Transform : Component
	{
		private Transform m_Parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 right { get { return new Vector3( 1f, 0f, 0f ); } }
		public Vector3 up { get { return new Vector3( 0f, 1f, 0f ); } }

		/// <summary>Keeps the world position, as the engine's parent setter does.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set { Vector3 v3World = position; m_Parent = value; position = v3World; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? localScale : Vector3.Scale( m_Parent.lossyScale, localScale ); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale( m_Parent.lossyScale, localPosition ); }
			set
			{
				if( m_Parent == null ) { localPosition = value; return; }
				Vector3 v3Offset = value - m_Parent.position;
				Vector3 v3Scale = m_Parent.lossyScale;
				localPosition = new Vector3( v3Offset.x / v3Scale.x, v3Offset.y / v3Scale.y, v3Offset.z / v3Scale.z );
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_bStarted;
	}

	/// <summary>
	/// The frame loop of the stand-in. Each frame: Start for behaviours not yet started, FixedUpdate,
	/// one physics step, Update, LateUpdate, then OnGUI with the draws recorded in GUI.drawn.
	/// </summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();

		/// <summary>Empties the scene and resets the clock, input and GUI record.</summary>
		public static void Clear()
		{
			s_Objects.Clear();
			Time.frameCount = 0;
			Input.Clear();
			GUI.drawn.Clear();
		}

		internal static List<T> All<T>() { return s_Objects.SelectMany( g => g.m_Components.OfType<T>() ).ToList(); }

		public static void RunFrame()
		{
			Time.frameCount++;
			List<MonoBehaviour> behaviours = All<MonoBehaviour>();
			foreach( MonoBehaviour behaviour in behaviours.Where( b => !b.m_bStarted ) )
			{
				behaviour.m_bStarted = true;
				Call( behaviour, "Start" );
			}
			Call( behaviours, "FixedUpdate" );
			foreach( Rigidbody2D body in All<Rigidbody2D>() ) { body.Step( Time.deltaTime ); }
			Call( behaviours, "Update" );
			Call( behaviours, "LateUpdate" );
			GUI.drawn.Clear();
			foreach( MonoBehaviour behaviour in behaviours )
			{
				GUI.s_Owner = behaviour;
				Call( behaviour, "OnGUI" );
			}
			GUI.s_Owner = null;
		}

		private static void Call( List<MonoBehaviour> a_Behaviours, string a_szMethod )
		{
			foreach( MonoBehaviour behaviour in a_Behaviours ) { Call( behaviour, a_szMethod ); }
		}

		private static void Call( MonoBehaviour a_Behaviour, string a_szMethod )
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for( System.Type type = a_Behaviour.GetType(); type != typeof( MonoBehaviour ); type = type.BaseType )
			{
				MethodInfo method = type.GetMethod( a_szMethod, flags, System.Type.EmptyTypes );
				if( method != null )
				{
					try { method.Invoke( a_Behaviour, null ); }
					catch( TargetInvocationException e ) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw( e.InnerException ); }
					return;
				}
			}
		}
	}
}
