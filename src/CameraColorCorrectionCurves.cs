/*
 * Blends the red, green and blue curves of the camera's ColorCorrectionCurves component toward
 * presets held in m_ColorValue, or applies a preset at once. ColorLerp copies the start and target
 * curves into node lists (time, value and in-tangent per key) and clears m_Stop. Each Update then
 * advances m_LerpTimer, interpolates the lists key by key, writes the result back into the
 * component's curves and calls UpdateParameters. SetColor copies a preset's curves directly and
 * halts any running blend. The start, target and working lists are fields shared by every call, so
 * starting a new blend replaces the previous one partway through.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraColorCorrectionCurves : MonoBehaviourObject
{
    /// <summary>
    /// One curve key, reduced to what the blend interpolates; only the in-tangent is kept, and it
    /// is written back as both the in-tangent and the out-tangent.
    /// </summary>
    private class Node
    {
        public float m_Time;
        public float m_Value;
        public float m_Tangent;
    }
    
    private class ColorCoreValue
    {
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

    [System.Serializable]
    public class ColorValue
    {
        public AnimationCurve m_RedChannel;
        public AnimationCurve m_GreenChannel;
        public AnimationCurve m_BlueChannel;
    }

    /// <summary>
    /// If left empty, Awake falls back to Camera.main, and the ColorCorrectionCurves component is
    /// read from this camera.
    /// </summary>
    public Camera m_MainCamera;
    /// <summary>
    /// Preset curves chosen by index in ColorLerp and SetColor; an index outside 0..Length-1 makes
    /// those methods return false.
    /// </summary>
    public CameraColorCorrectionCurves.ColorValue[] m_ColorValue;
    private ColorCorrectionCurves m_ColorCorrectionCurves;
    private ColorCoreValue m_ColorCoreValue;
    private ColorCoreValue m_FirstColorValue;
    private ColorCoreValue m_SecondColorValue;
    private float m_LerpTimer;
    private float m_LerpTime;
    private bool m_Stop;

    /// <summary>
    /// True while no blend is running, including right after a blend's final frame has been
    /// applied.
    /// </summary>
    public bool Stop
    {
        get
        {
            return m_Stop;
        }
    }

    void Awake()
    {
        if (m_MainCamera == null)
        {
            m_MainCamera = Camera.main;
        }
        // Stays null if the camera has no ColorCorrectionCurves, and the public methods then
        // return false. Because m_Stop only becomes false after that check passes, Update never
        // reaches a null component.
        m_ColorCorrectionCurves = m_MainCamera.GetComponent<ColorCorrectionCurves>();

        m_Stop = true;
        m_ColorCoreValue = new ColorCoreValue();
        m_FirstColorValue = new ColorCoreValue();
        m_SecondColorValue = new ColorCoreValue();
    }

    void Update()
    {
        if (!m_Stop)
        {
            m_LerpTimer += Time.deltaTime;
            // Clamping the timer to m_LerpTime makes t exactly 1, so this last frame still runs
            // the code below and writes the target curves exactly before stopping.
            if (m_LerpTimer >= m_LerpTime)
            {
                m_LerpTimer = m_LerpTime;
                m_Stop = true;
            }

            m_ColorCoreValue.m_RedChannel = ColorValueLerp(m_FirstColorValue.m_RedChannel, m_SecondColorValue.m_RedChannel);
            m_ColorCoreValue.m_GreenChannel = ColorValueLerp(m_FirstColorValue.m_GreenChannel, m_SecondColorValue.m_GreenChannel);
            m_ColorCoreValue.m_BlueChannel = ColorValueLerp(m_FirstColorValue.m_BlueChannel, m_SecondColorValue.m_BlueChannel);

            SetColorChannel(ref m_ColorCorrectionCurves.redChannel, m_ColorCoreValue.m_RedChannel);
            SetColorChannel(ref m_ColorCorrectionCurves.greenChannel, m_ColorCoreValue.m_GreenChannel);
            SetColorChannel(ref m_ColorCorrectionCurves.blueChannel, m_ColorCoreValue.m_BlueChannel);

            m_ColorCorrectionCurves.UpdateParameters();
        }
    }

    /// <summary>
    /// Blends from whatever curves the camera has right now toward preset _Index, so a blend
    /// started partway through another continues smoothly from the current look.
    /// </summary>
    public bool ColorLerp(int _Index, float _Time)
    {
        if (m_ColorCorrectionCurves == null)
        {
            return false;
        }

        if (_Index < 0 || _Index >= m_ColorValue.Length)
        {
            return false;
        }

        m_Stop = false;
        m_LerpTimer = 0.0f;
        // Blend length in seconds; ColorValueLerp divides the timer by it to get the blend
        // fraction.
        m_LerpTime = _Time;

        GetColorChannel(m_ColorCorrectionCurves.redChannel, ref m_FirstColorValue.m_RedChannel);
        GetColorChannel(m_ColorCorrectionCurves.greenChannel, ref m_FirstColorValue.m_GreenChannel);
        GetColorChannel(m_ColorCorrectionCurves.blueChannel, ref m_FirstColorValue.m_BlueChannel);
        GetColorChannel(m_ColorValue[_Index].m_RedChannel, ref m_SecondColorValue.m_RedChannel);
        GetColorChannel(m_ColorValue[_Index].m_GreenChannel, ref m_SecondColorValue.m_GreenChannel);
        GetColorChannel(m_ColorValue[_Index].m_BlueChannel, ref m_SecondColorValue.m_BlueChannel);

        return true;
    }

    public bool ColorLerp(int _FirstIndex, int _SecondIndex, float _Time)
    {
        if (m_ColorCorrectionCurves == null)
        {
            return false;
        }

        if (_FirstIndex < 0 || _FirstIndex >= m_ColorValue.Length || _SecondIndex < 0 || _SecondIndex >= m_ColorValue.Length)
        {
            return false;
        }

        // SetColor sets m_Stop to true, so it must run before m_Stop is cleared below; it also
        // puts the first preset on screen before the first Update.
        SetColor(_FirstIndex);

        m_Stop = false;
        m_LerpTimer = 0.0f;
        m_LerpTime = _Time;

        GetColorChannel(m_ColorValue[_FirstIndex].m_RedChannel, ref m_FirstColorValue.m_RedChannel);
        GetColorChannel(m_ColorValue[_FirstIndex].m_GreenChannel, ref m_FirstColorValue.m_GreenChannel);
        GetColorChannel(m_ColorValue[_FirstIndex].m_BlueChannel, ref m_FirstColorValue.m_BlueChannel);
        GetColorChannel(m_ColorValue[_SecondIndex].m_RedChannel, ref m_SecondColorValue.m_RedChannel);
        GetColorChannel(m_ColorValue[_SecondIndex].m_GreenChannel, ref m_SecondColorValue.m_GreenChannel);
        GetColorChannel(m_ColorValue[_SecondIndex].m_BlueChannel, ref m_SecondColorValue.m_BlueChannel);

        return true;
    }

    public bool SetColor(int _Index)
    {
        if (m_ColorCorrectionCurves == null)
        {
            return false;
        }

        if (_Index < 0 || _Index >= m_ColorValue.Length)
        {
            return false;
        }

        m_Stop = true;
        SetColorChannel(ref m_ColorCorrectionCurves.redChannel, m_ColorValue[_Index].m_RedChannel);
        SetColorChannel(ref m_ColorCorrectionCurves.greenChannel, m_ColorValue[_Index].m_GreenChannel);
        SetColorChannel(ref m_ColorCorrectionCurves.blueChannel, m_ColorValue[_Index].m_BlueChannel);

        m_ColorCorrectionCurves.UpdateParameters();

        return true;
    }

    /// <summary>
    /// Builds a new list whose count is the smaller of the two inputs, and keys past that count are
    /// dropped. Example: with 3 start keys, 2 target keys, a timer of 0.25 and an m_LerpTime of 1,
    /// t is 0.25, and a key moving from time 0 to time 1 lands at 0.25. Mathf.Lerp clamps t to
    /// 0..1.
    /// </summary>
    private List<Node> ColorValueLerp(List<Node> _FirstNodes, List<Node> _SecondNodes)
    {
        List<CameraColorCorrectionCurves.Node> nodes = new List<CameraColorCorrectionCurves.Node>();
        float t = m_LerpTimer / m_LerpTime;
        int length = (_FirstNodes.Count > _SecondNodes.Count) ? _SecondNodes.Count : _FirstNodes.Count;
        for (int i = 0; i < length; i++)
        {
            CameraColorCorrectionCurves.Node node = new CameraColorCorrectionCurves.Node();
            node.m_Time = Mathf.Lerp(_FirstNodes[i].m_Time, _SecondNodes[i].m_Time, t);
            node.m_Value = Mathf.Lerp(_FirstNodes[i].m_Value, _SecondNodes[i].m_Value, t);
            node.m_Tangent = Mathf.Lerp(_FirstNodes[i].m_Tangent, _SecondNodes[i].m_Tangent, t);
            nodes.Add(node);
        }
        return nodes;
    }

    /// <summary>
    /// Clears the destination list first, so the node list ends up with exactly one node per key
    /// the curve has now.
    /// </summary>
    private void GetColorChannel(AnimationCurve _ColorChannel, ref List<Node> _ColorValue)
    {
        _ColorValue.Clear();
        for (int i = 0; i < _ColorChannel.length; i++)
        {
            CameraColorCorrectionCurves.Node node = new CameraColorCorrectionCurves.Node();
            node.m_Time = _ColorChannel.keys[i].time;
            node.m_Value = _ColorChannel.keys[i].value;
            node.m_Tangent = _ColorChannel.keys[i].inTangent;
            _ColorValue.Add(node);
        }
    }

    /// <summary>
    /// Reshapes the curve in place to match the node list. The loop runs to the larger count:
    /// existing keys are moved, missing ones are added, and surplus keys are removed at index Count
    /// on each pass. So a 5-key curve given 3 nodes moves keys 0 to 2, then removes index 3 twice.
    /// </summary>
    private void SetColorChannel(ref AnimationCurve _ColorChannel, List<Node> _ColorValue)
    {
        Keyframe key = new Keyframe();
        int length = (_ColorChannel.keys.Length > _ColorValue.Count) ? _ColorChannel.keys.Length : _ColorValue.Count;
        for (int i = 0; i < length; i++)
        {
            if (i < _ColorValue.Count)
            {
                if (_ColorChannel.keys.Length <= i)
                {
                    key.time = _ColorValue[i].m_Time;
                    key.value = _ColorValue[i].m_Value;
                    key.inTangent = _ColorValue[i].m_Tangent;
                    key.outTangent = _ColorValue[i].m_Tangent;
                    _ColorChannel.AddKey(key);
                }
                else
                {
                    key.time = _ColorValue[i].m_Time;
                    key.value = _ColorValue[i].m_Value;
                    key.inTangent = _ColorValue[i].m_Tangent;
                    key.outTangent = _ColorValue[i].m_Tangent;
                    _ColorChannel.MoveKey(i, key);
                }
            }
            else
            {
                _ColorChannel.RemoveKey(_ColorValue.Count);
            }
        }
    }

    private void SetColorChannel(ref AnimationCurve _FirstColorChannel, AnimationCurve _SecondColorChannel)
    {
        // After this assignment both curves report the same key count, so the loop below only
        // takes the MoveKey branch, re-applying the same keys.
        _FirstColorChannel.keys = _SecondColorChannel.keys;
        int length = (_FirstColorChannel.keys.Length > _SecondColorChannel.keys.Length) ? _FirstColorChannel.keys.Length : _SecondColorChannel.keys.Length;
        for (int i = 0; i < length; ++i)
        {
            if (i < _SecondColorChannel.keys.Length)
            {
                if (_FirstColorChannel.keys.Length <= i)
                {
                    _FirstColorChannel.AddKey(_SecondColorChannel.keys[i]);
                }
                else
                {
                    _FirstColorChannel.MoveKey(i, _SecondColorChannel.keys[i]);
                }
            }
            else
            {
                _FirstColorChannel.RemoveKey(_SecondColorChannel.keys.Length);
            }
        }
    }
}
