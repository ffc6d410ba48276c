/*
 * Hides this object at start unless the screen's height-to-width ratio is below the 640x960 ratio
 * of 1.5.
 */
using UnityEngine;

public class UICover : MonoBehaviourObject
{
    //客户端最初应该的分辨率 640X960
    public const float DEFAULT_SCREEN_WIDTH = 640;
    public const float DEFAULT_SCREEN_HEIGHT = 960;
    void Start ()
    {
        float width = Screen.width;
        float height = Screen.height;
        float standardHW = height / width;
        float initHW = DEFAULT_SCREEN_HEIGHT / DEFAULT_SCREEN_WIDTH;
        // For example, 1080x1920 gives 1.78, so the object hides, while 768x1024 gives 1.33, so it
        // stays.
        if (initHW <= standardHW)
        {
            SetActive(false);
        }
    }
}
