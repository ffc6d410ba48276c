using UnityEngine;


/// <summary>
/// NGUI Color Animation
/// </summary>
[AddComponentMenu("GALNEVEX/UTIL/NGUI Color Animation")]
public class NGUIColorAnimation : MonoBehaviour
{
    /// <summary>
    /// NGUI UIWidget
    /// </summary>
    private UIWidget m_widget;
    /// <summary>
    /// 값.
    /// </summary>
    public Color color = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// widget 속성을 캐싱.
    /// </summary>
    void Awake()
    {
        m_widget = gameObject.GetComponent<UIWidget>();
    }

    /// <summary>
    /// m_widget가 있으면 color 속성을 지속적으로 물려준다.
    /// </summary>
    void Update()
    {
        if (m_widget != null)
        {
            // Written every frame so an animated color reaches the widget, overriding any other
            // change to the widget's colour.
            m_widget.color = color;
        }
    }
}
