///////////////////////////////////////////////////////////////
// Program:  eAISubMode.cs                                   //
// Summary:  Modes of the simple character AI.               //
///////////////////////////////////////////////////////////////

namespace AI
{
	/// <summary>
	/// Idle waits for the 7 key, chase walks or jumps toward the target, close range makes one
	/// attack.
	/// </summary>
	public enum eAISubMode
	{
		eAISM_M_Idle,
		eAISM_A_ChaseTarget,
		eAISM_A_CloseRange
	}
}
