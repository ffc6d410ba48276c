using UnityEngine;

/// <summary>
/// Maps game, grade, badge, reward and item enums to sprite names. Each table is indexed by the
/// enum's integer value, so entry order must follow the enum order.
/// </summary>
public class CommonSpriteName 
{
	/// <summary>
	/// Index 5 holds the SSS grade, one past Grade_C, so grade 5 resolves to "IconGradeSSS".
	/// </summary>
	private static readonly string[] s_characterGrades = {
	                                                      	"IconGradeSS",
	                                                      	"IconGradeS",
	                                                      	"IconGradeA",
	                                                      	"IconGradeB",
	                                                      	"IconGradeC",
															"IconGradeSSS"
															};

	private static readonly string[] s_equipGrade = {
	                                                	"IconGradeSS",
	                                                	"IconGradeS",
	                                                	"IconGradeA",
	                                                	"IconGradeB",
	                                                	"IconGradeC",
														"IconGradeSSS"
														};

	/// <summary>
	/// This table has 20 entries, which covers Game values 0 through Random (19). Index 0 is
	/// Game.All, which gets an empty name.
	/// </summary>
	private static readonly string[] s_spriteSportMainIcon = {	string.Empty,						// None
																"SportImgBaseBall",				// BaseBall
																"SportImgSoccer",				// Soccer
																"SportImgClay",					// ClayShooting
																"SportImgBowling",				// Bowling
																"SportImgBasketBall",			// Basketball
																"SportImgTennis",				// Tennis
																"SportImgDart",						// Dart
																"SportImgGolf",						// Golf
																"SportImgPocketBall",			// PocketBall
																"SportImgPark",						// Park
																"SportImgTableTennis",			// TableTennis
																"SportImgHurdle",				// Hurdle
																"SportImgAFootball",			// AfricanFootball
																"SportImgArchery",				// Archery
																"SportImgBoxing",				// Boxing
																"SportImgBobsleigh",			// Bobsleigh
																"SportImgFigure",				// Figure
																"SportImgShortTrack",			// ShortTrack
																"SportImgRandom"				// Random
															};
	
	/// <summary>
	/// This table ends at ShortTrack (18), so Game.Random resolves to an empty string here, unlike
	/// the main icon table.
	/// </summary>
	private static readonly string[] s_spriteSportSlotIcon = {	string.Empty,								// None
																"Profile_SportImgBaseBall",				// BaseBall
																"Profile_SportImgSoccer",				// Soccer
																"Profile_SportImgClay",					// ClayShooting
																"Profile_SportImgBowling",				// Bowling
																"Profile_SportImgBasketBall",			// Basketball
																"Profile_SportImgTennis",				// Tennis
																"Profile_SportImgDart",					// Dart
																"Profile_SportImgGolf",					// Golf
																"Profile_SportImgPocketBall",			// PocketBall
																"Profile_SportImgPark",					// Park
																"Profile_SportImgTableTennis",			// TableTennis
																"Profile_SportImgHurdle",				// Hurdle
																"Profile_SportImgAFootball",			// AfricanFootball
																"Profile_SportImgArchery",				// Archery
																"Profile_SportImgBoxing",				// Boxing
																"Profile_SportImgBobsleigh",			// Bobsleigh
																"Profile_SportImgFigure",				// Figure
																"Profile_SportImgShortTrack",			// ShortTrack
															};

	/// <summary>
	/// This also ends at ShortTrack, so Random and higher values get an empty name.
	/// </summary>
	private static readonly string[] s_spriteSportLevelUpIcon = {	string.Empty,								// None
																	"LevelupSportsIcon_SportImgBaseBall",				// BaseBall
																	"LevelupSportsIcon_SportImgSoccer",					// Soccer
																	"LevelupSportsIcon_SportImgClay",					// ClayShooting
																	"LevelupSportsIcon_SportImgBowling",				// Bowling
																	"LevelupSportsIcon_SportImgBasketBall",				// Basketball
																	"LevelupSportsIcon_SportImgTennis",					// Tennis
																	"LevelupSportsIcon_SportImgDart",					// Dart
																	"LevelupSportsIcon_SportImgGolf",					// Golf
																	"LevelupSportsIcon_SportImgPocketBall",				// PocketBall
																	"LevelupSportsIcon_SportImgPark",					// Park
																	"LevelupSportsIcon_SportImgTableTennis",			// TableTennis
																	"LevelupSportsIcon_SportImgHurdle",					// Hurdle
																	"LevelupSportsIcon_SportImgAFootball",				// AfricanFootball
																	"LevelupSportsIcon_SportImgArchery",				// Archery
																	"LevelupSportsIcon_SportImgBoxing",					// Boxing
																	"LevelupSportsIcon_SportImgBobsleigh",				// Bobsleigh
																	"LevelupSportsIcon_SportImgFigure",					// Figure
																	"LevelupSportsIcon_SportImgShortTrack",				// ShortTrack
																};

