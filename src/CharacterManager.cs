///////////////////////////////////////////////////////////////
// Program:  CharacterManager.cs                             //
// Summary:  Knows the characters of a match and finds the   //
//           closest one for the AI.                         //
///////////////////////////////////////////////////////////////

using UnityEngine;

using ERCharacter;

namespace ERCharManager
{
	/// <summary>
	/// Holds the match's characters in input-ID order, so index 0 is input ID 1, and hands itself
	/// to each of them when it starts.
	/// </summary>
	public class CharacterManager : MonoBehaviour
	{
		public CharacterBase[] m_Characters;

		private void Start()
		{
			for( int i = 0; i < m_Characters.Length; i++ )
			{
				m_Characters[i].ReceiveCharManager( this );
			}
		}

		/// <summary>
		/// Returns the game object of the nearest character other than the one at a_iCallerIndex
		/// that has not fainted, or null when there is none.
		/// </summary>
		public GameObject CalculateClosestCharacter( int a_iCallerIndex )
		{
			GameObject gOClosest = null;
			float fClosestDistance = float.MaxValue;
			Vector3 v3CallerPos = m_Characters[a_iCallerIndex].transform.position;

			for( int i = 0; i < m_Characters.Length; i++ )
			{
				if( i == a_iCallerIndex || m_Characters[i].m_PlayState == eCharacterState.ePSFaint ) { continue; }

				float fDistance = Vector2.Distance( v3CallerPos, m_Characters[i].transform.position );
				if( fDistance < fClosestDistance )
				{
					fClosestDistance = fDistance;
					gOClosest = m_Characters[i].gameObject;
				}
			}
			return gOClosest;
		}
	}
}
