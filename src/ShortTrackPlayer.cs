/*
 * Drives the player-controlled skater during a short-track race: it loads an equipment model, runs
 * a start phase and then a play phase each frame, and keeps effects and UI following the skater.
 * Start loads the model first, then builds the invincibility and animation helpers from it.
 * UpdateStart hands over to UpdatePlay by assigning m_updateState. Both phases read the track path
 * at m_realPosition.x to get a pivot, rotation and curve factor. The lateral offset
 * m_realPosition.y is applied perpendicular to that path. Fever state drives invincibility, a
 * shared scale ramp (m_scaleTime) and the force effect.
 */
using UnityEngine;

public class ShortTrackPlayer : ShortTrackSkater
{
	public bool autoMode = false;
	public ParticleSystem iceShineEffect = null;
	public GameObject forceEffect;
	public GameObject uiPassing;
	public GameObject uiComboTime;
	
	public AudioClip oneRoundAudio;
	public AudioClip feverAudio;
	
	Vector3 m_curveDragPos = Vector3.zero;
	float m_scaleTime = 0f;
	
	int m_currDragCount = 0;
	int m_targDragCount = 0;

	bool m_roundCheck = false;
	
	Animation m_uiPassingAnimation;
	
	protected override void LateUpdate()
	{
		base.LateUpdate();
		
		/// AudioPlayer
		if(isPlayer)
		{
			// Footstep audio for start and straight animations plays once per half animation
			// cycle: with m_moveSwitch 0 it plays clip 0 while t is below 0.5, then waits for t at
			// or above 0.5 to play clip 1 and flip back.
			switch(m_animationControl.CurrentAnimationType())
			{
			case AnimType.Start:
			case AnimType.Straight:
				float t = m_animationControl.CurrentAnimationTimeRate();
				if(m_moveSwitch == 0 && t < 0.5f)
				{
					PlayAudio(audioClip, m_moveSwitch);
					m_moveSwitch = 1-m_moveSwitch;
				}
				else if(m_moveSwitch == 1 && t>= 0.5f)
				{
					PlayAudio(audioClip, m_moveSwitch);
					m_moveSwitch = 1-m_moveSwitch;
				}
				break;
			}
		}
		
		// Only the camera's yaw is copied, so the combo UI turns with the camera but stays
		// upright.
		if(uiComboTime != null)
		{
			Vector3 eulerAngles = ShortTrackGameSystem.Instance.CameraMain.transform.rotation.eulerAngles;
			eulerAngles.x = 0;
			eulerAngles.z = 0;
			uiComboTime.transform.rotation = Quaternion.Euler(eulerAngles);
		}
	}
	
	void Start()
	{
		if( m_isStart == false )
		{
			// Equipment must load first, because SetInvincible reads the m_resource it creates.
			OnInitEquipment();
			SetInvincible();
			
			iceShineEffect.Stop();
			
			// Only the first child of uiPassing that has an Animation is used by OverTake.
			foreach( Transform t in uiPassing.transform)
			{
				if(t.GetComponent<Animation>() != null)
				{
					m_uiPassingAnimation = t.animation;
					break;
				}
			}
			
			m_isStart = true;
		}
	}

