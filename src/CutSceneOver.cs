/*
 * ResumeGame switches every listed EnemyAI to walk, then shows the optional object if one is
 * assigned.
 */
using UnityEngine;

public class CutSceneOver : MonoBehaviour 
{
    public EnemyAI[] enemyAI;
    public GameObject objToBeVisible;

	public void ResumeGame() 
	{
		for(int a = 0 ; a < enemyAI.Length ; a++)
        {
            enemyAI[a].ChangeState(EnemyAI.State.walk);
        }

        if(objToBeVisible)
            objToBeVisible.SetActive(true);
    }
}
