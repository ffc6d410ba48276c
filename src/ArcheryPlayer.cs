/*
 * Drives the bow through a per-frame state machine held as a delegate: holding until a press
 * outside the GUI, drawing while the press lasts, aiming once drawing completes, and shooting on
 * release. Update does nothing until SetUp has supplied both cameras, and the state machine only
 * starts once StartObject mounts an arrow. Results are reported back through flags on the
 * ArcheryGameSystem singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArcheryPlayer : MonoBehaviourObject 
{
	enum State
	{
		None		= -1,
		Holding,
		Drawing,
		Aiming,
		Shooting,
	}
	delegate void UpdateState();

	public Camera uiCamera;
	public ParticleSystem particle;
	public AudioClip readyAudio;
	public AudioClip shootAudio;

	private ArcheryBow m_bow;
	private ArcheryCamera m_standardCamera;
	private ArcheryFollowCamera m_followCamera;
	/// <summary>
	/// The current state handler, called from Update; it is null after a shot until StartObject
	/// sets it again.
	/// </summary>
	private UpdateState m_updateState;
	private Vector3 m_touchPos;

	private State m_state;
	/// <summary>
	/// Draw amount fed to the bow, reset to zero on each entry into Holding or Drawing.
	/// </summary>
	private float m_shareValue;
	private bool m_isPress;
	/// <summary>
	/// Fever state captured when the arrow is mounted and passed along with the shot.
	/// </summary>
	private bool m_saveFever;
	
	/// <summary>
	/// False when no bow component was found.
	/// </summary>
	public bool IsArrow
	{
		get { return m_bow != null ? m_bow.IsArrow : false; }
	}

	void Awake()
	{
		m_state = State.Holding;
		m_updateState = null;
		particle.startSize = 0.5f;

		GameObject bow = _transform.Find("ArcheryBow").gameObject;
		if (bow != null)
			m_bow = bow.GetComponent<ArcheryBow>();
	}

	void Update () 
	{
		if (m_standardCamera == null || m_followCamera == null || m_bow == null)
			return;

		if (m_updateState != null)
			m_updateState();

		// The bow's hit point follows the standard camera's every frame, whatever the state.
		m_bow.HitPoint = m_standardCamera.HitPoint;
				
		if (m_state == State.Aiming)
		{
			// While aiming, the first frame or a new press only records the touch position; after
			// that, drag deltas move the camera.
			if (InputHelper.IsPressed || !m_isPress)			
			{
				m_touchPos = InputHelper.TouchPos;
				m_isPress = true;				
			}	
			else if (InputHelper.IsPress)
			{
				if (Camera.main != null)
				{
					// move camera
					Vector3 move = Camera.main.ScreenToViewportPoint(InputHelper.TouchPos - m_touchPos);
					move.z = 0.0f;

					// The viewport delta is scaled by DeltaTime*240, for example by a factor of 4
					// at a DeltaTime of 1/60.
					m_standardCamera.Move(move * ArcheryTimer.Instance.DeltaTime * 60.0f * 4.0f, 1.0f);
				}

				m_touchPos = Input.mousePosition;
				m_bow.Drawing(m_shareValue);
			}			
		}
		else
			m_isPress = false;		
	}	

	public void SetUp(ArcheryCamera standardCam, ArcheryFollowCamera followCam)
	{
		m_standardCamera = standardCam;
		m_followCamera = followCam;
	}

	public void StartObject(ArcheryArrow arrow)
	{
		m_bow.MountArrow(arrow);
		m_updateState = UpdateHolding;
		m_saveFever = ArcheryGameSystem.Instance.IsMaxFever;
	}

	public void UpdateHolding()
	{
		if (m_state != State.Holding)
		{
			if (readyAudio != null)
			{
				if (readyAudio.isReadyToPlay)
					AudioManager.Instance.StopAudioClip(readyAudio);
			}

			m_state = State.Holding;
			m_shareValue = 0.0f;
		}
		
		m_bow.Holding();

		if (ArcheryGameSystem.Instance.IsPlaying && !ArcheryGameSystem.Instance.isTimeOver && InputHelper.IsPressed)
		{
			// Presses whose ray from the UI camera hits the GUI layer within 10000 units are
			// ignored, so UI buttons don't start a draw.
			int gui = 1 << LayerMask.NameToLayer("GUI");
			if (Physics.Raycast(uiCamera.ScreenPointToRay(InputHelper.TouchPos), 10000, gui))
				return;

			m_updateState = UpdateDrawing;
		}
	}

	public void UpdateDrawing()
	{
		if (m_state != State.Drawing)
		{
			if (readyAudio != null)
				AudioManager.Instance.PlayAudioClip(readyAudio);

			m_state = State.Drawing;
			m_shareValue = 0.0f;
		}

		// Releasing during the draw cancels it: the bow goes back to zero draw, the camera zooms
		// out, and the state returns to holding.
		if (!InputHelper.IsPress)
		{
			m_updateState = UpdateHolding;
			m_bow.Drawing(0.0f);
			m_standardCamera.ZoomOut();

			return;
		}
		
		// add share value
		m_shareValue += ArcheryTimer.Instance.DeltaTime * 15.0f;
		if (m_bow.Drawing(m_shareValue))
		{
			m_updateState = UpdateAiming;
		}

		m_standardCamera.ZoomIn(m_bow.Bending);
	}

	public void UpdateAiming()
	{		
		if (m_state != State.Aiming)
		{
			m_state = State.Aiming;
			ArcheryGameSystem.Instance.ZoomIn = true;
			ArcheryGameSystem.Instance.ConcentrationLine = true;
		}

		if (!InputHelper.IsPress)
		{
			// Release fires the arrow; the handler is cleared, so no state runs until a new arrow
			// is mounted.
			m_updateState = null;
			m_state = State.Shooting;
			ArcheryGameSystem.Instance.ZoomIn = false;

			// The follow camera tracks the arrow only outside max fever; during fever a coroutine
			// requests the next round after 0.1 s instead.
			if (!ArcheryGameSystem.Instance.IsMaxFever)
				m_followCamera.StartObject(m_standardCamera, m_bow.Arrow);

			m_standardCamera.ZoomOut();

			if (readyAudio != null)
			{
				if(AudioManager.Instance.IsPlaying( readyAudio))
					AudioManager.Instance.StopAudioClip(readyAudio);
			}

			if (shootAudio != null)
			{
				AudioManager.Instance.PlayAudioClip(shootAudio);
			}

			// 화살 발사.
			m_bow.Shooting(m_standardCamera.HitPoint, m_saveFever);

			// Particles play halfway between the bow's start position and its minimum draw point.
			particle.transform.position = m_bow.StartPosition + (m_bow.MinDrawRange - m_bow.StartPosition) * 0.5f;
			particle.Play();

			if (ArcheryGameSystem.Instance.IsMaxFever)
			{
				StartCoroutine("DelayNextRound");
			}
		}						
	}

	IEnumerator DelayNextRound()
	{
		yield return new WaitForSeconds(0.1f);
		ArcheryGameSystem.Instance.NextRound = true;
	}
}
