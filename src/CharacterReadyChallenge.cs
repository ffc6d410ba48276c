/*
 * Fills one challenge entry with a name, a score string and a photo texture, exactly as passed in.
 */
using UnityEngine;

public class CharacterReadyChallenge : MonoBehaviourObject
{
    public UILabel labelName;
    public UILabel labelScore;
    public UITexture texPhoto;

    public void Play(string _name, string _recode, Texture _photo)
    {
        labelName.text = _name;
        labelScore.text = _recode;
        texPhoto.mainTexture = _photo;
    }
}
