/*
 * Shows the current character for a game with its score bonus, grade sprite, full-size texture and
 * a training countdown. Play stores the game and fills the view. Update then refreshes the
 * countdown every frame while the training object is active, and hides it once there is no current
 * character.
 */
using UnityEngine;

public class CharacterReadyCharacter : MonoBehaviourObject
{
	public UILabel labelScoreBonus;
	public UILabel labelTrainingTime;
	public UITexture texCharacter;
	public UISprite spriteGrade;
	public GameObject trainingObject;

	private CommonDefine.Game m_game;

	private void Update()
	{
		if(trainingObject.activeSelf)
		{
			GameCharacter character = GameCharacterManager.Instance.GetCurrentCharacter(m_game);
			if(character != null)
			{
				SetTrainingInfo(character.CharacterID);
			}
			else
			{
				trainingObject.SetActive(false);
			}
		}
	}
	
	public void Play(CommonDefine.Game game)
	{
		m_game = game;
		
		// Set to 0 percent first, so a game with no current character shows no leftover bonus.
		labelScoreBonus.text = Localization.instance.Get("Percent", 0);

		GameCharacter character = GameCharacterManager.Instance.GetCurrentCharacter(game);
		if(character != null)
		{
			float scoreBonus = GameCharacterInfoManager.Instance.GetScoreBonusView(character.CharacterInfo.Grade, character.Level);
			labelScoreBonus.text = Localization.instance.Get("Percent", scoreBonus);
			
			spriteGrade.spriteName = CommonSpriteName.GetCharacterGrade(character.CharacterInfo.Grade);
			spriteGrade.MakePixelPerfect();
			spriteGrade.enabled = true;

			ChangeTexture(GameCharacterResources.Instance.GetFullSizeTexture(character.CharacterInfo.AssetID));
			
			SetTrainingInfo(character.CharacterID);
		}
		else
		{
			// With no character, the grade and texture are hidden but trainingObject keeps its
			// state; if it is active, the next Update turns it off.
			spriteGrade.enabled = false;
			texCharacter.enabled = false;
		}
	}

    private void ChangeTexture(Texture2D tex)
	{
		// A null texture hides the UITexture and leaves its old mainTexture in place.
		texCharacter.enabled = tex != null;
		if(tex != null)
		{
			texCharacter.mainTexture = tex;
			texCharacter.MakePixelPerfect();
		}
	}

	private void SetTrainingInfo(int characterId)
	{
        TrainingInfo info = GameCharacterManager.Instance.TrainingSystem.GetTrainingInfo(characterId);

        // Without a training record the countdown is hidden, which also stops Update from
        // refreshing it.
        trainingObject.SetActive(null != info);

        if (null != info)
        {
            // A negative remaining time shows as 00:00:00. Hours are not wrapped at 24, so 90061
            // seconds shows as 25:01:01.
            int totalTime = Mathf.Max(0, info.RemainTime);
            int iHour = totalTime / 3600;
            int iMin = totalTime / 60 % 60;
            int iSec = totalTime % 60;

            labelTrainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", iHour, iMin, iSec);
        }
	}
}
