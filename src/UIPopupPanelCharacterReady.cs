/*
 * Runs the character-ready popup. Entering it fills the game header and the rank or challenge
 * block, refreshes the character and equipment views, and shows the training-complete popup if any
 * training finished. On the first update after the in animation, if the game has no equipment, it
 * offers an OK/Cancel box leading to equipment selection and plays a voice clip, which leaving or
 * losing focus stops. Both select buttons open the contents-select popup with the matching type
 * reserved.
 */
using UnityEngine;

public class UIPopupPanelCharacterReady : UIPopupPanel {

	public UIPopupPanelContentsSelect uiPopupPanelContentsSelect;
	public UIPopupPanelTrainingComplete uiPopupPanelTrainingComplete;

	public CharacterReadyRankInfo readyCharacterRankInfo;
	public CharacterReadyChallenge readyCharacterChallenge;
	public CharacterReadyCharacter readyCharacter;
	public CharacterReadyEquipment readyEquipment;

	// sports 상단 명칭 표기 띄우기
	public UILabel labelSportName;
	public UISprite spriteSportIcon;

	///////////////////////////////////////////
	/// 버튼
	///////////////////////////////////////////
	public GameObject btnCharacterSelect;
	public GameObject btnEquipSelect;
	///////////////////////////////////////////

	public AudioClip audioVoiceEmptyEquipment;
	
	/// <summary>
	/// Cleared on each OnIn and set by the first OnUpdate after the animation, so the
	/// empty-equipment prompt fires at most once per entry.
	/// </summary>
	private bool m_isFirstCheck;
	private UIPopupPanel m_currentPopup;

	private void Awake()
	{
		UIEventListener.Get(btnCharacterSelect).onClick += OnClickFunction;
		UIEventListener.Get(btnEquipSelect).onClick += OnClickFunction;
	}
	
	protected override void OnIn(bool isFirstCall)
	{
		UpdateGameInfo();
		UpdateInfos();
		TrainingComplete ();
		m_isFirstCheck = false;
	}

	protected override void OnOut ()
	{
		if( AudioManager.IsInstance( ) )
			AudioManager.Instance.StopAudioClip( audioVoiceEmptyEquipment );
	}

	protected override void OnFocus()
	{
		UpdateInfos();
	}

	protected override void OnLostFocus ()
	{
		if( AudioManager.IsInstance( ) )
			AudioManager.Instance.StopAudioClip( audioVoiceEmptyEquipment );
	}

	protected override void OnUpdate ()
	{
		// Skipping frames while the panel animates keeps the prompt from opening mid-animation;
		// the first check stays pending until then.
		if (IsInOrOutAnimationPlaying) return;

		if (!m_isFirstCheck)
		{
			if (IsEmptyEquipment())
			{
				// Cancel passes null, so only OK leads on to SelectEquipment.
				MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None,
				                                             Localization.instance.Get("MessageBox_CheckEquipment"),
				                                             SelectEquipment,
				                                             null);

				// 보이스 출력 ( MessageBox 띄울 때 출력 )
				AudioManager.Instance.PlayAudioClip(audioVoiceEmptyEquipment);
			}

			m_isFirstCheck = true;
		}
	}

	public void SelectCharacter()
	{
		// The content type is reserved before the popup is played, so it is already set when the
		// popup opens.
		uiPopupPanelContentsSelect.Reserve(UIPopupPanelContentsSelect.ContentsType.Character);
		PlayPopup(uiPopupPanelContentsSelect);
	}

	public void SelectEquipment()
	{
		uiPopupPanelContentsSelect.Reserve(UIPopupPanelContentsSelect.ContentsType.Equipment);
		PlayPopup(uiPopupPanelContentsSelect);
	}

	private void UpdateGameInfo()
	{
		CommonDefine.Game game = GameData.Instance.CurrentGame;



		// Exactly one of the rank block and the challenge block is active, chosen by whether the
		// mode is Challenge.
		readyCharacterRankInfo.SetActive(GameData.GameMode.Challenge != GameData.Instance.CurrentGameMode);
		readyCharacterChallenge.SetActive(GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode);


		if (readyCharacterRankInfo._activeSelf)
		{
			readyCharacterRankInfo.Play(game,RankManager.Instance.GetMySportRank(game),(int)AccountManager.Instance.GetSportWeeklyBestScore(game),
			                            RankManager.Instance.GetMyTotalRank(), (int)AccountManager.Instance.LoginInfo.WeeklyBestScore);
		}
		else if (readyCharacterChallenge._activeSelf)
		{
			// In challenge mode the block shows the selected opponent's name, a win/draw/loss
			// record string and their profile texture.
			GameFriendInfo friend = FriendManager.Instance.GetGameFriend(ChallengeManager.Instance.SelectChallengeUID);
			string record = Localization.instance.Get("CharacterReady_Record",friend.ChallengeWin,friend.ChallengeDraw,friend.ChallengeLose);
			readyCharacterChallenge.Play(friend.Name,record,FacebookManager.Instance.GetProfileTexture(friend.UID));
		}


		spriteSportIcon.spriteName = CommonSpriteName.GetSportSmallIcon(game);
		spriteSportIcon.MakePixelPerfect();

		labelSportName.text = Localization.instance.Get(game.ToString());
	}

	private void UpdateInfos()
	{
		CommonDefine.Game game = GameData.Instance.CurrentGame;

		readyCharacter.Play(game);
		readyEquipment.Play(game);
	}

	private void PlayPopup(UIPopupPanel popupPanel)
	{
		UIPopupPanelManager.PlayPopup(popupPanel);
		m_currentPopup = popupPanel;
	}
	
	private bool IsEmptyEquipment()
	{
		return (EquipmentManager.Instance.GetCurrentEquipment(GameData.Instance.CurrentGame) == null);
	}

	private void TrainingComplete()
	{
		bool isCharacterTraining = GameCharacterManager.Instance.TrainingSystem.IsTrainingCompleteGame(GameData.Instance.CurrentGame);
		bool isEquipmentTraining = EquipmentManager.Instance.TrainingSystem.IsTrainingCompleteGame(GameData.Instance.CurrentGame);

		// Either character or equipment training finishing for the current game is enough; nothing
		// opens when no panel is assigned.
		if (isCharacterTraining || isEquipmentTraining )
		{
			if (null != uiPopupPanelTrainingComplete)
			{
				UIPopupPanelManager.PlayPopup(uiPopupPanelTrainingComplete);
			}
		}
	}

	private void OnClickFunction(GameObject btn)
	{
		if (btn == btnCharacterSelect)
		{
			SelectCharacter();
		}
		else if (btn == btnEquipSelect)
		{
			SelectEquipment();
		}
	}
}
