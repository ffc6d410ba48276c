/*
 * Holds a band's key, name, image URL, member count and guild or school flags, readable only
 * through properties; the fields are protected so a subclass can fill them in its own constructor.
 */
using System;

public class Band
{
	/// <summary>
	/// Leaves every field at its default, so IsValid is false.
	/// </summary>
	public Band() { }
	public Band(string bandKey, string name, string imageUrl, int memberCount, bool isGuildBand, bool isSchoolBand)
	{
		m_bandKey = bandKey;
		m_name = name;
		m_imageUrl = imageUrl;
		m_memberCount = memberCount;
		m_isGuildBand = isGuildBand;
		m_isSchoolBand = isSchoolBand;
	}

	// Property
	public bool IsValid
	{
		// A band counts as valid only when its key is non-null and non-empty; other fields are not
		// checked.
		get
		{
			return !String.IsNullOrEmpty(m_bandKey);
		}
	}
	public string BandKey
	{
		get
		{
			return m_bandKey;
		}
	}
	public string Name
	{
		get
		{
			return m_name;
		}
	}
	public string ImageUrl
	{
		get
		{
			return m_imageUrl;
		}
	}
	public int MemberCount
	{
		get
		{
			return m_memberCount;
		}
	}
	public bool IsGuildBand
	{
		get
		{
			return m_isGuildBand;
		}
	}
	public bool IsSchoolBand
	{
		get
		{
			return m_isSchoolBand;
		}
	}

	// Protected OR Private
	protected string m_bandKey;
	protected string m_name;
	protected string m_imageUrl;
	protected int m_memberCount;
	protected bool m_isGuildBand;
	protected bool m_isSchoolBand;
}
