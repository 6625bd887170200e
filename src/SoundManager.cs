using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public enum FX
    {
        ButtonClick,
        HeadShot,
        BodyShot
    }

    /// <summary>
    /// One clip per FX, in the enum's order, played through the AudioSource on this object.
    /// </summary>
    public AudioClip[] clips;

    public static SoundManager Instance;

    void OnEnable()
    {
        if (Instance == null)
            Instance = this;
    }

    public static void PlayFX(FX fx)
    {
        Instance.GetComponent<AudioSource>().PlayOneShot(Instance.clips[(int)fx]);
    }
}
