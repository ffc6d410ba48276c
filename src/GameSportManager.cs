using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// How each sport appears in the sport select: its slot, whether the slot is special, its badge
/// and whether the sport is in service.
/// </summary>
public class GameSportManager
{
	private class SportBaseInfo
	{
		public int sportIndex;
		public bool isSpecialLine;
		public CommonDefine.GameBadgeType badgeType;
		public CommonDefine.SportsServiceType serviceType;

		public SportBaseInfo(int _sportIndex, bool _isSpecialLine, CommonDefine.GameBadgeType _badgeType, CommonDefine.SportsServiceType _serviceType)
		{
			sportIndex = _sportIndex;
			isSpecialLine = _isSpecialLine;
			badgeType = _badgeType;
			serviceType = _serviceType;
		}
	}

	Dictionary<CommonDefine.Game, SportBaseInfo> m_dictSportBaseInfo = new Dictionary<CommonDefine.Game, SportBaseInfo>();

	static GameSportManager m_instance = null;
	public static GameSportManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameSportManager();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// sportIndex is the sport's slot in the sport select. A sport added again replaces its info.
	/// </summary>
	public void AddSportBaseInfo(CommonDefine.Game game, int sportIndex, bool isSpecialLine, CommonDefine.GameBadgeType badgeType, CommonDefine.SportsServiceType serviceType)
	{
		m_dictSportBaseInfo[game] = new SportBaseInfo(sportIndex, isSpecialLine, badgeType, serviceType);
	}
}
