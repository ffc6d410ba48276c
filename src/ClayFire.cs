/*
 * Turns player input into shots. Each frame during play it asks the equipped ClayGun whether its
 * cooldown allows a shot. It then aims its own transform at the touch point and hits every active
 * registered target whose screen position lies within the hit radius. The gun is loaded from an
 * asset bundle in Start, and targets can only be hit after SetTarget or SetTargets registers them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClayFire : MonoBehaviourObject
{
  private List<ClayTarget> m_vTargets = new List<ClayTarget>();
  public Camera gameCamera;
  public Camera uiCamera;
  public GameObject[] CloudMove;
  private ClayGun m_clayGun;

  private void Awake()
  {
    if (!(this.gameCamera == null))
      return;
    this.gameCamera = Camera.main;
  }

  private void Start()
  {
    this.InitEquipment();
  }

  private void Update()
  {
    if (ClayGameSystem.Instance.IsPlaying)
    {
      if (InputHelper.IsPressed)
      {
        // Reading Pressed or Press restarts the gun's cooldown when it returns true, so each is
        // read only after its input check passes.
        if (this.m_clayGun.Pressed)
          this.Shot(InputHelper.TouchPos);
      }
      else if (InputHelper.IsPress && this.m_clayGun.Press)
        this.Shot(InputHelper.TouchPos);
    }
    // Clouds drift even when not playing; CloudMove needs at least three entries.
    this.CloudMove[0].transform.Translate(Vector3.right * Time.deltaTime * 0.3f);
    this.CloudMove[1].transform.Translate(Vector3.right * Time.deltaTime * 0.2f);
    this.CloudMove[2].transform.Translate(Vector3.right * Time.deltaTime * 0.15f);
  }

  private void InitEquipment()
  {
    Equipment gameEquipment = EquipmentManager.Instance.GetCurrentGameEquipment();
    string path;
    // With no equipment chosen, the game's default gun asset is loaded.
    if (gameEquipment == null)
      path = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.ClayShooting);
    else
      path = EquipmentResources.Instance.GetAssetFullPath(gameEquipment.EquipmentInfoData.AssetID);
    AssetBundle assetBundle = AssetBundle.CreateFromFile(path);
    GameObject gameObject = (GameObject) Object.Instantiate(assetBundle.Load("equip"));
    gameObject.transform.parent = this._transform;
    gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    this.m_clayGun = gameObject.GetComponent<ClayGun>();
    // Unload(false) frees the bundle but keeps the instantiated gun alive.
    assetBundle.Unload(false);
  }

  private void Shot(Vector3 pos)
  {
    if (!ClayGameSystem.Instance.IsPlaying)
      return;
    // A tap that lands on a collider in the GUI layer counts as a UI press and fires nothing.
    if (Physics.Raycast(this.uiCamera.ScreenPointToRay(pos), 10000f, 1 << LayerMask.NameToLayer("GUI")))
      return;
    Vector3 vector3 = pos;
    // A far depth puts the world point along the tap's ray, so local forward is turned toward
    // where the player aimed.
    vector3.z = 5000f;
    Vector3 from = this.gameCamera.ScreenToWorldPoint(vector3) - this._position;
    this._transform.localRotation = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, 1f), from);
    Queue<ClayTarget> clayTargetQueue = new Queue<ClayTarget>();
    using (List<ClayTarget>.Enumerator enumerator = this.m_vTargets.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        ClayTarget current = enumerator.Current;
        if (current.IsPlaying)
        {
          Vector3 position = this.gameCamera.WorldToScreenPoint(current._position);
          // The target's depth is zeroed so only screen distance counts. A 160-pixel radius with
          // hitDistanceRatio 1.5 accepts taps up to 240 pixels away.
          position.z = 0.0f;
          if ((double) ClayDefine.ShotCheckDistance * (double) current.hitDistanceRatio >= (double) Vector3.Distance(pos, position))
            clayTargetQueue.Enqueue(current);
        }
      }
    }
    // Targets are gathered first so the miss or hit response is decided once per shot; several
    // targets in range still play one hit sound.
    if (clayTargetQueue.Count == 0)
      ClayGameSystem.Instance.FailedFire();
    else
      this.m_clayGun.PlayHit(ClayGameSystem.Instance.IsMaxFever);
    using (Queue<ClayTarget>.Enumerator enumerator = clayTargetQueue.GetEnumerator())
    {
      while (enumerator.MoveNext())
        enumerator.Current.Hit();
    }
    // The shot effect plays whether or not anything was hit.
    this.m_clayGun.PlayShot(ClayGameSystem.Instance.IsMaxFever);
  }

  public void SetTargets(ClayTarget[] targets)
  {
    // There is no duplicate check, so a target added twice is hit twice by one shot.
    this.m_vTargets.AddRange(targets);
  }

  public void SetTarget(ClayTarget target)
  {
    this.m_vTargets.Add(target);
  }
}
