/*
 * Holds an account's event state: two independent display flags, each with its own setter, and a
 * band key with rank and success count. Init resets all to false, empty or zero.
 */
using UnityEngine;

namespace AccountData
{
	public class SolteLorEventInfo
	{
		public	bool	isShowEventMessageBox;			// 메시지박스보여주기용
		public	bool	isShowEvent;				// 이벤트버튼 게임매니저용 보여주기
		public	string	eventBandKey;				// 이벤트 밴드 키값
		public	long	eventBandRank;				// 기록 랭킹
		public	long	eventBandCount;				// 기록 성공 횟수
		
		public	SolteLorEventInfo()
		{
			Init();
		}

		public	void	Init()
		{
			isShowEventMessageBox	= false;
			isShowEvent				= false;
			eventBandKey			= string.Empty;
			eventBandRank			= 0;
			eventBandCount			= 0;
		}

		public	void	SetEventSwitch(bool	isShow)
		{
			isShowEvent = isShow;
		}
        
		public	void	SetShowEventMessageBox(bool	isShow)
		{
			isShowEventMessageBox = isShow;
		}
		
		/// <summary>
		/// Replaces key, rank and count together; neither display flag changes.
		/// </summary>
		public	void	ChangeInfo(string _eventBandKey, long	_eventBandRank, long _eventBandCount)
		{
			eventBandKey		= _eventBandKey;
			eventBandRank		= _eventBandRank;
			eventBandCount		= _eventBandCount;
		}
	}
}
