using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the BAND posting link of each posting kind, read at boot from the posting list.
/// </summary>
public class BandInfoManager
{
	////////////////////////////////////////////////////////////////////////////////////////

	private Dictionary<CommonDefine.BandPostingUrlType, string> m_dictBandPostingUrl = new Dictionary<CommonDefine.BandPostingUrlType, string>();

	////////////////////////////////////////////////////////////////////////////////////////

	private static BandInfoManager m_instance = null;

	public static BandInfoManager Instance
	{
		get {
			if (m_instance == null) {
				m_instance = new BandInfoManager();
			}
			return m_instance;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Sets the link of a posting kind; a later list replaces the earlier link.
	/// </summary>
	public void AddBandPostingUrl(CommonDefine.BandPostingUrlType urlType, string url)
	{
		m_dictBandPostingUrl[urlType] = url;
	}
}
