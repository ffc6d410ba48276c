using UnityEngine;
using Facebook;

/// <summary>
/// 도전장 메세지 입력 창
/// </summary>
public class UIPopupPanelChallengeMsg : UIPopupPanel
{
    /// <summary>
    /// 보내기 버튼
    /// </summary>
    public GameObject btnSend;

    /// <summary>
    /// 취소 버튼
    /// </summary>
    public GameObject btnCancel;

    /// <summary>
    /// 도전장을 받을 친구의 아이디값
    /// </summary>
	private string m_uid;

    /// <summary>
    /// 인스펙터에서 오브젝트 파의 연결 상태가 되었을 때 호출된다
    /// </summary>
    private void Awake()
    {
        // Both buttons share one handler, which tells them apart by the clicked object.
        UIEventListener.Get(btnSend).onClick += OnClickFunction;
        UIEventListener.Get(btnCancel).onClick += OnClickFunction;
    }

    /// <summary>
    /// 재생
    /// </summary>
    public void Play(string uid)
    {
		// Must be called before the popup opens, because Send posts to this uid.
		m_uid = uid;
    }

    /// <summary>
    /// 도전장 보낸 직후에 콜백
    /// </summary>
    void PostChallengeCallback(FBResult result)
    {
		// 에러 찍힌 경우
		if (!string.IsNullOrEmpty(result.Error))
		{
			// On an error the popup stays open so the player can try again.
			return;
		}

		if (FacebookManager.Instance.IsOk(result.Text))
		{
			// The popup closes only when the post succeeds.
			Out();
		}
    }

    /// <summary>
    /// 버튼 클릭 함수
    /// </summary>
    /// <param name="go">버튼 오브젝트</param>
    private void OnClickFunction(GameObject go)
    {
        if (btnCancel == go)
        {
            Out();
        }
		else if (btnSend == go)
		{
			FacebookManager.Instance.PostChallenge(m_uid, PostChallengeCallback);
		}
    }
}
