/*
 * Turns off each Behaviour in shootingComponents, in array order, once TurnOffShooting is called.
 */
using UnityEngine;

public class TurnOffComponents : MonoBehaviour
{
    public Behaviour[] shootingComponents;

    public void TurnOffShooting()
    {
        for (int a = 0; a < shootingComponents.Length; a++)
        {
            shootingComponents[a].enabled = false;
        }
    }
}
