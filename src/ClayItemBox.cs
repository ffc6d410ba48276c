/*
 * An item box that, when shot, applies its item through the base class and plays its optional
 * effect at the box's position.
 */
using UnityEngine;

public class ClayItemBox : ItemBoxBase
{
  public ParticleSystem itemBoxEffect;

  protected override void OnPlay()
  {
  }

  protected override void OnStop()
  {
  }

  public void Hit()
  {
    this.DoItem();
    if (!(this.itemBoxEffect != null))
      return;
    this.itemBoxEffect.transform.position = this._position;
    this.itemBoxEffect.Play();
  }
}
