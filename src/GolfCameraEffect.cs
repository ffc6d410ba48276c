/*
 * A debug helper that prints one key of a colour correction curve to the console every frame. The
 * inspector picks the channel and the key index, and the key's time, value and both tangents are
 * logged.
 */
using UnityEngine;

public class GolfCameraEffect : MonoBehaviour {

    public ColorCorrectionCurves m_ColorCorrectionCurves;

    public enum EPrintColor
    {
        RED,
        GREEN,
        BLUE,
    }
    /// <summary>
    /// Chooses which channel's curve Update reads.
    /// </summary>
    public EPrintColor m_PrintColor;
    public int m_Index;

	private void Start ()
    {
	    
	}
	
	void Update ()
    {
        // Negative indices are raised to 0 before the channel-specific upper clamp.
        if (m_Index < 0)
        {
            m_Index = 0;
        }

        switch (m_PrintColor)
        {
            case EPrintColor.RED:
                // An index past the end is pinned to the last key and written back to the field,
                // so the inspector shows the clamped value; for example, index 9 on a 4-key curve
                // becomes 3.
                if (m_Index >= m_ColorCorrectionCurves.redChannel.length)
                {
                    m_Index = m_ColorCorrectionCurves.redChannel.length - 1;
                }
                print("Time : " + m_ColorCorrectionCurves.redChannel[m_Index].time + "   Value : " + m_ColorCorrectionCurves.redChannel[m_Index].value + "   InTangent " + m_ColorCorrectionCurves.redChannel[m_Index].inTangent + "   OutTangent " + m_ColorCorrectionCurves.redChannel[m_Index].outTangent);
                break;
            case EPrintColor.GREEN:
                if (m_Index >= m_ColorCorrectionCurves.greenChannel.length)
                {
                    m_Index = m_ColorCorrectionCurves.greenChannel.length - 1;
                }
                print("Time : " + m_ColorCorrectionCurves.greenChannel[m_Index].time + "   Value : " + m_ColorCorrectionCurves.greenChannel[m_Index].value + "   InTangent " + m_ColorCorrectionCurves.greenChannel[m_Index].inTangent + "   OutTangent " + m_ColorCorrectionCurves.greenChannel[m_Index].outTangent);
                break;
            case EPrintColor.BLUE:
                if (m_Index >= m_ColorCorrectionCurves.blueChannel.length)
                {
                    m_Index = m_ColorCorrectionCurves.blueChannel.length - 1;
                }
                print("Time : " + m_ColorCorrectionCurves.blueChannel[m_Index].time + "   Value : " + m_ColorCorrectionCurves.blueChannel[m_Index].value + "   InTangent " + m_ColorCorrectionCurves.blueChannel[m_Index].inTangent + "   OutTangent " + m_ColorCorrectionCurves.blueChannel[m_Index].outTangent);
                break;
        }
    }
}