	private static readonly string[] s_spriteSpoortSmllIcon = {	string.Empty,						// None
																"SportSmallImgBaseBall",		// BaseBall
																"SportSmallImgSoccer",			// Soccer
																"SportSmallImgClay",			// Clay
																"SportSmallImgBowling",			// Bowling
																"SportSmallImgBasketBall",		// BasketBall
																"SportSmallImgTennis",			// Tennis
																"SportSmallImgDart",			// Dart
																"SportSmallImgGolf",			// Golf
																"SportSmallImgPocketBall",		// PocketBall
																"SportSmallImgPark",			// Park
																"SportSmallImgTableTennis",		// TableTennis
																"SportSmallImgHurdle",			// Hurdle
																"SportSmallImgAFootball",		// AFootball
																"SportSmallImgArchery",			// Archery
																"SportSmallImgBoxing",			// Boxing
																"SportSmallImgBobsleigh",		// Boblsleigh
																"SportSmallImgFigure",			// Figure
																"SportSmallImgShortTrack"		// ShortTrack
															};

	/// <summary>
	/// Indexed by GameBadgeType, where No = 0 maps to the empty entry.
	/// </summary>
	private static readonly string[] s_spriteSportBadge = { string.Empty,						// None
															"Icon_Recomand",					// 추천
															"Icon_Event",						// 이벤트
															"Icon_BonusScore",					// 시상품
															"Icon_Popular",						// 인기
															"Icon_New",							// New
														  };

	/// <summary>
	/// Indexed by the raw GiftItemID value. Only Stamina (1), GameMoney (2) and Cash (3) give a
	/// sprite name. Values 11 and above are past the end of the table and return empty.
	/// </summary>
	private static readonly string[] s_spriteGiftIcon = { string.Empty ,						// None
														  "ItemReward_Stamina",					// 스태미나
														  "ItemReward_Gold",					// 게임머니
														  "ItemReward_Diamond",					// 캐쉬
														  string.Empty,							// 기프트
														  string.Empty,							// 공용캐릭터
														  string.Empty,							// 장비
														  string.Empty,							// 이벤트 캐쉬
														  string.Empty,							// 장비 뽑기 티켓
														  string.Empty,							// 캐릭터 뽑기 티켓
														  string.Empty							// 패시브
														};

	/// <summary>
	/// The 19 entries follow SuperItemType 0..18. The sprite numbers are not in enum order, so
	/// reorder entries only together with the enum.
	/// </summary>
	private static readonly string[] s_superItemIcon = { string.Empty,							// None
														 "ItemSelect_Item4",					// 일반 - 떠나가라 코인 보너스
														 "ItemSelect_Item7",					// 일반 - 모든 풍선 점수 증가
														 "ItemSelect_Item10",					// 일반 - 모든 피버존 충전 비율 증가
														 "ItemSelect_Item14",					// 일반 - 추가 시간 증가
														 "ItemSelect_Item16",					// 일반 - 파이널 피버 추가 시간 보상

														 "ItemSelect_Item1",					// 강화 - 마지막 3초의 시간
														 "ItemSelect_Item12",					// 강화 - 시작과 동시에 피버 거리 즉시 충전
														 "ItemSelect_Item5",					// 강화 - 떠나가라 코인 보너스
														 "ItemSelect_Item8",					// 강화 - 모든 풍선 점수 증가
														 "ItemSelect_Item17",					// 강화 - 파이널 피버 추가 시간 보상 증가
														 "ItemSelect_Item18",					// 강화 - 콤보 보너스 증가

														 "ItemSelect_Item2",					// 유니크 - 마지막 3초의 시간
														 "ItemSelect_Item13",					// 유니크 - 시작과 동시에 피버 거리 즉시 충전
														 "ItemSelect_Item6",					// 유니크 - 떠나가라 코인 보너스
														 "ItemSelect_Item9",					// 유니크 - 모든 풍선 점수 증가
														 "ItemSelect_Item11",					// 유니크 - 모든 피버존 충전 비율 증가
														 "ItemSelect_Item14_1",					// 유니크 - 추가 시간 보상 증가
														 "ItemSelect_Item19",					// 유니크 - 콤보 보너스 증가
														};

