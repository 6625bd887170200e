/*
 * Plays the button-click sound effect, then deactivates its own object.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour 
{
    public void CrossButtonClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        gameObject.SetActive(false);
    }
}
