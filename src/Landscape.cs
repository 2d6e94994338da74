///////////////////////////////////////////////////////////////
// Program:  Landscape.cs                                    //
// Summary:  Ground that characters stand on, with the step  //
//           sound it makes.                                 //
///////////////////////////////////////////////////////////////

using UnityEngine;

namespace Platforms
{
	public class Landscape : MonoBehaviour
	{
		public AudioClip m_SFXStep;

		/// <summary>
		/// Plays this surface's step clip on its own AudioSource.
		/// </summary>
		public void PlayStepSFX()
		{
			AudioSource asStep = GetComponent<AudioSource>();
			asStep.clip = m_SFXStep;
			asStep.Play();
		}
	}
}
