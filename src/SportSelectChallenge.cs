using UnityEngine;

/// <summary>
/// The challenged friend's panel shown above the sport list in challenge mode, in place of the
/// total rank.
/// </summary>
public class SportSelectChallenge : MonoBehaviourObject
{
	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelRecord;
	public UITexture texProfile;

	public void Play(string name, int level, string record, Texture profile)
	{
		labelName.text = name;
		labelLevel.text = Localization.instance.Get("Level", level);
		labelRecord.text = record;

		texProfile.enabled = (profile != null);
		texProfile.mainTexture = profile;
	}
}
