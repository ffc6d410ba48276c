using UnityEngine;

public class GolfGameSystem : GameSystemBase
{
	public static GolfGameSystem Instance
	{
		get { return (GolfGameSystem)m_instance; }
	}

	protected override void OnInit()
	{
	}

	/// <summary>
	/// A hole-in-one streak counts as the combo: holeInOneCount 0 scores without touching it.
	/// </summary>
	public void AddGolfScore(float score, bool isFeverUp, int holeInOneCount)
	{
		bool isCombo = holeInOneCount > 0;
		if (isCombo)
			Combo = holeInOneCount - 1;

		SettingCombo();
		AddScore(score, 0, isCombo, isFeverUp);
	}

	public void MyAddBalloonScore(float score)
	{
		AddBalloonScore(score);
	}
}
