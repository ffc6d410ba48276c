using UnityEngine;

/// <summary>
/// Clay shooting in-game UI: the bomb lock gauge and the item display.
/// </summary>
public class ClayUI : MonoBehaviour
{
  public UIIngameTournament uiIngameTournament;
  public GameObject fireLock;			// shown while a bomb locks the gun
  public UISlider fireLockSlider;		// remaining lock time, 1 down to 0

  public void Init()
  {
    fireLock.SetActive(false);
  }

  void Update()
  {
    bool isLock = ClayGameSystem.Instance.IsFireLock;
    if(fireLock.activeSelf != isLock)
    {
      fireLock.SetActive(isLock);
    }

    if(isLock)
    {
      fireLockSlider.sliderValue = (ClayGameSystem.Instance.ClayFireLockEndTime - ClayGameSystem.Instance.CurrentTime) / ClayDefine.fire_lock_time;
    }
  }

  public void PlayItem(CommonDefine.ItemType itemType)
  {
    uiIngameTournament.PlayItem(itemType);
  }
}
