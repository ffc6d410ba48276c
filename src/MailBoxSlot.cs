/*
 * Drives one mail row. Play stores the gift id and photo source, then fills the message text, the
 * sender icon and the expiry timer. Update keeps the timer label current every frame while the row
 * is active, and the receive button hands the gift id to the owning popup's ReceiveGift. The
 * profile photo is fetched lazily, once, the first time the row becomes visible.
 */
using UnityEngine;

public class MailBoxSlot : MonoBehaviourObject 
{
    //  Properties ----------------------------
    public UIPopupPanelMailBox uiPopupPanelMailBox;
    public GameObject btnReceive = null;
    public UILabel labelMail = null;
    public UILabel labelLimitTime = null;
    public UISprite spriteItemIcon = null;
    public UITexture texPhoto = null;

    //  Field ---------------------------------
    private int m_giftId = -1;
    /// <summary>
    /// Set once by OnBecameVisible and never cleared, so the profile texture is looked up at most
    /// once per slot object.
    /// </summary>
    private bool m_isLoadProfile = false;
    private string m_userID = string.Empty;
    public readonly string spriteGameMaster = "MailBox_Manager";

    //  MonoBehaviour Functions ---------------
    void Awake()
    {
        // Registered once in Awake, so reusing a slot through repeated Play calls does not stack
        // handlers.
        UIEventListener.Get(btnReceive).onClick += OnClickFunc;
    }

    void Update()
    {
        UpdateLimitTime();
    }
    
	void OnBecameVisible() 
	{
		if (false == m_isLoadProfile) 
		{
			m_isLoadProfile = true;
			// m_userID holds whatever Play received as userID. MailBoxInfo and MailBoxMasterBox
			// pass the sender's profile URL there.
			Texture           tex = FacebookManager.Instance.GetProfileTexture(m_userID);
			if (null != tex) 
			{
				texPhoto.enabled = true;
				texPhoto.mainTexture = tex;
			}
		}
	}
    //  Public Functions ----------------------
    public void Play(int giftId, bool isMaster, string senderUId, string userID, 
        CommonDefine.GiftDeleteType deleteType, CommonDefine.GiftItemID giftItemId, int giftValue, string giftRewardText)
    {
        m_giftId = giftId;
        m_userID = userID;
        // m_giftId is assigned before these calls because the timer lookup in UpdateLimitTime
        // reads it.
        SetMailInfo(senderUId, giftItemId, giftValue, isMaster, giftRewardText);
        SetPhotoInfo(senderUId, isMaster);
        SetGiftItemLimitTime(deleteType);
    }

    //  Private Functions ---------------------
    private void SetMailInfo(string senderUId, CommonDefine.GiftItemID giftItemId, int giftValue, bool isMaster, string giftRewardText)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		// Header choice: master gifts show the reward text or a generic master line. Friend gifts
		// show the friend's name, else the reward text, else a placeholder name.
		if( isMaster )
		{
			if( !string.IsNullOrEmpty( giftRewardText ) )
			{
				sb.Append( Localization.instance.Get("MailBox_GiftReward", giftRewardText) );
			}
			else
			{
        		sb.Append(Localization.instance.Get("MailBox_GiftMaster"));
			}
		}
		else
		{
	        GameFriendInfo gameFriend = FriendManager.Instance.GetGameFriend(senderUId);
	        if (null != gameFriend)
	        {
	            sb.Append(Localization.instance.Get("MailBox_GiftFriend", gameFriend.Name));
	        }
			else
			{
				if( !string.IsNullOrEmpty( giftRewardText ) )
				{
					sb.Append( Localization.instance.Get("MailBox_GiftReward", giftRewardText) );
				}
				else
				{
					string friendName = Localization.instance.Get("NoFriendName");
					sb.Append( Localization.instance.Get("MailBox_GiftFriend", friendName) );
				}
			}
		}
		
		// The newline separates the header from the item line only when a header was written.
		if( !string.IsNullOrEmpty( sb.ToString() ) )
	        sb.Append("\n");

        // For characters and equipment, giftValue is used as an id for the name lookup, not as an
        // amount. An unknown id adds nothing.
        if (CommonDefine.GiftItemID.Char == giftItemId)
        {
            GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(giftValue);
            if (null != characterInfo)
            {
                sb.Append(characterInfo.Name);
            }            
        }
        else if (CommonDefine.GiftItemID.Equip == giftItemId)
        {
            EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(giftValue);
            if (null != equipInfo)
            {
                sb.Append(equipInfo.Name);
            }            
        }
        else
        {
            // Other items build the key from the enum name and add a count. GameMoney with 500
            // gives the GiftItem_GameMoney text, a space, then the Count text with 500.
            sb.Append(Localization.instance.Get(string.Format("GiftItem_{0}", giftItemId.ToString())));
            sb.Append(" ");
            sb.Append(Localization.instance.Get("Count", giftValue));
        }

        labelMail.text = sb.ToString();
    }

    private void SetPhotoInfo(string senderUId, bool isMaster)
    {
        texPhoto.enabled = false;
        spriteItemIcon.enabled = false;
        
        GameFriendInfo gameFriend = FriendManager.Instance.GetGameFriend(senderUId);
        bool noFriend = (null == gameFriend);
        // The game master sprite appears only for master gifts from someone who is not a game
        // friend; otherwise both images start hidden.
        if (noFriend && isMaster)
        {
            spriteItemIcon.spriteName = spriteGameMaster;
            spriteItemIcon.enabled = true;
        }
    }

    private void SetGiftItemLimitTime(CommonDefine.GiftDeleteType deleteType)
    {
        // The timer label is shown only for gifts whose delete type is True. It is filled at once
        // so it is current before the first Update.
        labelLimitTime.gameObject.SetActive(CommonDefine.GiftDeleteType.True == deleteType);
        UpdateLimitTime();
    }

    private void UpdateLimitTime()
    {
        // Inactive slots skip the lookup each frame.
        if (false == _activeSelf) { return; }
        if (labelLimitTime.gameObject.activeSelf)
        {
            int limitTime = (int)GiftItemManager.Instance.GetRemainDeleteTime(m_giftId);
            // Remaining seconds are shown as hours and minutes, with days and seconds dropped. For
            // 90061 seconds, h = 25 % 24 = 1 and m = 1501 % 60 = 1, so the label reads 01:01.
            int h = (limitTime / 3600) % 24;
            int m = (limitTime / 60) % 60;
            labelLimitTime.text = string.Format("{0:00}:{1:00}", h, m);
        }
    }

	private void ProfileLoadComplete(WWWManager.WWWObject wwwObject) 
    {
		if (false == WWWManager.IsSuccessWWWObject(wwwObject)){ return; }
        texPhoto.enabled = true;
		texPhoto.mainTexture = wwwObject.Texture;
	} 

    private void OnClickFunc(GameObject go)
    {
        if (btnReceive == go) 
        {
            uiPopupPanelMailBox.ReceiveGift(m_giftId);
        }
    }

    //  Properties ----------------------------
    public int GiftId { get { return m_giftId; } }
}
