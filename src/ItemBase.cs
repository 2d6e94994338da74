///////////////////////////////////////////////////////////////
// Program:  ItemBase.cs                                     //
// Summary:  An item a character can pick up, use in hand,   //
//           hurl or drop.                                   //
///////////////////////////////////////////////////////////////

using UnityEngine;

using ERCharacter;

namespace Items
{
	/// <summary>
	/// While held, the item rides on the holder's hold position with its Rigidbody2D kinematic;
	/// letting go of it hands it back to physics, so it flies or falls.
	/// </summary>
	public class ItemBase : MonoBehaviour
	{
		/// <summary>
		/// Energy given to the holder each time the item is used in hand. At 0 the item cannot be
		/// used while held, so an attack hurls it instead.
		/// </summary>
		public float m_fHeldUseEnergy = 0f;

		protected Transform m_THoldPosition;

		/// <summary>
		/// True while nobody holds the item.
		/// </summary>
		public bool IsReadyToPickUp()
		{
			return m_THoldPosition == null;
		}

		/// <summary>
		/// Attaches the item to the hold position and returns true, or returns false when it is
		/// already held.
		/// </summary>
		public bool PickUpItem( Transform a_THoldPosition, int a_iOwnerID )
		{
			if( IsReadyToPickUp() == false ) { return false; }

			m_THoldPosition = a_THoldPosition;
			transform.parent = a_THoldPosition;
			transform.localPosition = Vector3.zero;
			rigidbody2D.isKinematic = true;
			rigidbody2D.velocity = Vector2.zero;
			return true;
		}

		public bool IsUsableWhileHeld()
		{
			return m_fHeldUseEnergy > 0f;
		}

		/// <summary>
		/// Gives m_fHeldUseEnergy to the character whose hold position carries the item.
		/// </summary>
		public void UseWhileHeld()
		{
			m_THoldPosition.parent.GetComponent<CharacterBase>().giveElemenalEnergy( m_fHeldUseEnergy );
		}

		/// <summary>
		/// Lets go of the item for a throw; the thrower then sets its flight.
		/// </summary>
		public void BeginToBeHurled()
		{
			DropItem();
		}

		public void DropItem()
		{
			transform.parent = null;
			m_THoldPosition = null;
			rigidbody2D.isKinematic = false;
		}
	}
}