	/// <summary>
	/// Rank is 1-based: 1 = gold, 2 = silver, 3 = bronze. Rank 0 and ranks above 3 return empty.
	/// </summary>
	private static readonly string[] s_rankMedalIcon = { string.Empty,							// None
														 "Medal_Gold",							// 금
														 "Medal_Silver",						// 은
														 "Medal_Bronze",						// 동
														};

	public static string GetCharacterGrade(int grade)
	{
		// Only the upper bound is checked, so callers must pass a non-negative grade.
		if (grade < s_characterGrades.Length)
			return s_characterGrades[grade];

		return string.Empty;
	}

	public static string GetEquipGrade(int grade)
	{
		if (grade < s_equipGrade.Length)
			return s_equipGrade[grade];

		return string.Empty;
	}

	public static string GetSportMainIcon(CommonDefine.Game game)
	{
		// Only the upper bound is checked, so the game value must be non-negative.
		if ((int)game < s_spriteSportMainIcon.Length)
			return s_spriteSportMainIcon[(int)game];

		return string.Empty;
	}

	public static string GetSportSlotIcon(CommonDefine.Game game)
	{
		if ((int)game < s_spriteSportSlotIcon.Length)
			return s_spriteSportSlotIcon[(int)game];

		return string.Empty;
	}

	public static string GetSportLevelUpIcon(CommonDefine.Game game)
	{
		if ((int)game < s_spriteSportLevelUpIcon.Length)
			return s_spriteSportLevelUpIcon[(int)game];

		return string.Empty;
	}

	public static string GetSportSmallIcon(CommonDefine.Game game)
	{
		if ((int)game < s_spriteSpoortSmllIcon.Length)
			return s_spriteSpoortSmllIcon[(int)game];

		return string.Empty;
	}

	public static string GetSportBadge(CommonDefine.GameBadgeType type)
	{
		if ((int)type < s_spriteSportBadge.Length)
			return s_spriteSportBadge[(int)type];

		return string.Empty;
	}

	public static string GetGiftIcon(CommonDefine.GiftItemID type)
	{
		// Gift types past the table's end fall through to an empty name rather than an error.
		if ((int)type < s_spriteGiftIcon.Length)
			return s_spriteGiftIcon[(int)type];

		return string.Empty;
	}

	public static string GetSuperItemIcon(CommonDefine.SuperItemType type)
	{
		if ((int)type < s_superItemIcon.Length)
			return s_superItemIcon[(int)type];

		return string.Empty;
	}

	public static string GetRankMedalIcon(int rank)
	{
		// Only the upper bound is checked, so the rank must be non-negative.
		if (rank < s_rankMedalIcon.Length)
			return s_rankMedalIcon[rank];

		return string.Empty;
	}

#region 남은 아이콘 입출력 처리 구문.

	public const string shopitem_gold			= "Shop_ItemGold";				// 게임머니 구매
	public const string shopitem_cash			= "Shop_ItemDiamond";			// 캐쉬 구매
	public const string shopitem_stamina		= "Shop_ItemStamina";			// 스태미나 구매

#endregion
	/// <summary>
	/// NewSale deliberately maps to an empty mark. Only New and Sale show text.
	/// </summary>
	private static readonly string[] s_conditionMark = { string.Empty			// None
														,"New"					// New
														,string.Empty			// No Sale
														,"HOT"					// Sale
														};

	public static string GetItemConditionMark(CommonDefine.StoreItemCondition type)
	{
		if ((int)type < s_conditionMark.Length)
			return s_conditionMark[(int)type];

		return string.Empty;
	}
}
