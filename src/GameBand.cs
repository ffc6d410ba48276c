/// <summary>
/// Extends a band with a game-side alias, level, point total and game member count, which, unlike
/// the base fields, can be changed later through the Change methods.
/// </summary>
public class GameBand : Band
{
	public GameBand(string bandKey, string name, string imageUrl, int memberCount, bool isGuildBand, bool isSchoolBand, string alias, int level, int point, int gameMemberCount)
	{
		// Base fields are set directly because the implicit base call runs Band's parameterless
		// constructor, which leaves them empty.
		m_bandKey = bandKey;
		m_name = name;
		m_imageUrl = imageUrl;
		m_memberCount = memberCount;
		m_isGuildBand = isGuildBand;
		m_isSchoolBand = isSchoolBand;

		m_alias = alias;
		m_level = level;
		m_point = point;
		m_gameMemberCount = gameMemberCount;
	}

	/// <summary>
	/// The Change methods store values unchecked, so a null alias or a negative level or point
	/// total is kept as given.
	/// </summary>
	public void ChangeAlias(string alias)
	{
		m_alias = alias;
	}
	public void ChangeLevel(int level)
	{
		m_level = level;
	}
	public void ChangePoint(int point)
	{
		m_point = point;
	}
	public void ChangeGameMemberCount(int memberCount)
	{
		m_gameMemberCount = memberCount;
	}

	// Property
	public string Alias
	{
		get
		{
			return m_alias;
		}
	}
	public int Level
	{
		get
		{
			return m_level;
		}
	}
	public int Point
	{
		get
		{
			return m_point;
		}
	}
	public int GameMemberCount
	{
		get
		{
			return m_gameMemberCount;
		}
	}

	// Private
	private string m_alias;
	private int m_level;
	private int m_point;
	private int m_gameMemberCount;
}
