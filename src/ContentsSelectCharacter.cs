/*
 * Builds a scrollable grid of character slots for one game and keeps it in step with server
 * replies for buying, choosing, selling and levelling characters. MakeCharacterInfos clears the
 * grid and clones inactive templates under uiGrid: first one gacha slot, then trial slots, then
 * store or owned slots. The grid is sorted by object name, so the "00_", "01_" and "02_" prefixes
 * and the four-digit rank from StoreIndexSort set the order. Server callbacks update account
 * balances and the character manager, rename or destroy slots, then call Refresh and RePosition.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ContentsSelectCharacter : MonoBehaviourObject 
{

	public UIPopupPanelContentsUpgrade uiPopupPanelUpgrade;
	public UIPopupPanelContentsUpgradeResult uiPopupPanelUpgradeResult;
	public UIPopupPanelFreePlay uiPopupPanelFreePlay;
	public UIPopupPanelEventHalloween uiPopupPanelEventHalloween;

	public UIDraggablePanel panelContentsList;
	public UIPanel panelCharacterList;

	public GameObject selCharOrginalObject;
	public GameObject selGachaOrginalObject;
	public UIGrid uiGrid;
	public AudioClip paidAudioClip;

	/// <summary>
	/// Time of the last accepted choose request, used by ChooseChar to ignore repeat requests
	/// within half a second.
	/// </summary>
	private float m_chooseDelayTime;

	/// <summary>
	/// Holds only the character slots; the gacha slot is never added, so Refresh and the search
	/// loops see character slots alone.
	/// </summary>
	private List<GameObject> m_gameInfolist = new List<GameObject>();
	private CommonDefine.Game m_game = CommonDefine.Game.None;
	/// <summary>
	/// -1 means no character is chosen, and ChooseCharCallback then does nothing.
	/// </summary>
	private int m_chooseCharId = -1;

	/// <summary>
	/// The templates are hidden; AllDestoryGameInfo collects only active children, so an inactive
	/// template under the grid would survive a rebuild.
	/// </summary>
	private void Awake() {
		selCharOrginalObject.SetActive(false);
		selGachaOrginalObject.SetActive(false);
	}

	public void MakeCharacterInfos(CommonDefine.Game game) {
		m_game = game;
		AllDestoryGameInfo();

		// 가장 첫번째 슬롯
		MakeGachaInfo();

		// 선택되어진 캐릭터 체크
		m_chooseCharId = GameCharacterManager.Instance.GetCurrentCharacterID(game);

		// 체험용 캐릭터 생성
		int[] experinceCharIds = ExperienceInfo.Instance.GetPlayExperienceCharId(game);
		// Trial slots all get the name "01_CharacaterSlot", so after sorting they sit right after
		// the gacha slot.
		foreach( int characterId in experinceCharIds ) 
		{
			GameCharacterInfo gameCharInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
			if( gameCharInfo != null ) {
				MakeCharacterInfo(gameCharInfo.GameType,characterId, 0, true);
			}
		}

		// 캐릭터 생성
		int[] characterIds = GameCharacterInfoManager.Instance.GetGameTotalCharacterId(game);
		int storeIndex = 0;
		foreach( int characterId in characterIds ) 
		{
			GameCharacterInfo gameCharInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
			// Ids with no character info get no slot.
			if( gameCharInfo == null ) continue;

			GameCharacterStoreInfo storeInfo = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(characterId);
			// 파는 캐릭터 일 경우
			if (storeInfo != null) {
				// 할로윈 대비
				if(!AccountManager.Instance.GetIsHalloween()
				   && (storeInfo.CostType == CommonDefine.CostType.Pumpkin)
				   && GameCharacterManager.Instance.GetCharacter(game,characterId) == null)
				{
					// Outside Halloween, pumpkin-priced characters are hidden unless already
					// owned.
					continue;
				}

				// The rank depends on grade and ownership and becomes part of the slot name that
				// the grid sorts on.
				storeIndex = StoreIndexSort( (GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame,characterId) != null), gameCharInfo.Grade);
				MakeCharacterInfo(gameCharInfo.GameType,characterId, storeIndex, false);
			}
			else 
			{
				// 팔지 않는 캐릭터 일 경우
				GameCharacter mychar = GameCharacterManager.Instance.GetCharacter(game, characterId);
				// Characters not for sale are listed only when the player owns one.
				if (mychar != null) {
					storeIndex = StoreIndexSort( (GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame,characterId) != null), gameCharInfo.Grade);
					MakeCharacterInfo(gameCharInfo.GameType,characterId, storeIndex, false);
				}
			}
		}

		// Sorts the new slots and scrolls back to the start; the panel is not forced to redraw
		// here.
		RePosition(false, true);
	}

	/// <summary>
	/// Turns grade and ownership into a sort rank: grade 5 gives 0, grades 0 to 4 give 100 to 500,
	/// any other grade gives 0, and not owned adds 10. For example, grade 2 not owned gives 310 and
	/// grade 2 owned gives 300, so within a grade owned slots sort ahead.
	/// </summary>
	private int StoreIndexSort(bool _have, int _grade)
	{
		int retint = 0;
		switch(_grade)
		{
		case 5:
			retint = retint +0;
			break;
		case 0:
			retint = retint+100;
			break;
		case 1:
			retint = retint+200;
			break;
		case 2:
			retint = retint+300;
			break;
		case 3:
			retint = retint+400;
			break;
		case 4:
			retint = retint+500;
			break;
		}

		if(!_have)
		{
			retint = retint + 10;
		}
		return retint;
	}
	/// <summary>
	/// Only active slots are refreshed, and each is searched for both slot component types,
	/// including its children.
	/// </summary>
	public void Refresh()
	{
		foreach(GameObject go in m_gameInfolist) {
			if(go.activeSelf) {
				ContentsSelectCharacterSlot cseh = go.GetComponentInChildren<ContentsSelectCharacterSlot>();
				if(null != cseh)
				{
					cseh.Refresh();
				}

				ContentsSelectGachaSlot csgh = go.GetComponentInChildren<ContentsSelectGachaSlot>();
				if(null != csgh)
				{
					csgh.Refresh();
				}
			}
		}
	}
    
    /// <summary>
    /// Setting transform.parent keeps the world position, so the template's local position, scale
    /// and rotation are copied afterwards to restore the layout inside the grid.
    /// </summary>
    private void MakeCharacterInfo(CommonDefine.Game game, int characterId, int storeIndex, bool experince) {
        GameObject obj = (GameObject)Instantiate(selCharOrginalObject);
		obj.transform.parent = uiGrid.transform;
		obj.transform.localPosition = selCharOrginalObject.transform.localPosition;
		obj.transform.localScale = selCharOrginalObject.transform.localScale;
		obj.transform.localRotation = selCharOrginalObject.transform.localRotation;
        obj.SetActive(true);

        ContentsSelectCharacterSlot infoBtn = obj.GetComponent<ContentsSelectCharacterSlot>();
        infoBtn.Play(game, characterId, experince);
		if(experince)
		{
			// DeleteCharacter and CharacterStaticChange use this shared name to skip trial slots.
			obj.name = string.Format("01_CharacaterSlot");
		}
		else
		{
			// The 0000 format pads the rank to four digits so that text order matches number
			// order; for example, 10 becomes "0010" and sorts before 310 as "0310".
			obj.name = string.Format("02_CharacaterSlot{0:0000}",storeIndex);
		}
        m_gameInfolist.Add(obj);
    }

	/// <summary>
	/// Not added to m_gameInfolist; the "00_" name keeps it first in the sorted grid.
	/// </summary>
	private void MakeGachaInfo() {
		GameObject obj = (GameObject)Instantiate(selGachaOrginalObject);
		obj.transform.parent = uiGrid.transform;
		obj.transform.localPosition = selGachaOrginalObject.transform.localPosition;
		obj.transform.localScale = selGachaOrginalObject.transform.localScale;
		obj.transform.localRotation = selGachaOrginalObject.transform.localRotation;
		obj.SetActive(true);
		
		ContentsSelectGachaSlot infoBtn = obj.GetComponent<ContentsSelectGachaSlot>();
		infoBtn.Play(CommonDefine.GachaType.Char_Once);
		obj.transform.name = string.Format("00_GachaSlot");
	}

	/// <summary>
	/// Children are collected first so that destroying them does not shift child indices mid-loop;
	/// detaching removes each from the grid at once, since Destroy takes effect only at the end of
	/// the frame.
	/// </summary>
	private void AllDestoryGameInfo() {
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < uiGrid.transform.childCount; ++i) {
			Transform t = uiGrid.transform.GetChild(i);
			if (t.gameObject.activeSelf) {
				list.Add(t.gameObject);
			}
		}
		
		foreach (GameObject g in list) {
			g.transform.parent = null;
			Destroy(g);
		}
		
		m_gameInfolist.Clear();
	}

	/// <summary>
	/// For a character with no store info, its non-trial slot is destroyed; for a store character,
	/// the slot stays and is renamed with the unowned rank. The manager entry is then removed, and
	/// the grid is redrawn right away.
	/// </summary>
	private void DeleteCharacter(int characterId) {
		GameCharacterStoreInfo storeInfo = GameCharacterInfoManager.Instance.GetGameCharacterStoreInfo(characterId);
		if (storeInfo == null) {
			// 체험 캐릭터는 충전 불가.
			foreach(GameObject go in m_gameInfolist) {
				ContentsSelectCharacterSlot cseh = go.GetComponent<ContentsSelectCharacterSlot>();
				
				// 체험 캐릭터가 아닌 것을 검사하는 것은 체험 캐릭터와 슬롯 캐릭터가 getCharId로는 겹쳐짐.
				// 겹쳤을 경우 삭제가 올바르지 못함.
				if(cseh.CharacterID == characterId 
				   && string.Compare(go.name, "01_CharacaterSlot") != 0 ){
					go.transform.parent = null;
					Destroy(go);
					m_gameInfolist.Remove(go);
					// Leaving right after Remove means the changed list is never enumerated again.
					break;
				}
			}
		}
		else
		{
			// The sold character stays listed for sale, moved behind owned slots of its grade, for
			// example 0300 to 0310.
			CharacterStaticChange(storeInfo.CharId, false);
		}

		
		GameCharacterManager.Instance.DeleateCharacter(m_game, characterId);
		Refresh();
		RePosition(true, true);
	}

	/// <summary>
	/// Rebuilds the whole grid for the game last shown.
	/// </summary>
	private void ComposeComplete() {
		MakeCharacterInfos(m_game);
	}

	public void PlayPopupUpgrade(int characterId) {
		uiPopupPanelUpgrade.InitPopup(UIPopupPanelContentsUpgrade.eUpgradeType.Character, characterId);
		UIPopupPanelManager.PlayPopup(uiPopupPanelUpgrade);
	}

	public void PlayPopupFreePlay(CommonDefine.Game game, int characterId) {
		uiPopupPanelFreePlay.InitPopup(game, characterId);
		UIPopupPanelManager.PlayPopup(uiPopupPanelFreePlay);
	}

	/// <summary>
	/// The outcome arrives in BuyCharCallback.
	/// </summary>
	public void BuyChar(int storeIndex, CommonDefine.ConditionCheckType conditionType)
	{
		CSApi.Instance.BuyChar(storeIndex, conditionType, BuyCharCallback);
	}

	private void BuyCharCallback(bool isSuccess, int errorCode, string responseData) {
		// Lack of game money or cash opens the matching shop, and lack of pumpkins or candy opens
		// the Halloween popup; other failures do nothing.
		if (!isSuccess) {
			if (errorCode == (int)DaltaRio.eErrorCode.LackGameMoney) // 상점 게임캐쉬 부족
			{	
				CashShopManager.Instance.PlayShopGameMoney();
			}
			else if (errorCode == (int)DaltaRio.eErrorCode.LackCash) // 상점 캐쉬 부족
			{
				CashShopManager.Instance.PlayShopCash();
			}
			else if (errorCode == (int)DaltaRio.eErrorCode.LackPumpKin || errorCode == (int)DaltaRio.eErrorCode.LackCanDy)
			{
				uiPopupPanelEventHalloween.Init();
				UIPopupPanelManager.PlayPopup(uiPopupPanelEventHalloween);
			}
			return;
		}	
	
		// 구매 성공인 경우.
		var result = MiniJSON.Json.Deserialize(responseData) as Dictionary<string,object>;
		// Each field is read by key, so a missing key throws and the rest of the purchase handling
		// is skipped.
		int gameMoney = System.Convert.ToInt32(result["a74"]);
		int cash = System.Convert.ToInt32(result["a75"]);
		int giftPoint = System.Convert.ToInt32(result["a76"]);
		int charUID = System.Convert.ToInt32(result["a40"]);
		int characterID = System.Convert.ToInt32(result["b02"]);

		// Pumpkin totals are read only during Halloween.
		if(AccountManager.Instance.GetIsHalloween())
		{
			int PumpkinPoint = System.Convert.ToInt32(result["a69"]);
			int TotalPumpkinPoint = System.Convert.ToInt32(result["a70"]);
			AccountManager.Instance.SetHalloween(PumpkinPoint,TotalPumpkinPoint);
		}
		
		
		AccountManager.Instance.LoginInfo.ChangeGameMoney(gameMoney);
		AccountManager.Instance.LoginInfo.ChangeCash(cash);
		AccountManager.Instance.ChangeGiftPoint(giftPoint);
		
		GameCharacterInfo gameCharInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charUID);
		// The bought character is added and made current only if its info is known.
		if (gameCharInfo != null) {
			GameCharacterManager.Instance.AddCharacter(gameCharInfo.GameType, charUID, characterID);
			GameCharacterManager.Instance.ChangeCurrentCharacter(gameCharInfo.GameType, charUID);
		}

		// Renames the slot to the owned rank so it sorts ahead of unowned slots of its grade.
		CharacterStaticChange(charUID, true);

		Refresh();
		RePosition(true, true);

		MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.BuyCharacter,
		                                       Localization.instance.Get("MessageBox_BuyCharacter_Success"), null);

		AudioManager.Instance.PlayAudioClip(paidAudioClip);
	}

	/// <summary>
	/// A call within 0.5 seconds of the last accepted one is dropped; the id is stored before the
	/// request so the callback can apply it.
	/// </summary>
	public void ChooseChar(int characterID)
	{
		if (TimeHelper.realtimeSinceStartup - m_chooseDelayTime > 0.5f)
		{
			m_chooseCharId = characterID;
			CSApi.Instance.ChooseChar(characterID, ChooseCharCallback);	
			m_chooseDelayTime = Time.realtimeSinceStartup;
		}
		
	}

	/// <summary>
	/// On failure the stored id stays set but is not applied.
	/// </summary>
	private void ChooseCharCallback(bool isSuccess, int errorCode, string responseData) {
		if (!isSuccess) {
			return;
		}

		// The stored id is made current for the game in GameData rather than for m_game.
		if(m_chooseCharId != -1)
		{
			GameCharacterManager.Instance.ChangeCurrentCharacter(GameData.Instance.CurrentGame, m_chooseCharId);
			Refresh();
		}
	}

	public void SellChar(int charId) {
		CSApi.Instance.SellChar(charId, SellCharCallback);
	}

	/// <summary>
	/// The sold character's id comes from the reply, not from the SellChar argument.
	/// </summary>
	private void SellCharCallback(bool isSuccess, int errorCode, string responseData) {
		if (!isSuccess) {
			return;
		}

		var result = MiniJSON.Json.Deserialize(responseData) as Dictionary<string,object>;
		int charId = System.Convert.ToInt32(result["a40"]);
		int gameMoney = System.Convert.ToInt32(result["a74"]);

		AccountManager.Instance.LoginInfo.ChangeGameMoney(gameMoney);
		DeleteCharacter(charId);

		AudioManager.Instance.PlayAudioClip(paidAudioClip);
	}

	public void LevelUpChar(int charId, CommonDefine.TrainingAction trainingAction) {
		CSApi.Instance.LevUpChar(charId, trainingAction, LevelUpCharCallback);
	}
	
	private void LevelUpCharCallback(bool isSuccess, int errorCode, string responseData) {
		if (!isSuccess) {
			// Error code 9 shows the training-not-complete message; other failures are silent.
			if (errorCode == 9) {
				MessageBoxManager.Instance.PlayOkPopup(Localization.instance.Get("MessageBox_Training_No_Complete"));
			}

			return;
		}

		// 성공 -> 비용 차감 및 레벨업.
		var result = MiniJSON.Json.Deserialize(responseData) as Dictionary<string,object>;
		
		// Each balance is optional in this reply and is updated only when present.
		if (result.ContainsKey("a74"))
		{
			int gameMoney = Convert.ToInt32(result["a74"]);
			AccountManager.Instance.LoginInfo.ChangeGameMoney(gameMoney);
		}
		
		if (result.ContainsKey("a75"))
		{
			int cash = Convert.ToInt32(result["a75"]);
			AccountManager.Instance.LoginInfo.ChangeCash(cash);
		}
		
		if (result.ContainsKey("a76"))
		{
			int giftPoint = Convert.ToInt32(result["a76"]);
			AccountManager.Instance.ChangeGiftPoint(giftPoint);
		}

		// The character id and new level are required fields; the character is looked up in the
		// current game's list.
		int charUId = System.Convert.ToInt32(result["a40"]);
		int level = System.Convert.ToInt32(result["b02"]);

		GameCharacter mychar = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, charUId);
		mychar.LevelUp(level);

		uiPopupPanelUpgradeResult.InitPopup(UIPopupPanelContentsUpgradeResult.eResultType.CharacterSuccess, charUId);
		UIPopupPanelManager.PlayPopup(uiPopupPanelUpgradeResult);

		// 캐릭터 훈련 종료
		GameCharacterManager.Instance.TrainingSystem.Complete(charUId);
	}

	/// <summary>
	/// Turning on sorted makes Reposition order children by name. isResetPosition scrolls the list
	/// back to the start. isNow briefly clears widgetsAreStatic so that the static panel redraws
	/// the new layout, then sets it again.
	/// </summary>
	private void RePosition(bool isNow , bool isResetPosition) {
		uiGrid.sorted = true;
        uiGrid.Reposition();
		if (isResetPosition) {
			panelContentsList.ResetPosition();
		}

		if (isNow) {
			panelCharacterList.widgetsAreStatic = false;
			panelCharacterList.Refresh();

			// 정지시킨다.
			panelCharacterList.widgetsAreStatic = true;
		}
	}



	/// <summary>
	/// Renames only the first non-trial slot for the id to its rank for the given ownership; the
	/// grid picks up the change on the next sorted RePosition.
	/// </summary>
	private void CharacterStaticChange(int _characterID, bool _have)
	{
		foreach(GameObject go in m_gameInfolist) {
			ContentsSelectCharacterSlot cseh = go.GetComponent<ContentsSelectCharacterSlot>();
			if(cseh.CharacterID == _characterID && string.Compare(go.name, "01_CharacaterSlot") != 0 )
			{
				int taeget_grade = GameCharacterInfoManager.Instance.GetCharacterInfo(_characterID).Grade;
				go.name=string.Format("02_CharacaterSlot{0:0000}", StoreIndexSort(_have, taeget_grade));
				break;
			}
		}
	}
}
