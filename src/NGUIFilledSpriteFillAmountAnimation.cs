using UnityEngine;


/// <summary>
/// NGUI Filled Sprite의 fillAmount 애니메이션.
/// </summary>
[AddComponentMenu("GALNEVEX/UTIL/NGUI FilledSprite Fill Amount Animation")]
public class NGUIFilledSpriteFillAmountAnimation : MonoBehaviour
{
    /// <summary>
    /// NGUI UISprite
    /// </summary>
    private UISprite m_filledSprite;
    /// <summary>
    /// 값.
    /// </summary>
    public float fillAmount = 1f;

    /// <summary>
    /// 속성 캐싱.
    /// </summary>
    void Awake()
    {
        m_filledSprite = gameObject.GetComponent<UISprite>();

        if (m_filledSprite == null)
        {
            // Falls back to the first UISprite found among the children.
            m_filledSprite = gameObject.GetComponentInChildren<UISprite>();
        }

        // Only Filled sprites use fillAmount; any other type leaves this component doing nothing.
        if (m_filledSprite != null && m_filledSprite.type != UISprite.Type.Filled)
        {
            m_filledSprite = null;
        }
    }

    /// <summary>
    /// fillAmount 지속.
    /// </summary>
    void Update()
    {
        if (m_filledSprite != null)
        {
            // Pushed every frame, so an animated value overrides other writers of fillAmount.
            m_filledSprite.fillAmount = fillAmount;
        }
    }
}
