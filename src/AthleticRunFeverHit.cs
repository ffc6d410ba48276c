/*
 * Handles a click on a fever hit target: plays the hit effect, plays the camera-shot clip unless
 * it is already playing, and grades the click by parHitpos.delayTime. A delay below -0.6 sets
 * fever speed 1.5 with the Perfect camera and the LATE message. A delay from -0.6 up to -0.1 sets
 * 1.2 with the Greate camera and JUST. A later click changes only the camera random value. A
 * graded click also zeroes both delays and calls the hit-pos Stop.
 */
using UnityEngine;

public class AthleticRunFeverHit : MonoBehaviour {
    private AthleticRunHitPos parHitpos;
    private ParticleSystem HitEffect;
    
    public AthleticRunMasseText Messagetext;
    
    private void Awake() {
        parHitpos =  transform.root.GetComponent<AthleticRunHitPos>();
        HitEffect =  GetComponentInChildren<ParticleSystem>();
    }
    
    private void Start() {
        // Falls back to a scene object named HitPos when the root has no AthleticRunHitPos, and
        // retries the particle lookup.
        if(parHitpos == null) {
            parHitpos = GameObject.Find("HitPos").GetComponent<AthleticRunHitPos>();
        }
        
        if(HitEffect == null) {
            HitEffect = GetComponentInChildren<ParticleSystem>();
        }
    }
    
    private void OnClick() {
        HitEffect.Play();
        if(!AudioManager.Instance.IsPlaying(AthleticRunGameSystem.Instance.CameraShot))
            AudioManager.Instance.PlayAudioClip(AthleticRunGameSystem.Instance.CameraShot);
        
        
        
        // Order matters: -0.7 satisfies both tests but takes only this first branch, while -0.3
        // reaches the second.
        if(parHitpos.delayTime < -0.6f) {
            parHitpos.delayTime = 0f;
            parHitpos.Stop();

            AthleticRunGameSystem.Instance.GetFeverSpeed = 1.5f;
            AthleticRunGameSystem.Instance.GetFeverCameraType = AthleticRunGameSystem.FeverCamera.Perfect;
            AthleticRunGameSystem.Instance.GetUiDelayTime = 0f;
            Messagetext.CenterSuccess(AthleticRunMasseText.SuccessType.LATE);
        }
        else if(parHitpos.delayTime < -0.1f) {
            parHitpos.delayTime = 0f;
            parHitpos.Stop();

            AthleticRunGameSystem.Instance.GetFeverSpeed = 1.2f;
            AthleticRunGameSystem.Instance.GetFeverCameraType = AthleticRunGameSystem.FeverCamera.Greate;
            AthleticRunGameSystem.Instance.GetUiDelayTime = 0f;
            Messagetext.CenterSuccess(AthleticRunMasseText.SuccessType.JUST);


        }
        AthleticRunGameSystem.Instance.GetFeverCameraRand = 0;
    }

    
    
}
