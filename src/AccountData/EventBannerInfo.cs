/*
 * Holds event banner state: a display switch set on its own, plus a banner-exists flag and URL set
 * together.
 */
using UnityEngine;

namespace AccountData
{
	public class EventBannerInfo
	{
		// 이벤트 배너
		public	bool	isEventOn;			// 이벤트 배너보여줄틴가 게이머니저 정보 받아오기
		public	bool	isHaveEventBanner;	// 이베트 배너 이미지가 있는가
		public	string	eventBannerUrl;
		
		public	EventBannerInfo()
		{
			Init();
		}

		public	void	Init()
		{
			eventBannerUrl			= string.Empty;
			isEventOn				= false;
			isHaveEventBanner		= false;
		}
		
		public	void	SetEventSwitch(bool	isShow)
		{
			isEventOn = isShow;
		}
		
		/// <summary>
		/// Sets the flag and URL as a pair; the display switch is left unchanged.
		/// </summary>
		public	void	SetEventInfo(bool _isHaveEventBanner, string	_eventBannerUrl)
		{
			isHaveEventBanner	= _isHaveEventBanner;
			eventBannerUrl		= _eventBannerUrl;
		}
	}
}
