/// <summary>
/// Named slots of BoxingMainGame.m_snd. BoxingEnemy plays the other slots by number: 0-2 robot
/// damage voices, 4 the woman's slap, 8 knock-down, 9 and 10 left and right hits, 13 the uppercut
/// hit, 15-17 the woman's angry voices. So m_snd holds 18 clips.
/// </summary>
public enum SoundTable
{
	VERSUS_IN				= 3,
	REVENGER_HIT			= 5,
	COIN_GET				= 6,
	FEVER_TIME_CHARGE		= 7,
	PUNCHINGBAG_PUNCH2		= 11,
	PUNCHINGBAG_PUNCH3		= 12,
	PUNCHINGBAG_BIG			= 14,
}
