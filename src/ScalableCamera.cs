/*
 * Sets the virtual camera's orthographic size each frame so the target view, 960x540 by default,
 * stays fully visible. Windows at least as wide keep the base size of 540/4/30 = 4.5, and narrower
 * ones scale it up, so a 4:3 window gives 1.778/1.333 × 4.5 = 6.
 */
using UnityEngine;
using Cinemachine;

public class ScalableCamera : MonoBehaviour
{
    public CinemachineVirtualCamera myVirtualCam;
    public float TARGET_WIDTH = 960.0f;
    public float TARGET_HEIGHT = 540.0f;
    public int PIXELS_TO_UNITS = 30;

	void Update ()
    {
        if (myVirtualCam != null)
        {
            float targetaspect = TARGET_WIDTH / TARGET_HEIGHT;
            float windowaspect = (float)Screen.width / (float)Screen.height;

            if (windowaspect >= targetaspect)
            {
                myVirtualCam.m_Lens.OrthographicSize = TARGET_HEIGHT / 4 / PIXELS_TO_UNITS;

            }

            else
            {

                float heightratio = targetaspect / windowaspect;
                myVirtualCam.m_Lens.OrthographicSize = TARGET_HEIGHT / 4 / PIXELS_TO_UNITS * heightratio;
                
            }
        }
    }
}
