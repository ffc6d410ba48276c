/*
 * Shows the supporter selected for the current game: its full-size texture and grade sprite when
 * character info exists, a special marker, and either the have-supporter or the no-supporter
 * object. Play runs UpdateSupporterInfo once; nothing here refreshes it afterwards.
 */
using UnityEngine;

public class CharacterReadySupporter : MonoBehaviour
{
	public GameObject characterObject;
	public UITexture texCharacter;
	public UISprite	spriteGrade;
	public GameObject specialObject;
	public GameObject haveSupporter;
	public GameObject noHaveSupporter;
	public CharacterReadySupporterTimeLeft timeLeftObject;

	public void Play()
	{
		UpdateSupporterInfo();
	}

	private void UpdateSupporterInfo()
	{
		SupporterInfo supporter = SupporterManager.Instance.GetCurrentSupporter(GameData.Instance.CurrentGame);

		bool isDisableTimeLeft = false;
		float endTime = 0.0f;

		if (supporter == null)
		{
			UpdateCharacter(-1);
			UpdateSpecial(false);

			isDisableTimeLeft = false;
		}
		else
		{
			UpdateCharacter(supporter.CharacterID);
			UpdateSpecial(supporter.IsSpecial);

			// A supporter whose CharacterID is -1 is handled like no supporter: the time-left
			// object is played with endTime and the no-supporter object is shown.
			isDisableTimeLeft = (supporter.CharacterID != -1);
		}




		if (isDisableTimeLeft)
		{
			timeLeftObject.SetActive(false);
		}
		else
		{
			timeLeftObject.Play(endTime);
		}

		if (endTime > 0)
		{
			// 타임 리프트가 활성화
			haveSupporter.SetActive(false);
			noHaveSupporter.SetActive(false);
		}
		else if (isDisableTimeLeft)
		{
			// 서포터 사용 가능
			haveSupporter.SetActive(true);
			noHaveSupporter.SetActive(false);
		}
		else
		{
			// 서포터 일반 일때
			haveSupporter.SetActive(false);
			noHaveSupporter.SetActive(true);
		}
	}

	private void UpdateCharacter(int charID)
	{
		// When no character info is returned for the ID, the whole character object is hidden.
		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);

		if (charInfo != null)
		{
			characterObject.SetActive(true);
			ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(charInfo.AssetID));

			spriteGrade.spriteName = CommonSpriteName.GetCharacterGrade(charInfo.Grade);
		}
		else
		{
			characterObject.SetActive(false);
		}
	}

	private void UpdateSpecial(bool isSpecial)
	{
		specialObject.SetActive(isSpecial);
	}

	private void ChangeTexture(Texture2D tex)
	{
		// A null texture keeps whatever texture was shown before.
		if (tex != null)
		{
			texCharacter.mainTexture = tex;
			texCharacter.MakePixelPerfect();
		}
	}
}
