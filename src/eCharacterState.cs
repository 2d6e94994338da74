///////////////////////////////////////////////////////////////
// Program:  eCharacterState.cs                              //
// Summary:  States a character moves through and the ways   //
//           it can be driven, read by CharacterBase.        //
///////////////////////////////////////////////////////////////

namespace ERCharacter
{
	/// <summary>
	/// Who drives the character: the gamepad of its input ID, or the AI.
	/// </summary>
	public enum ePlayerInputStyle
	{
		ePSStandard,
		ePSAI
	}

	/// <summary>
	/// One value for each handler in CharacterBase.StateManager.
	/// </summary>
	public enum eCharacterState
	{
		ePSIdle,
		ePSWalk,
		ePSGuard,
		ePSDuck,
		ePSJumpPrep,
		ePSJump,
		ePSInjured,
		ePSStandAttack,
		ePSDuckAttack,
		ePSUpAttack,
		ePSJumpAttack,
		ePSStandSpecial,
		ePSDuckSpecial,
		ePSUpSpecial,
		ePSJumpSpecial,
		ePSFaint,
		ePSLanding,
		ePSMidAirJumping
	}
}
