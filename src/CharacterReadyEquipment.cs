/*
 * Shows the current equipment for one game on the ready screen. Play stores the game and fills the
 * score bonus label, grade sprite and texture, then shows the training countdown if there is one.
 * Update then re-reads that game's equipment every frame while the training object is active. It
 * refreshes the countdown, or hides it once no equipment remains.
 */
using UnityEngine;

public class CharacterReadyEquipment : MonoBehaviour
{
	public UILabel labelScoreBonus;
	public UILabel labelTrainingTime;
	public UITexture texEquipment;
	public UISprite spriteGrade;
	public GameObject trainingObject;

	/// <summary>
	/// Set by Play and read by Update, so Update reports on the game last passed to Play.
	/// </summary>
	private CommonDefine.Game m_game;

	private void Update()
	{
		if (trainingObject.activeSelf )
		{
			Equipment e = EquipmentManager.Instance.GetCurrentEquipment(m_game);

			if (e != null)
			{
				SetTrainingInfo(e.EquipmentID);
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


		// initialize
		labelScoreBonus.text = Localization.instance.Get("Percent",0);


		Equipment equipment = EquipmentManager.Instance.GetCurrentEquipment(game);

		if (equipment != null)
		{
			float scoreBonus = EquipmentInfoManager.Instance.GetScoreBonusView(equipment.EquipmentInfoData.EquipType,equipment.Level);
			labelScoreBonus.text = Localization.instance.Get("Percent",scoreBonus);

			spriteGrade.spriteName = CommonSpriteName.GetEquipGrade(equipment.EquipmentInfoData.EquipType);
			spriteGrade.MakePixelPerfect();
			spriteGrade.enabled = true;

			ChangeTexture(EquipmentResources.Instance.GetImageTexture(equipment.EquipmentInfoData.AssetID));

			SetTrainingInfo(equipment.EquipmentID);
		}
		else
		{
			spriteGrade.enabled = false;
			texEquipment.enabled = false;
		}

	}

	private void ChangeTexture(Texture2D tex)
	{
		texEquipment.enabled = (tex != null);

		if (tex != null)
		{
			texEquipment.mainTexture = tex;
			texEquipment.MakePixelPerfect();
		}
	}

	private void SetTrainingInfo(int equipmentId)
	{
		TrainingInfo info = EquipmentManager.Instance.TrainingSystem.GetTrainingInfo(equipmentId);
		trainingObject.SetActive(null != info);

		if (info != null)
		{
			int remainTime = Mathf.Max(0,info.RemainTime);
			// Hours wrap at 24, so 90061 seconds (one day, 1 h, 1 min, 1 s) shows as 01:01:01.
			int remainHour = (remainTime/3600)%24;
			int remainMinute = (remainTime/60)%60;
			int remainSec = (remainTime)%60;
			labelTrainingTime.text = string.Format("{0:00}:{1:00}:{2:00}",remainHour,remainMinute,remainSec);
		}
	}
}
