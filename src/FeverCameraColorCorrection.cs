/*
 * Keeps the camera's color correction curves in step with the game's fever level. Awake applies
 * the level-0 preset at once, and Update then watches m_GameSystemBase.CurrentFever. When no blend
 * is running and the level differs from the last one reached, Update copies the presets for the
 * old and new levels into node lists and starts a blend. The following frames interpolate those
 * lists over m_LerpTime seconds and write them into the camera's curves. Only one blend runs at a
 * time, so a level change during a blend is picked up after it ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class FeverCameraColorCorrection : MonoBehaviour
{
	[System.Serializable]
	public class FeverColor
	{
		public AnimationCurve m_RedChannel;
		public AnimationCurve m_GreenChannel;
		public AnimationCurve m_BlueChannel;
		
		public FeverColor()
		{
			m_RedChannel = new AnimationCurve();
			m_GreenChannel = new AnimationCurve();
			m_BlueChannel = new AnimationCurve();
		}
	}

	[System.Serializable]
	public class FeverGauge
	{
		/// <summary>
		/// Presets for fever levels 0 to 3; GetColorValue maps a level number to one of these four.
		/// </summary>
		public FeverColor m_FeverGauge0;
		public FeverColor m_FeverGauge1;
		public FeverColor m_FeverGauge2;
		public FeverColor m_FeverGauge3;
	}

	private class Node{
		public float m_Time;
		public float m_Value;
		public float m_Tangent;
	};

	private class ColorCoreValue{
		public List<Node> m_RedChannel;
		public List<Node> m_GreenChannel;
		public List<Node> m_BlueChannel;

		public ColorCoreValue()
		{
			m_RedChannel = new List<Node>();
			m_GreenChannel = new List<Node>();
			m_BlueChannel = new List<Node>();
		}
	};

	public Camera m_MainCamera;
	public GameSystemBase m_GameSystemBase;
	public FeverGauge m_FeverGauge;
	/// <summary>
	/// Length in seconds of every level-change blend; the timer is divided by it to get the blend
	/// fraction.
	/// </summary>
	public float m_LerpTime;
	private ColorCorrectionCurves m_ColorCorrectionCurves;
	private ColorCoreValue m_ColorCoreValue;
	private ColorCoreValue m_FirstColorValue;
	private ColorCoreValue m_SecondColorValue;
	private float m_LerpTimer;
	/// <summary>
	/// The level whose preset was last fully reached; Update compares it with the game's current
	/// level to decide when to start a blend.
	/// </summary>
	private int m_FeverIndex;
	private int m_TargetFeverIndex;
	private bool m_Stop;

	void Awake()
	{
		if (m_MainCamera == null)
		{
			m_MainCamera = Camera.main;
		}
		m_ColorCorrectionCurves = m_MainCamera.GetComponent<ColorCorrectionCurves>();

		m_Stop = true;
		m_FeverIndex = 0;
		m_ColorCoreValue = new ColorCoreValue();
		m_FirstColorValue = new ColorCoreValue();
		m_SecondColorValue = new ColorCoreValue();

		// Applies the level-0 preset directly, so the camera starts in the same state that an
		// m_FeverIndex of 0 describes.
		SetColorChannel( ref m_ColorCorrectionCurves.redChannel , m_FeverGauge.m_FeverGauge0.m_RedChannel );
		SetColorChannel( ref m_ColorCorrectionCurves.greenChannel , m_FeverGauge.m_FeverGauge0.m_GreenChannel );
		SetColorChannel( ref m_ColorCorrectionCurves.blueChannel , m_FeverGauge.m_FeverGauge0.m_BlueChannel );
		m_ColorCorrectionCurves.UpdateParameters();
	}

	void Update()
	{
		if (!m_Stop) {
			m_LerpTimer += Time.deltaTime;
			if( m_LerpTimer >= m_LerpTime ){
				// The index records the level this blend reached. If the level changed mid-blend, the next
				// Update starts a new blend from m_FeverIndex.
				m_FeverIndex = m_TargetFeverIndex;
				m_LerpTimer = m_LerpTime;
				m_Stop = true;
			}

			m_ColorCoreValue.m_RedChannel = ColorValueLerp( m_FirstColorValue.m_RedChannel , m_SecondColorValue.m_RedChannel );
			m_ColorCoreValue.m_GreenChannel = ColorValueLerp( m_FirstColorValue.m_GreenChannel , m_SecondColorValue.m_GreenChannel );
			m_ColorCoreValue.m_BlueChannel = ColorValueLerp( m_FirstColorValue.m_BlueChannel , m_SecondColorValue.m_BlueChannel );
		
			SetColorChannel( ref m_ColorCorrectionCurves.redChannel , m_ColorCoreValue.m_RedChannel );
			SetColorChannel( ref m_ColorCorrectionCurves.greenChannel , m_ColorCoreValue.m_GreenChannel );
			SetColorChannel( ref m_ColorCorrectionCurves.blueChannel , m_ColorCoreValue.m_BlueChannel );

			m_ColorCorrectionCurves.UpdateParameters();			

		}
		else if (m_FeverIndex != m_GameSystemBase.CurrentFever) {
			// The blend starts from the stored preset of the last level, not from the camera's
			// live curves. This frame only sets the blend up; the curves change from the next
			// Update on.
			m_Stop = false;
			m_LerpTimer = 0.0f;
			GetColorValue( m_FeverIndex ,ref m_FirstColorValue );
			m_TargetFeverIndex = m_GameSystemBase.CurrentFever;
			GetColorValue( m_TargetFeverIndex ,ref m_SecondColorValue );
		}
	}

	/// <summary>
	/// Interpolates the first min(first count, second count) keys by the fraction timer /
	/// m_LerpTime, which Mathf.Lerp clamps to 0..1; keys beyond the shorter list are dropped.
	/// </summary>
	private List<Node> ColorValueLerp( List<Node> _FirstNodes , List<Node> _SecondNodes )
	{
		List<Node> nodes = new List<Node>();
		float t = m_LerpTimer / m_LerpTime;
		int length = (_FirstNodes.Count > _SecondNodes.Count)?_SecondNodes.Count:_FirstNodes.Count;
		for (int i = 0; i < length; i++) {
			Node node = new Node();
			node.m_Time = Mathf.Lerp( _FirstNodes[i].m_Time , _SecondNodes[i].m_Time , t );
			node.m_Value = Mathf.Lerp( _FirstNodes[i].m_Value , _SecondNodes[i].m_Value , t );
			node.m_Tangent = Mathf.Lerp( _FirstNodes[i].m_Tangent , _SecondNodes[i].m_Tangent , t );
			nodes.Add( node );
		}
		return nodes;
	}

	private void GetColorValue( int _Index , ref ColorCoreValue _ColorCoreValue )
	{
		// Any index other than 0 to 3 keeps this new FeverColor, whose curves are empty, so the
		// node lists come back empty and the blended curves end up with no keys.
		FeverColor feverColor = new FeverColor();
		switch (_Index) {
		case 0:
			feverColor = m_FeverGauge.m_FeverGauge0;
			break;
		case 1:
			feverColor = m_FeverGauge.m_FeverGauge1;
			break;
		case 2:
			feverColor = m_FeverGauge.m_FeverGauge2;
			break;
		case 3:
			feverColor = m_FeverGauge.m_FeverGauge3;
			break;
		}
		GetColorChannel( feverColor.m_RedChannel , ref _ColorCoreValue.m_RedChannel );
		GetColorChannel( feverColor.m_GreenChannel , ref _ColorCoreValue.m_GreenChannel );
		GetColorChannel( feverColor.m_BlueChannel , ref _ColorCoreValue.m_BlueChannel );
	}

	private void GetColorChannel( AnimationCurve _ColorChannel , ref List<Node> _ColorValue )
	{
		// Clearing first makes the list match the curve's current key count exactly.
		_ColorValue.Clear();
		for (int i = 0; i < _ColorChannel.length; i++) {
			Node node = new Node();
			node.m_Time = _ColorChannel.keys[i].time;
			node.m_Value = _ColorChannel.keys[i].value;
			node.m_Tangent = _ColorChannel.keys[i].inTangent;
			_ColorValue.Add( node );
		}
	}

	/// <summary>
	/// Loops to the larger of the key count and the node count. It moves keys that already exist,
	/// adds missing ones, and removes surplus keys at index Count until the curve has one key per
	/// node. Each written key uses the node's tangent on both sides.
	/// </summary>
	private void SetColorChannel( ref AnimationCurve _ColorChannel , List<Node> _ColorValue )
	{
		Keyframe key = new Keyframe ();
		int length = (_ColorChannel.keys.Length > _ColorValue.Count)?_ColorChannel.keys.Length:_ColorValue.Count;
		for (int i = 0; i < length; ++i) {
			if(i < _ColorValue.Count){
				if( _ColorChannel.keys.Length <= i ){
					key.time = _ColorValue[i].m_Time;
					key.value = _ColorValue[i].m_Value;
					key.inTangent = _ColorValue[i].m_Tangent;
					key.outTangent = _ColorValue[i].m_Tangent;
					_ColorChannel.AddKey( key );
				}
				else{
					key.time = _ColorValue[i].m_Time;
					key.value = _ColorValue[i].m_Value;
					key.inTangent = _ColorValue[i].m_Tangent;
					key.outTangent = _ColorValue[i].m_Tangent;
					_ColorChannel.MoveKey( i , key );
				}
			}
			else{
				_ColorChannel.RemoveKey(_ColorValue.Count);
			}
		}
	}

	/// <summary>
	/// Copies the preset's keys onto the target curve. After this first assignment the counts
	/// match, so the loop only re-applies each key with MoveKey.
	/// </summary>
	private void SetColorChannel( ref AnimationCurve _FirstColorChannel , AnimationCurve _SecondColorChannel )
	{
		_FirstColorChannel.keys = _SecondColorChannel.keys;
		int length = (_FirstColorChannel.keys.Length > _SecondColorChannel.keys.Length)?_FirstColorChannel.keys.Length:_SecondColorChannel.keys.Length;
		for (int i = 0; i < length; ++i) {
			if(i < _SecondColorChannel.keys.Length){
				if( _FirstColorChannel.keys.Length <= i ){
					_FirstColorChannel.AddKey( _SecondColorChannel.keys[i] );
				}
				else{
					_FirstColorChannel.MoveKey( i , _SecondColorChannel.keys[i] );
				}
			}
			else{
				_FirstColorChannel.RemoveKey(_SecondColorChannel.keys.Length);
			}
		}
	}
}
