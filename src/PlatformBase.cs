///////////////////////////////////////////////////////////////
// Program:  PlatformBase.cs                                 //
// Summary:  A platform that moves back and forth; the       //
//           characters on it follow it in their LateUpdate. //
///////////////////////////////////////////////////////////////

using UnityEngine;

namespace Platforms
{
	/// <summary>
	/// Travels from its start position by m_v3Travel and back, taking m_fTravelFrames frames each
	/// way.
	/// </summary>
	public class PlatformBase : Landscape
	{
		public Vector3 m_v3Travel = Vector3.zero;
		public float m_fTravelFrames = 120f;

		private Vector3 m_v3StartPos;

		private void Start()
		{
			m_v3StartPos = transform.position;
		}

		private void Update()
		{
			transform.position = m_v3StartPos + m_v3Travel * Mathf.PingPong( Time.frameCount / m_fTravelFrames, 1f );
		}
	}
}
