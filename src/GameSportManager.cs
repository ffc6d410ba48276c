using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// How each sport appears in the sport select: its slot, its badge and whether the sport is in
/// service.
/// </summary>
public class GameSportManager
{
	private class SportBaseInfo
	{
		public int sportIndex;
		public CommonDefine.GameBadgeType badgeType;
		public CommonDefine.SportsServiceType serviceType;

		public SportBaseInfo(int _sportIndex, CommonDefine.GameBadgeType _badgeType, CommonDefine.SportsServiceType _serviceType)
		{
			sportIndex = _sportIndex;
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
		m_dictSportBaseInfo[game] = new SportBaseInfo(sportIndex, badgeType, serviceType);
	}

	/// <summary>
	/// NoService for a sport the server did not list.
	/// </summary>
	public CommonDefine.SportsServiceType GetServiceType(CommonDefine.Game game)
	{
		SportBaseInfo info = null;
		if (m_dictSportBaseInfo.TryGetValue(game, out info))
		{
			return info.serviceType;
		}
		return CommonDefine.SportsServiceType.NoService;
	}

	public CommonDefine.GameBadgeType GetGameBadgeType(CommonDefine.Game game)
	{
		SportBaseInfo info = null;
		if (m_dictSportBaseInfo.TryGetValue(game, out info))
		{
			return info.badgeType;
		}
		return CommonDefine.GameBadgeType.No;
	}

	/// <summary>
	/// The sport's place in the sport list; -1 for a sport the server did not list.
	/// </summary>
	public int GetSportIndex(CommonDefine.Game game)
	{
		SportBaseInfo info = null;
		if (m_dictSportBaseInfo.TryGetValue(game, out info))
		{
			return info.sportIndex;
		}
		return -1;
	}

	/// <summary>
	/// Every sport the server listed (the Random tile included), in no set order.
	/// </summary>
	public CommonDefine.Game[] GetGames()
	{
		return new List<CommonDefine.Game>(m_dictSportBaseInfo.Keys).ToArray();
	}
}
