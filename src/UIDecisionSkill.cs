using UnityEngine;

/// <summary>
/// The skill decision panel of the other title's combat HUD: it holds the player whose turn it is
/// and the CharacterAction waiting for the choice.
/// </summary>
public class UIDecisionSkill : MonoBehaviour
{
	public CharacterAction mCharacterAction;
	public ManagerSama mMainManager;
	public bool mPlayerNew;
	public Combatant mPlayer;

	public void SetPlayer(Combatant pPlayer)
	{
		mPlayer = pPlayer;
	}
}
