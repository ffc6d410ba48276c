using UnityEngine;

// TrailRenderer를 사용하는 Script는 반드시 TrailRenderer를 추가한다.
[RequireComponent(typeof(TrailRenderer))]
public class DragLineRenderer : MonoBehaviour
{
    // 사용할 카메라
    public Camera gameCamera;
    // 드래그 중인지 유무.
    bool m_isDraging;
    // TrailRenderer 캐싱
    TrailRenderer m_trailRenderer;
    // Transform 캐싱
    Transform m_trailRendererTransform;

    // 시작.
    void Awake()
    {
        // TrailRenderer Component 캐싱
        m_trailRenderer = GetComponent<TrailRenderer>();
        m_trailRendererTransform = m_trailRenderer.transform;
        // gameCamera가 없을 경우 메인 카메라를 사용한다.
        if (gameCamera == null)
        {
            // Resolved once here; stays null if no camera is tagged MainCamera.
            gameCamera = Camera.main;
        }
    }

    void Update()
    {
        // The frame that starts a drag does not move the trail, so the first position update
        // happens on the next frame.
        if (!m_isDraging && InputHelper.IsPressed)
        {
            StartDrag();
        }
        else if (m_isDraging && !InputHelper.IsPress)
        {
            StopDrag();
        }
        else if(m_isDraging)
        {
            UpdateDrag();
        }
    }

    // 드래그 시작
    void StartDrag()
    {
        m_isDraging = true;
    }

    // 드래그 끝
    void StopDrag()
    {
        m_isDraging = false;
    }

    // 드래그 유지
    void UpdateDrag()
    {
        Vector3 touchPos = InputHelper.TouchPos;
        // ScreenToWorldPoint reads z as distance from the camera, placing the trail one unit in
        // front of it.
        touchPos.z = 1f;
        // TrailRenderer 조절
        m_trailRendererTransform.position = gameCamera.ScreenToWorldPoint(touchPos);
    }
}