	protected override void UpdateStart()
	{
		// The block runs only on the first frame after entering this state.
		if(m_prevUpdateState != m_updateState)
		{
			m_prevUpdateState = m_updateState;
			
			CurrentState = ShortTrackDefine.SkaterState.Start;
			if( m_animationControl != null )
			{
				m_animationControl.Play(AnimType.Start, AnimType.None, true);
			}			
			
			iceShineEffect.Play();
		}
		
		UpdateForce();
		
		/// 스피드 갱신
		m_prevCurve = m_currCurve;
		ShortTrackGameSystem.Instance.TrackPath.GetPath(m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve);
		IsCurve = ( m_currCurve >= 0.4f );	
		// Play begins at the first curve (curve factor at least 0.4), once x reaches 55 (25 + 30),
		// or at max fever; the rest of this frame still runs start logic.
		if(IsCurve || (m_realPosition.x - 25f ) >= 30f || ShortTrackGameSystem.Instance.IsMaxFever )
		{
			m_updateState = UpdatePlay;
		}
		
		if(InputHelper.IsPressed || autoMode)
		{
			// Acceleration is added per frame without deltaTime, while deceleration is scaled by
			// deltaTime times 5.
			ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetAcceleration());
		}
		else
		{
			ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetDeceleration() * Time.deltaTime * 5f);
		}
		
		m_realPosition.x += Time.deltaTime * this.Speed;
		// Wrapping past the track length keeps x within one lap and counts the lap.
		if(m_realPosition.x > ShortTrackGameSystem.Instance.TrackPath.TotalDistance)
		{
			m_realPosition.x -= ShortTrackGameSystem.Instance.TrackPath.TotalDistance;
			Count++;
		}
		
		if(m_realPosition.y <= 0.5f)
		{
			m_realPosition.y = 0.5f;
		}
		// The lane target stays between half the skater radius and the track width.
		m_sideTarget = Mathf.Clamp(m_sideTarget, radius * 0.5f, ShortTrackDefine.GetTrackWidth());
		
		m_realPosition.y = Mathf.Lerp(m_realPosition.y, m_sideTarget, Time.deltaTime);
		Speed = Mathf.Lerp(Speed, ShortTrackGameSystem.Instance.MaxSpeed,Time.deltaTime);
		
		// The lateral offset is applied along the path's right vector from the pivot, then the
		// transform eases toward it at 15 times deltaTime.
		m_position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
		transform.position = Vector3.Lerp(transform.position,m_position,Time.deltaTime * 15f);
		transform.rotation = Quaternion.Slerp(transform.rotation,m_rotation,Time.deltaTime * 15f);
		
		UpdateIceShineEffect();
		UpdateForceEffect();
		UpdateUiPassing();
	}

	protected override void UpdatePlay()
	{
		if(m_prevUpdateState != m_updateState)
		{
			m_prevUpdateState = m_updateState;
			
			CurrentState = ShortTrackDefine.SkaterState.Play;
			if( m_animationControl != null )
			{
				if(IsCurve)
				{
					m_animationControl.Play(AnimType.Curve, AnimType.None, true);
					PlayAudio(audioClip, 5);
				}
				else
				{
					m_animationControl.Play((IsFever) ? AnimType.Start : AnimType.Straight, AnimType.None, true);
				}
			}
		}
		
		/// fever 이면 무적이다.
		if(m_prevFever != ShortTrackGameSystem.Instance.IsMaxFever)
		{
			// Only the switch into max fever restarts the invincibility effect; Update(0f) applies
			// its first state at once.
			m_prevFever = ShortTrackGameSystem.Instance.IsMaxFever;
			if(m_prevFever)
			{
				m_invincible.Stop();
				m_invincible.Play(1f, 30f, Misc.Invincible.Type.Material);
				m_invincible.Update(0f);
				
				if(m_animationControl.CurrentAnimationType() ==  AnimType.Straight )
				{
					m_animationControl.Play(AnimType.Start, AnimType.None, true);
				}
				
				if(feverAudio !=  null)
				{
					AudioManager.Instance.PlayAudioClip(feverAudio);
				}
			}
		}
		
		// The invincibility timer advances only outside max fever, so it holds still during fever.
		if(!m_prevFever && m_invincible != null)
		{
			m_invincible.Update(Time.deltaTime);
		}
		
		UpdateForce();
		m_prevCurve = m_currCurve;
		ShortTrackGameSystem.Instance.TrackPath.GetPath(m_realPosition.x, ref m_pivot, ref m_rotation, ref m_currCurve);
		IsCurve = ( m_currCurve >= 0.4f );
		// Entering a curve plays clip 3 and leaving one plays clip 6; neither restarts if it is
		// already playing.
		if(IsPrevCurve != IsCurve)
		{
			IsPrevCurve = IsCurve;
			
			if( m_animationControl != null )
			{
				if(IsCurve)
				{
					m_animationControl.Play(AnimType.Curve, AnimType.None, true);
					if(!IsPlayAudio(audioClip, 3))
					{
						PlayAudio(audioClip, 3);
					}
				}
				else
				{
					m_animationControl.Play((IsFever) ? AnimType.Start : AnimType.Straight,
											AnimType.None, true);
					if(!IsPlayAudio(audioClip, 6))
					{
						PlayAudio(audioClip, 6);
					}
				}
			}
		}
		
		if(IsFever)
		{
			if(IsCurve)
			{
				UpdateCentrifugalForce(1);
			}
			UpdateCentripetalForce(2);
			
			if(InputHelper.IsPressed)
			{
				ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetAcceleration());
			}
			else
			{
				ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetDeceleration() * Time.deltaTime * 5f);
			}
		}
		else
		{
			if(IsCurve)
			{
				UpdateCentrifugalForce(1f);
				if(autoMode)
				{
					UpdateCentripetalForce(2f);
				}
				
				if(ShortTrackGameSystem.Instance.IsDragMode)
				{
					if(InputHelper.IsPress)
					{
						// dis is movement since the previous pressed frame, because m_curveDragPos
						// is refreshed below every pressed frame.
						Vector3 dis = InputHelper.TouchPos - m_curveDragPos; 
						if(5f < Mathf.Abs(dis.x) || 5f < Mathf.Abs(dis.y))
						{
							UpdateCentripetalForce(2f);
							
							m_currDragCount++;
							// Clip 5 plays once the count passes the last mark by more than 5:
							// from 0 it plays at the 6th moving frame, then at the 12th.
							if(m_targDragCount + 5 < m_currDragCount)
							{
								m_targDragCount = m_currDragCount;
								PlayAudio(audioClip, 5);
							}
						}
						m_curveDragPos = InputHelper.TouchPos;
					}
					else
					{
						// Releasing resets both counters, so each drag starts counting from zero.
						m_targDragCount = m_currDragCount = 0;
					}
				}
				else
				{
					if(InputHelper.IsPressed)
					{
						// Outside drag mode, holding the press during a curve applies centripetal
						// force with 360f.
						UpdateCentripetalForce(360f);
					}
				}
			}
			else
			{
				if(InputHelper.IsPressed || autoMode)
				{
					ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetAcceleration());
				}
				else
				{
					ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetDeceleration() * Time.deltaTime * 5f);
				}
			}
		}
		
		/// judgement
		if(CentrifugalType != ShortTrackDefine.JudgmentType.None)
		{
			switch(CentrifugalType)
			{
			case ShortTrackDefine.JudgmentType.Miss:
				ShortTrackGameSystem.Instance.AddSpeed(-ShortTrackDefine.GetAcceleration());
				break;
			case ShortTrackDefine.JudgmentType.Good:
				ShortTrackGameSystem.Instance.AddSpeed(0);
				break;
			case ShortTrackDefine.JudgmentType.Perfact:
				ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetAcceleration());
				break;
			case ShortTrackDefine.JudgmentType.Excellant:
				ShortTrackGameSystem.Instance.AddSpeed(ShortTrackDefine.GetAcceleration() * 2);
				break;
			}
			
			CentrifugalType = ShortTrackDefine.JudgmentType.None;
		}
		
		/// 앞 방향 진행은 기본
		m_realPosition.x += Time.deltaTime * this.Speed;
		if(m_realPosition.x > ShortTrackGameSystem.Instance.TrackPath.TotalDistance)
		{
			m_realPosition.x -= ShortTrackGameSystem.Instance.TrackPath.TotalDistance;
			
			// The lap sound is deferred until the skater is 25 units past the line, and
			// m_roundCheck makes it play once per lap.
			m_roundCheck = true;
			this.Count++;
		}
		
		/// 첫번째 라운드
		if(m_roundCheck)
		{
			if(25f <= m_realPosition.x)
			{
				/// audio
				if(oneRoundAudio != null)
				{
					AudioManager.Instance.PlayAudioClip(oneRoundAudio);
				}
				
				m_roundCheck = false;
			}
		}
		
		/// 좌우진행, 속도 갱신
		if(m_realPosition.y <= 0.5f)
		{
			m_realPosition.y = 0.5f;
		}
		m_sideTarget = Mathf.Clamp(m_sideTarget, 0.5f, ShortTrackDefine.GetTrackWidth());
		
		// On curves, outer lanes lose speed with the square of lane position: at full track width
		// the gap is 0.6 of MaxSpeed, so the target is 0.4 of MaxSpeed; at half width the gap is
		// 0.15.
		float gap = ShortTrackGameSystem.Instance.MaxSpeed * (0.6f * ((m_realPosition.y/ShortTrackDefine.GetTrackWidth()) * (m_realPosition.y/ShortTrackDefine.GetTrackWidth())));
		if(m_currCurve == 0f)
		{
			gap = 0f;
		}
		// The body tilts by tileAngle and turns up to -45 degrees about up in proportion to the
		// curve factor.
		Quaternion curveRotation = Quaternion.AngleAxis((this.tileAngle * m_currCurve), Vector3.forward);
		Quaternion faceRotation = Quaternion.AngleAxis(-45f * m_currCurve, Vector3.up);
		
		m_realPosition.y = Mathf.Lerp(m_realPosition.y, m_sideTarget, Time.deltaTime);
		Speed = Mathf.Lerp(Speed, ShortTrackGameSystem.Instance.MaxSpeed - gap,Time.deltaTime);
		
		m_position = m_pivot + m_rotation * Vector3.right * m_realPosition.y;
		transform.position = Vector3.Lerp(transform.position,m_position,Time.deltaTime * 15f);
		transform.rotation = Quaternion.Slerp(transform.rotation,m_rotation * curveRotation * faceRotation,Time.deltaTime * 15f);
		
		SetFeverScale();
		UpdateIceShineEffect();
		UpdateForceEffect();
		UpdateUiPassing();
		UpdateUiComboTime();
	}
	
	/// <summary>
	/// After finishing, invincibility and fever scaling keep animating.
	/// </summary>
	protected override void UpdateFinish()
	{
		base.UpdateFinish();
		
		if(m_invincible != null)
		{
			m_invincible.Update(Time.deltaTime);
		}
		
		SetFeverScale();
	}

	public override void Finish ()
	{
		base.Finish ();
		
		if(iceShineEffect != null)	iceShineEffect.Stop();
		if(forceEffect != null)	forceEffect.SetActive(false);
	}

	void SetFeverScale()
	{
		// m_scaleTime ramps up over one second of fever and back down over one second.
		if(IsFever)
			m_scaleTime = Mathf.Clamp01(m_scaleTime + Time.deltaTime);
		else
			m_scaleTime = Mathf.Clamp01(m_scaleTime - Time.deltaTime);
		// Model, shadow and collision radius all grow to double size together along the same eased
		// ramp.
		transform.localScale = Vector3.Lerp(m_basicScale, m_basicScale * 2f, Misc.easeInOutQuad(0f, 1f, m_scaleTime));
		m_shadow.transform.localScale = Vector3.Lerp(m_basicScaleShadow, m_basicScaleShadow * 2f, Misc.easeInOutQuad(0f, 1f, m_scaleTime));
		radius = Mathf.Lerp(m_basicRadius, m_basicRadius * 2f, Misc.easeInOutQuad(0f, 1f, m_scaleTime));
	}
	
	protected void SetInvincible()
	{
		m_invincible = new InvincibleAdd();
		// Without a loaded model, no materials are registered and no animation controller is
		// created here.
		if( m_resource == null )
			return;
		m_invincible.SetObject( m_resource );
		
		/// animation
		Animation[] animations = m_resource.GetComponentsInChildren<Animation>();
		// The first Animation found drives the skater and starts with the Ready clip.
		if( animations.Length > 0 )
		{
			m_animationControl = new AnimationControl();
			m_animationControl.SetObject( animations[0] );
			
			m_animationControl.Play(AnimType.Ready, 
									AnimType.None, 
									true);
		}
		
		// Materials from both skinned and plain mesh renderers are registered so the invincibility
		// effect reaches the whole model.
		SkinnedMeshRenderer[] skins = m_resource.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer mesh in skins)
		{
			m_invincible.AddMaterial(mesh.material );
		}
		
		MeshRenderer[] meshs = m_resource.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mesh in meshs)
		{
			m_invincible.AddMaterial( mesh.material );
		}
	}
	
	public override void Dodge()
	{
		if(!IsPlayAudio(audioClip, 2))
		{
			PlayAudio(audioClip, 2);
		}
	}
	
	public override void Push()
	{
		if(!IsPlayAudio(audioClip, 4))
		{
			PlayAudio(audioClip, 4);
		}
	}
	
	public override void OverTake()
	{
		if(m_uiPassingAnimation == null)
			return;

		m_uiPassingAnimation.Play("ShortTrack_Passing");
	}
	
	void UpdateIceShineEffect()
	{
		if(iceShineEffect == null)
			return;
		
		iceShineEffect.transform.position = _position + Vector3.up * 0.1f;
		// Rotating 180 degrees about up turns the ice shine to face backward relative to the
		// skater.
		iceShineEffect.transform.rotation = Quaternion.AngleAxis(180, Vector3.up) * RefRotation;
	}
	
	void UpdateForceEffect()
	{
		if(forceEffect == null)
			return;
		
		// The force effect is visible only during fever, and its scale grows from 2 to 4 along the
		// same ramp as the body.
		forceEffect.SetActive(IsFever);
		
		float gap = 1f + Misc.easeInOutQuad(0f, 1f, m_scaleTime);
		
		// The offset is in the skater's frame: 0.75 up and 0.85 behind.
		forceEffect.transform.position = _position + RefRotation * new Vector3(0f, 0.75f, -0.85f);
		forceEffect.transform.rotation = RefRotation * Quaternion.AngleAxis(90, Vector3.right);
		forceEffect.transform.localScale = Vector3.one * 2f * gap;
	}
	
	
	void UpdateUiPassing()
	{
		if(uiPassing == null)
			return;
		
		Vector3 eulerAngles = ShortTrackGameSystem.Instance.CameraMain.transform.rotation.eulerAngles;
		float gap = 1f + Misc.easeInOutQuad(0f, 1f, m_scaleTime);
		// The passing UI sits one unit behind, 2 times gap up and 1.5 times gap to the right, so
		// it moves outward as the skater grows; it uses the full camera rotation.
		Vector3 pos = _position + RefRotation * -Vector3.forward + RefRotation * Vector3.up * gap * 2f;
		
		uiPassing.transform.position = pos + RefRotation * Vector3.right * 1.5f * gap;
		uiPassing.transform.rotation = Quaternion.Euler(eulerAngles);
	}
	
	void UpdateUiComboTime()
	{
		
	}
	
	protected virtual void OnInitEquipment()
	{
		InitEquipment();
	}
	
	void InitEquipment()
	{
		Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
		
		string assetName = "";
		
		if(equipment == null)
		{
			// With no equipment selected, the default ShortTrack asset path is used.
			assetName = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.ShortTrack);
		}
		else
		{
			assetName = EquipmentResources.Instance.GetAssetFullPath(equipment.EquipmentInfoData.AssetID);
		}
		
		AssetBundle assetBundle = AssetBundle.CreateFromFile(assetName);
        if(assetBundle != null)
        {
			GameObject resource = (GameObject)Object.Instantiate( assetBundle.Load("equip") );
			if(resource == null)
			{
				return;
			}
			
			// The prefab's local position and scale are saved before reparenting and then
			// restored, so they are kept relative to the skater; rotation is then reset.
			Vector3 localPosition = resource.transform.localPosition;
			Vector3 scale = resource.transform.localScale;
			resource.transform.parent = transform;
			resource.transform.localPosition = localPosition;
			resource.transform.localScale = scale;
			resource.SetActive(true);
			m_resource = resource;
			m_resource.transform.localRotation = Quaternion.identity;
			
			// Unload(false) frees the bundle but keeps the instantiated model.
			assetBundle.Unload( false );
        }
	}
}
