// Stand-in for Unity Standard Assets (Image Effects): ColorCorrectionCurves. Nothing is rendered here; the curves are only held. Written for this project from the game's calls; not Unity's code.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour
{
	// Fields, not properties: callers pass them by ref.
	public AnimationCurve redChannel = Identity();
	public AnimationCurve greenChannel = Identity();
	public AnimationCurve blueChannel = Identity();

	// The image effect would rebuild its lookup textures from the curves; there is no image to correct.
	public void UpdateParameters() { }

	// A straight line from (0,0) to (1,1).
	static AnimationCurve Identity()
	{
		AnimationCurve curve = new AnimationCurve();
		curve.AddKey(Key(0f));
		curve.AddKey(Key(1f));
		return curve;
	}

	static Keyframe Key(float t)
	{
		Keyframe k = new Keyframe();
		k.time = t;
		k.value = t;
		k.inTangent = 1f;
		k.outTangent = 1f;
		return k;
	}
}
