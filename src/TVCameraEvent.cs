/*
 * Forwards Begin and EndCamera to the TVCamera instance's BeginCinematicCamera and
 * EndCinematicCamera.
 */
using UnityEngine;

public class TVCameraEvent : MonoBehaviour
{
    public void Begin()
    {
        TVCamera.Instance.BeginCinematicCamera();
    }

    public void EndCamera()
    {
        TVCamera.Instance.EndCinematicCamera();
    }
}
