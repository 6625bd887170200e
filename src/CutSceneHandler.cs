/*
 * On start, a coroutine places the cut-scene camera at the first marker's local position and
 * rotation, waits time1 and raises a fade with argument 2. It then moves the camera to the second
 * marker, waits time2, raises another fade, announces the end and deactivates itself. Only local
 * values are copied, so camera and markers line up only when they share the same parent frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutSceneHandler : MonoBehaviour 
{
    public delegate void ShowLevelLoadFade(float time);
    public static event ShowLevelLoadFade OnShowLevelLoadFade;

    public delegate void CutSceneFinished();
    public static event CutSceneFinished OnCutSceneFinished;

    public Transform cutSceneCamera;
    public float time1, time2;
    public Transform cameraCoordinates1, cameraCoordinates2;

    void Start()
    {
        StartCoroutine(ShowCutScene());
    }

    IEnumerator ShowCutScene()
    {
        cutSceneCamera.localPosition = cameraCoordinates1.localPosition;
        cutSceneCamera.localEulerAngles = cameraCoordinates1.localEulerAngles;
        yield return new WaitForSeconds(time1);
        // Both events are static, so every subscriber anywhere hears them; the null checks skip
        // raising when nobody listens.
        if (OnShowLevelLoadFade != null)
            OnShowLevelLoadFade.Invoke(2);

        cutSceneCamera.localPosition = cameraCoordinates2.localPosition;
        cutSceneCamera.localEulerAngles = cameraCoordinates2.localEulerAngles;
        yield return new WaitForSeconds(time2);
        if (OnShowLevelLoadFade != null)
            OnShowLevelLoadFade.Invoke(2);

        if (OnCutSceneFinished != null)
            OnCutSceneFinished.Invoke();

        gameObject.SetActive(false);
    }
}
