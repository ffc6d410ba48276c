/*
 * Popup that lists either last week's friend ranking or the league ranking in pages of 50 rows,
 * with the player's own row and the top three rewards above the list. The two tab buttons go
 * through ClickFunction to SetWeekRankInfo, which picks a loader. Each loader fills
 * myWeekRankInfo, replaces m_lastWeekRankInfo, sets the three reward sprites and labels, then
 * clears the grid and calls Make. Make clones the row template for entries on page m_page and adds
 * page buttons, whose callbacks reach ChangePage to move m_page and rebuild from the same list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelLastWeekRank2 : UIPopupPanel 
{
    //  Properties ----------------------------
	public enum BtnRankType
	{
		/// <summary>
		/// None is only the starting value, so the first SetWeekRankInfo call always builds.
		/// </summary>
		None = 0,
		
		Friend,
		Total,
		
		Count,
	}
	
	/// <summary>
	/// Row shown for the player, refilled by each loader.
	/// </summary>
	public LastWeekRankSlot myWeekRankInfo;
    public GameObject       lastWeekRankOriginalObject; //복제용 원본
    public GameObject       pageButtonObject;           //복제용 원본
    public UIGrid           uiGrid;
    public UIDraggablePanel uiDraggablePanel;
	
	// 메달 스프라이트.
	public UISprite			m_spriteMedalGold;
    public UISprite			m_spriteMedalSilver;
    public UISprite			m_spriteMedalBronze;
    
    public UILabel			m_labelMedalGoldIndemnification;
    public UILabel			m_labelMedalSilverIndemnification;
    public UILabel			m_labelMedalBronzeIndemnification;
	
	public GameObject		btnLastWeekRank;
	public GameObject		btnTotalRank;
	public GameObject		rankSelect;
	public GameObject		TotalRankSelect;
	
	//  Field ---------------------------------
    private int m_page = 0;
	/// <summary>
	/// Tab currently built. SetWeekRankInfo compares against it to ignore a click on the active
	/// tab.
	/// </summary>
	private BtnRankType m_lastRankType = BtnRankType.None;
    /// <summary>
    /// Replaced wholesale by each loader. Make treats null as an empty list.
    /// </summary>
    private List<CommonDefine.LastWeekRankInfo> m_lastWeekRankInfo = new List<CommonDefine.LastWeekRankInfo>();
    
    //  Const Value ---------------------------
    private const int maxPageCount = 50;

	// 보상 아이템 개수.
	private const int m_rewardCount = 3;
    /// <summary>
    /// SettingLeagueRanking uses index 0 for game money, 1 for cash and 2 for any other reward
    /// type. SettingLastWeekRanking uses index 0 for all three rows.
    /// </summary>
    private string[] iconType = new string[3]{"Icon_TopGold", "Icon_TopDiamond", "Invite_GiftPoint"};

	//  MonoBehaviour Functions ---------------
	void Awake()
	{
		// Both tabs share one handler, which tells them apart by the clicked object.
		UIEventListener.Get(btnLastWeekRank).onClick += ClickFunction;
		UIEventListener.Get(btnTotalRank).onClick += ClickFunction;
	}

    void Start() 
    {
        // Templates are only cloned, and clones are activated after setup. AllDeleate ignores
        // inactive children.
        lastWeekRankOriginalObject.SetActive(false);
        pageButtonObject.SetActive(false);
    }   

    //  Protected Functions -------------------
    protected override void OnIn(bool isFirstCall) 
    {
        if (isFirstCall)
        {
			// Builds the Friend tab first. m_page is set to 0 only afterwards, so this build uses
			// the page already held.
			SetWeekRankInfo(BtnRankType.Friend);
			m_page = 0;
        }
    }
    
    //  Private Functions ---------------------
    private void SettingLastWeekRanking() 
    {
        myWeekRankInfo.Play(AccountManager.Instance.GetMyLastWeekRankInfo());
        m_lastWeekRankInfo = AccountManager.Instance.GetLastWeekRankInfo();
		AccountManager.Instance.SetViewLastWeekRank(false);
		
		// 현재 아이템 초기 세팅.
       	m_spriteMedalGold.spriteName 	= iconType[0];
       	m_spriteMedalSilver.spriteName 	= iconType[0];
       	m_spriteMedalBronze.spriteName 	= iconType[0];
       	
       	// The friend ranking shows the three medal amounts from AccountManager, with the game
       	// money icon on each.
       	m_labelMedalGoldIndemnification.text 	= AccountManager.Instance.GetMedalGoldReward().ToString();
       	m_labelMedalSilverIndemnification.text 	= AccountManager.Instance.GetMedalSilverReward().ToString();
       	m_labelMedalBronzeIndemnification.text 	= AccountManager.Instance.GetMedalBronzeReward().ToString();
       	
        AllDeleate(); //이전에 만들어진 객체들 해체.
        Make();
    }
    
	private void	SettingLeagueRanking()
	{
        myWeekRankInfo.Play(AccountManager.Instance.GetMyLeagueInfo());
        m_lastWeekRankInfo = AccountManager.Instance.GetLeagueInfo();
		
		// 보상 아이템 리스트.
		UISprite [] spriteMedal = new UISprite[m_rewardCount];
		// The arrays let the loop below address the three medal rows by rank index.
		spriteMedal[0] = m_spriteMedalGold;
		spriteMedal[1] = m_spriteMedalSilver;
		spriteMedal[2] = m_spriteMedalBronze;
		
		UILabel [] lablMedalIndemnification = new UILabel[m_rewardCount];
		lablMedalIndemnification[0] = m_labelMedalGoldIndemnification;
		lablMedalIndemnification[1] = m_labelMedalSilverIndemnification;
		lablMedalIndemnification[2] = m_labelMedalBronzeIndemnification;
		
		// Runs for the smaller of the reward count and three. Rows without a reward keep the
		// sprite and text they already had.
		for( int i = 0; i < AccountManager.Instance.GetLeagueRewardCount(); ++i )
		{
			if( i >= m_rewardCount )
				break;
			
			// 1 ~ 3위의 정보 출력.
			AccountData.LeagueRewardInfo	info = AccountManager.Instance.GetLeagueReward( i + 1 );
			lablMedalIndemnification[i].text = info.amount.ToString();
			
			// 아이템에 따른 스프라이트 설정.
			switch ((CommonDefine.GiftItemID)info.itemType)
			{
			case CommonDefine.GiftItemID.GameMoney	:	
				spriteMedal[i].spriteName = iconType[0];
				break;
				
			case CommonDefine.GiftItemID.Cash		:
				spriteMedal[i].spriteName = iconType[1];
				break;
				
			default									:
				spriteMedal[i].spriteName = iconType[2];
				break;
			}
		}
		
		AllDeleate(); //이전에 만들어진 객체들 해체.
        Make();		
	}
	
    private void Make()
    {
        // With no list nothing is built, which leaves the grid empty after the loader's
        // AllDeleate.
        if (null == m_lastWeekRankInfo) { return; }

        int currentShowCount = 0;
        foreach (CommonDefine.LastWeekRankInfo info in m_lastWeekRankInfo)
        {
            // Page p covers positions 50p to 50p+49. With 130 entries, page 2 shows positions 100
            // to 129 and gets only an up button.
            if (maxPageCount * m_page <= currentShowCount && currentShowCount < maxPageCount * (m_page + 1))
            {
                MakeLastWeekRankSlot(info.uid, info.lastWBScore, info.rank, info.name);
            }
            currentShowCount++;        
            if (currentShowCount >= maxPageCount * (m_page + 1))
            {
                break;
            }
        }

        if (0 < m_page) { MakePageButton(true); } 
        // A down button is added only if entries remain after the last position examined. The loop
        // breaks at 50(p+1), so 130 entries on page 1 stop at 100 and get one.
        if (m_lastWeekRankInfo.Count > currentShowCount) { MakePageButton(false); }

        Reposition();        
    }
    
    private void MakeLastWeekRankSlot(string uid, int lastWBScore, int Rank, string Name)
    {
        GameObject newObject      = (GameObject)Instantiate(lastWeekRankOriginalObject);
        newObject.transform.parent        = uiGrid.transform;
        newObject.transform.localPosition = lastWeekRankOriginalObject.transform.localPosition;
        newObject.transform.localScale    = lastWeekRankOriginalObject.transform.localScale;
        newObject.transform.localRotation = lastWeekRankOriginalObject.transform.localRotation;
        // Rows are named by rank, padded to three digits, so the name-sorted grid orders them by
        // rank: rank 7 becomes 2_lastWeekRank_007 and sorts before 2_lastWeekRank_012.
        newObject.name                    = string.Format("2_lastWeekRank_{0:000}", Rank);
        
        LastWeekRankSlot lastWeekRank = newObject.GetComponent<LastWeekRankSlot>();
        lastWeekRank.Play(new CommonDefine.LastWeekRankInfo(uid, lastWBScore, Rank, Name, true));
        
        newObject.SetActive(true);
    }
   
    private void MakePageButton(bool isUp)
    {
        GameObject newObject      = (GameObject)Instantiate(pageButtonObject);
        newObject.transform.parent        = uiGrid.transform;
        newObject.transform.localPosition = pageButtonObject.transform.localPosition;
        newObject.transform.localScale    = pageButtonObject.transform.localScale;
        newObject.transform.localRotation = pageButtonObject.transform.localRotation;
        
        PageButton pageButton = newObject.GetComponent<PageButton>();
        pageButton.Play(isUp, new PageButton.OnChangeButton(ChangePage));
        if (isUp) 
        { 
            // The 1_ and 3_ prefixes place the up button before the 2_ rows and the down button
            // after them.
            newObject.name = "1_pageButton"; 
        }
        else 
        { 
            newObject.name = "3_pageButton"; 
        }
        
        newObject.SetActive(true);
    }
        
    private void AllDeleate()
    {
        // Gathered first and destroyed afterwards, because detaching inside the index loop would
        // shift later children and skip some. Detaching also keeps them out of Reposition, as
        // Destroy waits until the end of the frame.
        List<GameObject> removeObject = new List<GameObject>(); //지울 객체들
        for (int i = 0; i < uiGrid.transform.childCount; ++i)
        {
            Transform trans = uiGrid.transform.GetChild(i);
            if (trans.gameObject.activeSelf)
            {
                removeObject.Add(trans.gameObject);
            }
        }
        
        foreach (GameObject go in removeObject)
        {
            go.transform.parent = null;
            Destroy(go);
        }        
    }
    
    private void Reposition()
    {
        // sorted is set each time so the name prefixes decide the order.
        uiGrid.sorted = true;
        uiGrid.Reposition();
        uiDraggablePanel.ResetPosition();
    }
    
    private void ChangePage(bool isUp)
    {
        bool returnCall = false;

        if (isUp)
        {
            if (m_page - 1 >= 0)
            {
                m_page--;
                returnCall = true;                
            }
        }
        else
        {
            int count = m_lastWeekRankInfo.Count;
            // Advances only while entries exist past the current page. With 130 entries, page 1
            // may move on (100 < 130) but page 2 may not.
            if ((m_page + 1) * maxPageCount < count)
            {
                m_page++;
                returnCall = true;
            }
        }

        if (returnCall)
        {
            WWWManager.Instance.StopAllLoadWWW(); //Image Download를 멈춘다.
            AllDeleate();
            Make();
        }
    }

	private void	SetWeekRankInfo(BtnRankType type)
	{
		// Clicking the active tab does nothing. Switching tabs keeps m_page, so the new list opens
		// at the same page index.
		if( m_lastRankType == type )
			return;
		
		m_lastRankType = type;
		
		if (m_lastRankType == BtnRankType.Friend)
		{	// 지난 주 랭킹.
			SettingLastWeekRanking();
			// The active tab's button is hidden and its selection marker shown, while the other
			// tab's button stays clickable.
			btnLastWeekRank.SetActive(false);
			rankSelect.SetActive(true);
			
			btnTotalRank.SetActive(true);
			TotalRankSelect.SetActive(false);
		}
		else
		{	// 리그 랭킹.
			SettingLeagueRanking();
			btnLastWeekRank.SetActive(true);
			rankSelect.SetActive(false);
			
			btnTotalRank.SetActive(false);
			TotalRankSelect.SetActive(true);
		}
	}
	
	private void ClickFunction(GameObject go)
	{
		if (btnLastWeekRank == go)
		{	// 지난 주 랭킹.
			SetWeekRankInfo(BtnRankType.Friend);
		}
		else if (btnTotalRank == go)
		{	// 리그 랭킹.
			SetWeekRankInfo(BtnRankType.Total);
		}
	}
}
