/*
 * HitTire stops a spline mover, plays a named clip and starts a timed sequence. The car door opens
 * at 5 s after the hit, the character exits at 6 s, and the door closes at 9.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class BurstTire : MonoBehaviour
{
    public splineMove sMToBeStop;
    public Animation carDoorAnim;
    public Animation animation_;
    public string nameOfAnim;
    public Animation enemyCharAnim;

    public void HitTire()
    {
        sMToBeStop.Stop();
        animation_.Play(nameOfAnim);
        StartCoroutine(FurtherMechanism());
    }

    IEnumerator FurtherMechanism()
    {
        yield return new WaitForSeconds(5);
        carDoorAnim.Play("CriminalCarDoorOpenAnim");
        yield return new WaitForSeconds(1f);
        enemyCharAnim.Play("ExitCar");
        yield return new WaitForSeconds(3.5f);
        carDoorAnim.Play("CriminalCarDoorCloseAnim");
        yield return new WaitForSeconds(1.5f);
        // At 11 s the EnemyAI is looked up on the character's parent, not on the animated object
        // itself, and switched to run.
        enemyCharAnim.transform.parent.GetComponent<EnemyAI>().ChangeState(EnemyAI.State.run);
    }
}
