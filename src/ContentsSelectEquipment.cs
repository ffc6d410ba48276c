/*
 * Builds a scrollable grid of equipment slots for one game, and sends buy, choose, repair, sell
 * and level-up requests through CSApi. Each server response updates the local account and
 * equipment state. MakeEquipmentInfos clears the grid, adds a gacha slot and one cloned slot per
 * listed equipment id, then sorts the grid. Slot order lives only in GameObject names:
 * StoreIndexSort turns grade and ownership into a number written into each name. The callbacks
 * rename a slot when its ownership changes and then reposition the grid. m_gameInfolist holds the
 * equipment slot objects that Refresh, DeleteEquipment and EquipmentStaticChange search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContentsSelectEquipment : MonoBehaviourObject
{
    public UIDraggablePanel		panelContentsList;
    public UIPopupPanelContentsUpgrade uiPopupPanelUpgrade;
    public UIPopupPanelContentsUpgradeResult uiPopupPanelUpgradeResult;
    public UIPopupPanelEventHalloween	uiPopupPanelEventHalloween;
    /// <summary>
    /// Inactive template cloned once per equipment slot; clones copy its local transform so they
    /// sit in the grid like the template.
    /// </summary>
    public GameObject			selEquipOriginalObject;
	public GameObject			selGachaOrginalObject;
    public UIGrid				uiGrid;
    public AudioClip			paidAudioClip;
    public AudioClip			repairAudioClip;


    /// <summary>
    /// Real time at which the last choose request was sent, used by ChooseEquip to drop rapid
    /// repeats.
    /// </summary>
    private float				m_chooseDelayTime = 0.0f;
    /// <summary>
    /// Equipment id that ChooseEquipCallback makes current; -1 means none, and the callback then
    /// changes nothing.
    /// </summary>
    private int					m_chooseEquipId = -1;
    /// <summary>
    /// Equipment slot clones created by MakeEquipmentInfo; the gacha slot is not added here.
    /// </summary>
    private List<GameObject>	m_gameInfolist = new List<GameObject>();

    #region			--------------- Common
    // =============================================================================================================
    // 시작.
    void Awake()
    {
        // Slot Object원본 제거.
        selEquipOriginalObject.SetActive(false);
		// Instantiate copies the inactive state, so every clone must be switched on explicitly
		// after creation.
		selGachaOrginalObject.SetActive(false);
	}
    #endregion		--------------- Common




    #region			--------------- Member
    // =============================================================================================================
    // 해당 게임의 장비슬롯 리스트 생성.
    public void			MakeEquipmentInfos( CommonDefine.Game gameType )
    {
        // Clearing first means repeated calls rebuild the list instead of stacking duplicate
        // slots.
        AllDestoryGameInfo();

		// 가챠 슬롯 생성.
		MakeGachaInfo();
		
        // 생성전 Equip인경우 Icon활성화, 표시.
        m_chooseEquipId = EquipmentManager.Instance.GetCurrentEquipmentID( gameType );

        // Slot Object 생성.
        int[]	equipmentIds = EquipmentInfoManager.Instance.GetGameTotalEquipmentId( gameType );
		int		storeIndex = 0;
		foreach( int equipmentId in equipmentIds )
        {
			// 게임에 설정되지 않은 레벨의 아이템은 사용하지 않는다.
			EquipmentInfo	equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo( equipmentId );
			// Ids with no EquipmentInfo are skipped entirely, whether owned or not.
			if( equipInfo == null )
				continue;
			
			// 상점 정보에 노출 되는 장비만 노출.
			EquipmentStoreInfo		storeInfo = EquipmentInfoManager.Instance.GetEquipmentStoreInfo( equipmentId );
			if( storeInfo != null )
			{
				// Candy-priced store items outside the Halloween event are shown only if this game
				// already owns them; during the event they are always listed.
				if( AccountManager.Instance.GetIsHalloween() == false && storeInfo.CostType == CommonDefine.CostType.Candy )
        		{
					// 펫이 로컬에 있으면 표시한다.
					if( EquipmentManager.Instance.GetEquipment( gameType, equipmentId ) == null )				
					{
						continue;
					}
				}

				// Ownership for the sort index is checked against GameData.Instance.CurrentGame,
				// while the filter above uses gameType.
				storeIndex = StoreIndexSort(EquipmentManager.Instance.GetEquipment( GameData.Instance.CurrentGame, equipmentId ) != null, equipInfo.EquipType);
				MakeEquipmentInfo( equipInfo.GameType, equipmentId, storeIndex );
			}
			else
			{
				// 상점에 등록 되지 않은 정보는 보유중이면 리스트에 노출.
				Equipment	equipment = EquipmentManager.Instance.GetEquipment( gameType, equipmentId );
				if( equipment != null )
				{
					storeIndex = StoreIndexSort(EquipmentManager.Instance.GetEquipment( GameData.Instance.CurrentGame, equipmentId ) != null, equipInfo.EquipType);
					MakeEquipmentInfo( equipInfo.GameType, equipmentId, storeIndex );
				}
			}
        }

        // Sorting runs once after all slots exist, so names set by MakeEquipmentInfo decide the
        // final order.
        RePosition();
    }

	/// <summary>
	/// Maps the EquipType value to a hundreds band and adds 10 when not owned. For example, owned
	/// grade 2 gives 300 and unowned grade 2 gives 310. A grade outside 0 to 5 falls to 0, the same
	/// band as grade 5.
	/// </summary>
	int		StoreIndexSort(bool _have, int _grade)
	{
		int		storeIndex = 0;
		switch(_grade)
		{
		case 5: storeIndex += 0; break;
		case 0: storeIndex += 100; break;
		case 1: storeIndex += 200; break;
		case 2: storeIndex += 300; break;
		case 3: storeIndex += 400; break;
		case 4: storeIndex += 500; break;
		}

		// 보유하지 않은 정보는 같은 등급 내에서 하단에 정렬.
		if( _have == false) storeIndex += 10;

		// Formatted as four digits into the slot name, so name order equals this number's order
		// within the equipment slots.
		return storeIndex;
	}


	// =============================================================================================================
	// UI 선택상태 갱신.
	public void				Refresh()
	{
		// Visits only active objects in m_gameInfolist and refreshes whichever slot components
		// each one carries.
		for( int i=0 ; i<m_gameInfolist.Count ; ++i )
		{
			GameObject eq = m_gameInfolist[i];
			if( eq.activeSelf == true )
			{
				ContentsSelectEquipmentSlot	slot = eq.GetComponent<ContentsSelectEquipmentSlot>();
				if( null != slot )
				{
					slot.Refresh();
				}
				
				// 가챠 UI갱신.
				ContentsSelectGachaSlot		gachaSlot = eq.GetComponentInChildren<ContentsSelectGachaSlot>();
				if( null != gachaSlot )
				{
					gachaSlot.Refresh();
				}
			}
		}
	}
    #endregion          --------------- Member




    #region			--------------- Button Event
    // =============================================================================================================
    // 강화 팝업창 호출.
    public void				PlayPopupUpgrade( int equipmentId )
    {
        // The popup is initialised with the id before being shown, so it opens on the chosen
        // equipment.
        uiPopupPanelUpgrade.InitPopup( UIPopupPanelContentsUpgrade.eUpgradeType.Equipment, equipmentId );
        UIPopupPanelManager.PlayPopup( uiPopupPanelUpgrade );
    }
    // 수리 팝업창 호출.
    public void				PlayPopupRepair( int equipmentId )
    {
        // Repair goes through the result popup in EquipmentRepair mode; the actual request is
        // RepairEquip.
        uiPopupPanelUpgradeResult.InitPopup( UIPopupPanelContentsUpgradeResult.eResultType.EquipmentRepair, equipmentId );
        UIPopupPanelManager.PlayPopup( uiPopupPanelUpgradeResult );
    }
    #endregion			--------------- Button Event




    #region         --------------- Network Packet
    // UPDATE GAME EQUIPMENT
    // a71				boughtItemCode			장비코드:0000
    // CS_BUYEQUIPMENT
    // a72				result					0-성공, 8-게임머니 부족, 9-캐쉬 부족, 16-상점 아이템 아님, 28-이미 보유하고 있는 장비 아이템, 31-보유한게임수 초과,50-할로윈이벤트 종료,51-캔디부족
    // a74				gameMoney				잔여 게임머니
    // a75				cash					잔여 캐쉬
    // a76				giftPoint				잔여 선물포인트
    // a49				gearitemcode			장비 코드 - type:game:level
    // a50				gearItemDurablity		현재 내구도
    // b03				gearItemLevel			현재 장비 레벨
    // CS_CHOOSEEQUIPMENT
    // a49				gearitemcode			장비 코드 - type:game:level
    // 펫 수리
    // CS_REPAIRGEAR
    // a49				gearitemcode			장비 코드 - type:game:level
    // a50				gearItemDurablity		현재 내구도
    // a74				gameMoney				잔여 게임머니


    // =============================================================================================================
    // 장비 구입 요청.
    public void				BuyEquip( int storeIndex, CommonDefine.ConditionCheckType conditionCheckyType )
    {
        // The storeIndex here is the store entry passed to the server, not the sort index from
        // StoreIndexSort.
        CSApi.Instance.BuyEquip( storeIndex, conditionCheckyType, BuyEquipCallback );
    }

    void					BuyEquipCallback( bool isSuccess, int errorCode, string responseData )
    {
        // On failure, a money or cash shortage opens the matching shop, an ended event or candy
        // shortage opens the Halloween popup, and any other code returns silently.
        if(! isSuccess )
		{
			if( errorCode == (int)DaltaRio.eErrorCode.LackGameMoney )	// 게임머니 부족
			{
				CashShopManager.Instance.PlayShopGameMoney();
			}
			else if( errorCode == (int)DaltaRio.eErrorCode.LackCash )	// 캐쉬 부족
			{
				CashShopManager.Instance.PlayShopCash();
			}
			else if( errorCode == (int)DaltaRio.eErrorCode.PassedEvent
					|| errorCode == (int)DaltaRio.eErrorCode.LackCanDy )	// 캔디 부족
			{
				uiPopupPanelEventHalloween.Init();
                UIPopupPanelManager.PlayPopup( uiPopupPanelEventHalloween );
			}
            return;
		}

        // Balances, item code, level and durability are read without ContainsKey checks, so a
        // successful response must carry all of them.
        Dictionary<string, object>	Json = (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        int gameMoney			= System.Convert.ToInt32( Json["a74"] );
        int cash				= System.Convert.ToInt32( Json["a75"] );
        int giftPoint			= System.Convert.ToInt32( Json["a76"] );
        int gearitemcode		= System.Convert.ToInt32( Json["a49"] );
        int gearItemLevel		= System.Convert.ToInt32( Json["b03"] );
        int gearItemDurablity	= System.Convert.ToInt32( Json["a50"] );
		int	candy				= 0;
		int	halloweenUseDate	= 0;	// 할로윈 이벤트 재화 사용 갯수.
		// Candy fields a69 and a70 are read only while the Halloween event is active.
		if(AccountManager.Instance.GetIsHalloween())
		{
			candy				= System.Convert.ToInt32( Json["a69"] );
			halloweenUseDate	= System.Convert.ToInt32( Json["a70"] );
			AccountManager.Instance.SetHalloween( candy, halloweenUseDate );
		}

        AccountManager.Instance.LoginInfo.ChangeGameMoney( gameMoney );
        AccountManager.Instance.LoginInfo.ChangeCash( cash );
        AccountManager.Instance.ChangeGiftPoint( giftPoint );
        EquipmentInfo	equipInfo	= EquipmentInfoManager.Instance.GetEquipmentInfo( gearitemcode );
        // Unknown item codes still update balances and the slot name, but are not added locally or
        // equipped.
        if( equipInfo != null )
        {
            // 구매한 아이템 아이디 받아온 후 로컬에 추가하기.
			EquipmentManager.Instance.AddEquipment( equipInfo.GameType, gearitemcode, gearItemLevel, gearItemDurablity );
			// 구매와 함께 장착한다.
			EquipmentManager.Instance.ChangeCurrentEquipment( equipInfo.GameType, gearitemcode );
        }

		// 슬록 상태를 갱신한다.
		EquipmentStaticChange(gearitemcode, true);

        Refresh();
        RePosition();

		MessageBoxManager.Instance.PlayOkPopup( MessageBoxManager.HeadType.BuyEquipment, Localization.instance.Get( "MessageBox_BuyEquipment_Success" ), null );

        AudioManager.Instance.PlayAudioClip( paidAudioClip );
    }


	// =============================================================================================================
	// 장비 선택 요청.
	public void				ChooseEquip( int equipID )
	{
		// Requests closer than 0.5 seconds apart are dropped, and m_chooseEquipId keeps the id
		// that was sent, which the successful callback applies.
		if( TimeHelper.realtimeSinceStartup - m_chooseDelayTime > 0.5f)
		{
			m_chooseEquipId = equipID;
			CSApi.Instance.ChooseEquip( equipID, ChooseEquipCallback );
			// The timestamp is updated only when a request is actually sent, so dropped calls do
			// not extend the wait.
			m_chooseDelayTime = Time.realtimeSinceStartup;
		}
	}
	
	void					ChooseEquipCallback( bool isSuccess, int errorCode, string responseData )
	{
		if(! isSuccess )
		{
			return;
		}
		
        // 현재 선택중인 게임의 현재 장비 설정.
		if( m_chooseEquipId != -1 )
		{
			// Applies the id to the current game rather than to the gameType that built the list.
			EquipmentManager.Instance.ChangeCurrentEquipment( GameData.Instance.CurrentGame, m_chooseEquipId );

			Refresh();
		}
	}


    // =============================================================================================================
    // 장비 수리 요청.
    public void				RepairEquip( int equipID )
    {
        CSApi.Instance.RepairEquip( equipID, RepairEquipCallback );
    }

    void					RepairEquipCallback( bool isSuccess, int errorCode, string responseData )
    {
        // Failure handling mirrors BuyEquipCallback, except the Halloween popup is shown without
        // calling Init first.
        if(! isSuccess )
		{
			if( errorCode == (int)DaltaRio.eErrorCode.LackGameMoney )	// 게임머니 부족
			{
				CashShopManager.Instance.PlayShopGameMoney();
			}
			else if( errorCode == (int)DaltaRio.eErrorCode.LackCash )	// 캐쉬 부족
			{
				CashShopManager.Instance.PlayShopCash();
			}
			else if( errorCode == (int)DaltaRio.eErrorCode.PassedEvent
					|| errorCode == (int)DaltaRio.eErrorCode.LackCanDy )	// 캔디 부족
			{
                UIPopupPanelManager.PlayPopup( uiPopupPanelEventHalloween );
			}
            return;
		}

        Dictionary<string, object>	Json				= (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        int equipmentDurability					= System.Convert.ToInt32( Json["a50"] );
        int equipmentId						= System.Convert.ToInt32( Json["a49"] );
        int gold							= System.Convert.ToInt32( Json["a74"] );

        Equipment	equipment = EquipmentManager.Instance.GetEquipment( GameData.Instance.CurrentGame, equipmentId );
        // The repaired item is looked up in the current game and also becomes its current
        // equipment.
        equipment.SetDurability( equipmentDurability );
        EquipmentManager.Instance.ChangeCurrentEquipment( GameData.Instance.CurrentGame, equipmentId );

        AccountManager.Instance.LoginInfo.ChangeGameMoney( gold );

		MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get( "Equip_RepairComplete" ) );

        AudioManager.Instance.PlayAudioClip( repairAudioClip );

		Refresh();
    }


    // =============================================================================================================
    // 장비 판매 요청.
    public void				SellEquip( int equipId )
    {
        CSApi.Instance.SellEquip( equipId, SellEquipChallback );
    }

    void					SellEquipChallback( bool isSuccess, int errorCode, string responseData )
    {
        if(! isSuccess )
            return;

        // Only the item code and the new gold balance are read from a sell response.
        Dictionary<string, object>	Json				= (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );
        int equipmentId				= System.Convert.ToInt32( Json["a49"] );
        int gold					= System.Convert.ToInt32( Json["a74"] );

        AccountManager.Instance.LoginInfo.ChangeGameMoney( gold );

        // 판매한 후 삭제.
        DeleteEquipment( equipmentId );

        AudioManager.Instance.PlayAudioClip( paidAudioClip );
    }


    // =============================================================================================================
    // 장비 강화 요청.
    public void				LevelUpEquip( int equipId, CommonDefine.TrainingAction trainingAction )
    {
        // The request goes through CSApi.LevUpEquip; the result is handled in
        // LevelUpEquipCallback.
        CSApi.Instance.LevUpEquip( equipId, trainingAction, LevelUpEquipCallback );
    }

    void					LevelUpEquipCallback( bool isSuccess, int errorCode, string responseData )
    {
        // Failure code 9 shows a "not complete" message; every other failure code returns with no
        // feedback.
        if(! isSuccess )
        {
			// 강화 실패
			if( errorCode == 9 )
			{
                MessageBoxManager.Instance.PlayOkPopup( Localization.instance.Get( "MessageBox_Training_No_Complete" ) );
                return;
			}
            return;
        }

        Dictionary<string, object>	Json	= (Dictionary<string, object>)MiniJSON.Json.Deserialize( responseData );

        // Each balance key is optional here, and only the ones present are applied.
        if( Json.ContainsKey( "a74" ) )
        {
            int gold				= System.Convert.ToInt32( Json["a74"] );
            AccountManager.Instance.LoginInfo.ChangeGameMoney( gold );
        }
        if( Json.ContainsKey( "a75" ) )
        {
            int cash				= System.Convert.ToInt32( Json["a75"] );
            AccountManager.Instance.LoginInfo.ChangeCash( cash );
        }
        if( Json.ContainsKey( "a76" ) )
        {
            int giftPoint			= System.Convert.ToInt32( Json["a76"] );
            AccountManager.Instance.ChangeGiftPoint( giftPoint );
        }

        // 강화
        int equipmentId			= System.Convert.ToInt32( Json["a49"] );
        int equipmentLevel		= System.Convert.ToInt32( Json["b03"] );
        int equipmentDurability	= System.Convert.ToInt32( Json["a50"] );
        EquipmentInfo	equipmentInfo	= EquipmentInfoManager.Instance.GetEquipmentInfo( equipmentId );
        Equipment		equipment		= EquipmentManager.Instance.GetEquipment( GameData.Instance.CurrentGame, equipmentId );

        // Level is set before durability, and the result popup opens only after both are stored.
        equipment.LevelUp( equipmentLevel );
        equipment.SetDurability( equipmentDurability );

        // 결과 연출.
        uiPopupPanelUpgradeResult.InitPopup( UIPopupPanelContentsUpgradeResult.eResultType.EquipmentSuccess, equipmentId );
        UIPopupPanelManager.PlayPopup( uiPopupPanelUpgradeResult );

        // 훈련소에서 훈련 완료 해제.
		EquipmentManager.Instance.TrainingSystem.Complete( equipmentId );
    }
    #endregion      --------------- Network Packet




    #region         --------------- Utility
    void			RePosition()
    {
        // With sorting on, the grid orders children by name, so "00_GachaSlot" comes before every
        // "1_EquipmentSlot" name.
        uiGrid.sorted = true;
        uiGrid.Reposition();
        // Resets the scroll panel so the re-sorted list is shown from its start.
        panelContentsList.ResetPosition();
    }

	void			MakeGachaInfo()
	{
		GameObject gachaInfo			= (GameObject)Instantiate( selGachaOrginalObject );
		// Setting the parent keeps the world position, so local position, scale and rotation are
		// copied from the template afterwards.
		gachaInfo.transform.parent		= uiGrid.transform;
		gachaInfo.transform.localPosition	= selGachaOrginalObject.transform.localPosition;
		gachaInfo.transform.localScale		= selGachaOrginalObject.transform.localScale;
		gachaInfo.transform.localRotation	= selGachaOrginalObject.transform.localRotation;
		gachaInfo.SetActive(true);

		ContentsSelectGachaSlot	slot		= gachaInfo.GetComponent<ContentsSelectGachaSlot>();
		// The gacha slot is set up for a single equipment draw, and its name is fixed so it sorts
		// first.
		slot.Play( CommonDefine.GachaType.Equip_Once );
		gachaInfo.transform.name			= string.Format("00_GachaSlot");
	}

    void			MakeEquipmentInfo( CommonDefine.Game game, int equipmentId, int storeIndex )
    {
		GameObject petInfo			= (GameObject)Instantiate( selEquipOriginalObject );
		petInfo.transform.parent	= uiGrid.transform;
		petInfo.transform.localPosition	= selEquipOriginalObject.transform.localPosition;
		petInfo.transform.localScale	= selEquipOriginalObject.transform.localScale;
		petInfo.transform.localRotation	= selEquipOriginalObject.transform.localRotation;
		petInfo.SetActive(true);

		ContentsSelectEquipmentSlot	slot		= petInfo.GetComponentInChildren<ContentsSelectEquipmentSlot>();
		slot.Play( game, equipmentId );

		// 정렬을 위한 Index셋팅.
		EquipmentInfo	info	= EquipmentInfoManager.Instance.GetEquipmentInfo(equipmentId);
		// Example: an unowned grade 0 item gives storeIndex 110 and the name
		// "1_EquipmentSlot0110".
		petInfo.name				= string.Format("1_EquipmentSlot{0:0000}", storeIndex);
		m_gameInfolist.Add( petInfo );
	}

	void			AllDestoryGameInfo()
    {
        List<GameObject>	removedObjects = new List<GameObject>();
        // Active children are collected first and destroyed afterwards, because detaching while
        // looping would shift the child indices. Inactive children are left in place.
        for( int i=0 ; i<uiGrid.transform.childCount ; ++i )
        {
            Transform	tr = uiGrid.transform.GetChild(i);
            if( tr.gameObject.activeSelf == true )
                removedObjects.Add( tr.gameObject );
        }
        foreach( GameObject o in removedObjects )
        {
            // Destroy takes effect only at the end of the frame, so detaching first keeps the
            // object out of the next grid reposition.
            o.transform.parent = null;
            Destroy( o );
        }
		m_gameInfolist.Clear();
    }
    
    void			DeleteEquipment( int equipmentId )
    {
		EquipmentStoreInfo		storeInfo = EquipmentInfoManager.Instance.GetEquipmentStoreInfo( equipmentId );
		// Items not sold in the store lose their slot entirely. Store items keep their slot and
		// are renamed into the unowned position.
		if( storeInfo == null )
		{
			// 삭제.
	        foreach( GameObject eq in m_gameInfolist )
	        {
				ContentsSelectEquipmentSlot	slot = eq.GetComponent<ContentsSelectEquipmentSlot>();
	            if( slot.EquipmentId == equipmentId )
	            {
	                eq.transform.parent = null;
	                Destroy( eq );
	                // Breaking right after Remove matters, because continuing the foreach over a
	                // modified list would throw.
	                m_gameInfolist.Remove( eq );
	                break;
	            }
	        }
		}
		else
		{
			// 슬록 상태를 갱신한다.
			EquipmentStaticChange(storeInfo.EquipId, false);
		}

        // Local data is removed after the slot update, then Refresh and RePosition show the new
        // state.
        EquipmentManager.Instance.DeleteEquipment( GameData.Instance.CurrentGame, equipmentId );

		Refresh();
        RePosition();

        // 레이어 오류 방지위해.
        StartCoroutine("Renewal");
    }

    /// <summary>
    /// Turns the grid off for one frame and back on, unless something else re-enabled it in the
    /// meantime.
    /// </summary>
    IEnumerator		Renewal()
    {
        uiGrid.gameObject.SetActive( false );
        yield return null;

        if( uiGrid.gameObject.activeSelf == false )
			uiGrid.gameObject.SetActive( true );
    }


	/// <summary>
	/// Renames only the first slot with the given id; if no slot matches, nothing changes. The
	/// caller must reposition the grid for the new name to take effect.
	/// </summary>
	void			EquipmentStaticChange(int _equipmentID, bool _have)
	{
		foreach( GameObject eq in m_gameInfolist )
        {
			ContentsSelectEquipmentSlot	slot = eq.GetComponent<ContentsSelectEquipmentSlot>();
            if( slot.EquipmentId == _equipmentID )
            {
				int		equipType	= EquipmentInfoManager.Instance.GetEquipmentInfo(_equipmentID).EquipType;

				eq.name				= string.Format("1_EquipmentSlot{0:0000}", StoreIndexSort(_have, equipType));
                break;
            }
        }
	}
    #endregion      --------------- Utility
}
