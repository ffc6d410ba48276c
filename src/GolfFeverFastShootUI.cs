using UnityEngine;

/// <summary>
/// Golf's max fever hint to shoot fast, in its tee-shot or its putting form.
/// </summary>
public class GolfFeverFastShootUI : MonoBehaviourObject
{
	public GameObject teeShot;
	public GameObject putting;

	public void Show(bool isTeeShot)
	{
		if (!_activeSelf)
			SetActive(true);

		teeShot.SetActive(isTeeShot);
		putting.SetActive(!isTeeShot);
	}

	public void Hide()
	{
		if (_activeSelf)
			SetActive(false);
	}
}
