// Stand-in for the Unity engine (Unity is served by no package registry and is not rebuilt).
// Box colliders, rigid bodies integrated each physics step, and the Physics2D queries, all
// answered from the BoxCollider2D colliders in the scene and filtered by layer mask.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = new Vector2( 1f, 1f );

		/// <summary>World corners: the offset and size follow the transform's scale.</summary>
		internal void GetBounds( out Vector2 a_Min, out Vector2 a_Max )
		{
			Vector3 v3Scale = transform.lossyScale;
			Vector3 v3Centre = transform.position + Vector3.Scale( v3Scale, center );
			float fHalfWidth = Mathf.Abs( v3Scale.x * size.x ) / 2f;
			float fHalfHeight = Mathf.Abs( v3Scale.y * size.y ) / 2f;
			a_Min = new Vector2( v3Centre.x - fHalfWidth, v3Centre.y - fHalfHeight );
			a_Max = new Vector2( v3Centre.x + fHalfWidth, v3Centre.y + fHalfHeight );
		}
	}

	/// <summary>
	/// Forces added since the last step change the velocity over that step (force / mass × dt), with
	/// gravity and linear drag. A body that is not kinematic then moves and is pushed out of every
	/// collider whose game object has no Rigidbody2D, along the shallower axis, losing its speed
	/// into that collider: that is what keeps it on the ground.
	/// </summary>
	public class Rigidbody2D : Component
	{
		private Vector2 m_Force;
		private float m_fTorque;

		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public float drag;
		public bool isKinematic;
		public float angularVelocity;
		public float rotation;

		public void AddForce( Vector2 a_Force ) { m_Force = m_Force + a_Force; }
		public void AddTorque( float a_fTorque ) { m_fTorque += a_fTorque; }

		internal void Step( float a_fDeltaTime )
		{
			Vector2 force = m_Force;
			float fTorque = m_fTorque;
			m_Force = Vector2.zero;
			m_fTorque = 0f;
			if( isKinematic ) { return; }

			velocity = ( velocity + ( Physics2D.gravity * gravityScale + force * ( 1f / mass ) ) * a_fDeltaTime ) * ( 1f / ( 1f + drag * a_fDeltaTime ) );
			angularVelocity += fTorque / mass * a_fDeltaTime;
			rotation += angularVelocity * a_fDeltaTime;
			transform.position = transform.position + (Vector3) ( velocity * a_fDeltaTime );

			BoxCollider2D own = GetComponent<BoxCollider2D>();
			if( own == null ) { return; }
			foreach( BoxCollider2D solid in EngineLoop.All<BoxCollider2D>().Where( c => c.GetComponent<Rigidbody2D>() == null ) )
			{
				own.GetBounds( out Vector2 ownMin, out Vector2 ownMax );
				solid.GetBounds( out Vector2 min, out Vector2 max );
				float fPushX = System.Math.Min( max.x - ownMin.x, ownMax.x - min.x );
				float fPushY = System.Math.Min( max.y - ownMin.y, ownMax.y - min.y );
				if( fPushX <= 0f || fPushY <= 0f ) { continue; }
				if( fPushY <= fPushX )
				{
					float fSign = ownMin.y + ownMax.y > min.y + max.y ? 1f : -1f;
					transform.position = transform.position + new Vector3( 0f, fSign * fPushY, 0f );
					if( velocity.y * fSign < 0f ) { velocity.y = 0f; }
				}
				else
				{
					float fSign = ownMin.x + ownMax.x > min.x + max.x ? 1f : -1f;
					transform.position = transform.position + new Vector3( fSign * fPushX, 0f, 0f );
					if( velocity.x * fSign < 0f ) { velocity.x = 0f; }
				}
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;

		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public static implicit operator bool( RaycastHit2D a_Hit ) { return a_Hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2( 0f, -9.81f );

		private static IEnumerable<BoxCollider2D> InMask( int a_iLayerMask )
		{
			return EngineLoop.All<BoxCollider2D>().Where( c => ( a_iLayerMask & ( 1 << c.gameObject.layer ) ) != 0 );
		}

		/// <summary>First collider whose box lies within the radius of the point, or null.</summary>
		public static Collider2D OverlapCircle( Vector2 a_Point, float a_fRadius, int a_iLayerMask )
		{
			foreach( BoxCollider2D box in InMask( a_iLayerMask ) )
			{
				box.GetBounds( out Vector2 min, out Vector2 max );
				float fDX = a_Point.x - System.Math.Clamp( a_Point.x, min.x, max.x );
				float fDY = a_Point.y - System.Math.Clamp( a_Point.y, min.y, max.y );
				if( fDX * fDX + fDY * fDY <= a_fRadius * a_fRadius ) { return box; }
			}
			return null;
		}

		public static Collider2D OverlapPoint( Vector2 a_Point, int a_iLayerMask )
		{
			return OverlapCircle( a_Point, 0f, a_iLayerMask );
		}

		/// <summary>Every collider whose box meets the rectangle with corners a and b.</summary>
		public static Collider2D[] OverlapAreaAll( Vector2 a_A, Vector2 a_B, int a_iLayerMask )
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach( BoxCollider2D box in InMask( a_iLayerMask ) )
			{
				box.GetBounds( out Vector2 min, out Vector2 max );
				if( min.x <= System.Math.Max( a_A.x, a_B.x ) && max.x >= System.Math.Min( a_A.x, a_B.x )
					&& min.y <= System.Math.Max( a_A.y, a_B.y ) && max.y >= System.Math.Min( a_A.y, a_B.y ) )
				{
					found.Add( box );
				}
			}
			return found.ToArray();
		}

		/// <summary>Nearest box the ray meets within the distance; a start inside a box hits at 0.</summary>
		public static RaycastHit2D Raycast( Vector2 a_Origin, Vector2 a_Direction, float a_fDistance, int a_iLayerMask )
		{
			RaycastHit2D hit = new RaycastHit2D();
			foreach( BoxCollider2D box in InMask( a_iLayerMask ) )
			{
				box.GetBounds( out Vector2 min, out Vector2 max );
				float fNear = 0f;
				float fFar = a_fDistance;
				if( Slab( a_Origin.x, a_Direction.x, min.x, max.x, ref fNear, ref fFar )
					&& Slab( a_Origin.y, a_Direction.y, min.y, max.y, ref fNear, ref fFar )
					&& ( hit.collider == null || fNear < hit.distance ) )
				{
					hit.collider = box;
					hit.distance = fNear;
				}
			}
			return hit;
		}

		private static bool Slab( float a_fOrigin, float a_fDirection, float a_fMin, float a_fMax, ref float a_fNear, ref float a_fFar )
		{
			if( a_fDirection == 0f ) { return a_fOrigin >= a_fMin && a_fOrigin <= a_fMax; }
			float fT1 = ( a_fMin - a_fOrigin ) / a_fDirection;
			float fT2 = ( a_fMax - a_fOrigin ) / a_fDirection;
			a_fNear = System.Math.Max( a_fNear, System.Math.Min( fT1, fT2 ) );
			a_fFar = System.Math.Min( a_fFar, System.Math.Max( fT1, fT2 ) );
			return a_fNear <= a_fFar;
		}
	}
}
