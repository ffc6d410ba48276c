using UnityEngine;

/// <summary>
/// Result part: the game money earned, with the character and equipment that played, and the
/// coin-bonus mark when a coin super item was in use.
/// </summary>
public class TournamentResultRewardGameMoney : MonoBehaviour
{
	public UILabel labelGameMoney;
	public UITexture texCharacter;
	public UITexture texEquipment;
	public GameObject itemBonusMark;

	public void Play(int gameMoney, int characterId, int equipId, bool useCoin)
	{
		labelGameMoney.text = Localization.instance.Get("Number", gameMoney);
		TournamentResultRewardExp.SetImages(texCharacter, texEquipment, characterId, equipId);
		itemBonusMark.SetActive(useCoin);
	}
}
