/*
 * Spawns enemy prefabs one at a time, cycling prefabs and paths in turn, until the live count
 * reaches maxEnemies or escapes reach their limit. A death lowers the count and restarts the loop;
 * only one loop runs, because the previous coroutine is stopped first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class FreeMode : MonoBehaviour 
{
    public Transform[] enemies;
    public PathManager[] paths;
    public int enemyIndex, pathIndex, currentEnemies, maxEnemies, escapeEnemies, maxEscapeEnemies;
    public float spawnTimeForNextEnemy;

	void Start () 
	{
        enemyIndex = pathIndex = 0;
	}

    public bool isGameFail()
    {
        // Reports failure one escape early: with maxEscapeEnemies 3, it is true when escapeEnemies
        // is 2.
        if (escapeEnemies == maxEscapeEnemies - 1)
            return true;
        else
            return false;
    }

    public void IncrementEscapeEnemies()
    {
        escapeEnemies++;
    }

    public void EnemyDied()
    {
        currentEnemies--;
        GenerateEnemies();
    }

    Coroutine generateCo;
    public void GenerateEnemies()
    {
        if (generateCo != null)
            StopCoroutine(generateCo);

        generateCo = StartCoroutine(GenerateThem());
    }

	IEnumerator GenerateThem()
	{
		while(currentEnemies < maxEnemies && escapeEnemies != maxEscapeEnemies)
		{
			Transform spawn = Instantiate(enemies[enemyIndex]).transform;
			// The path is set on the first child's splineMove, so each prefab keeps its mover on
			// child 0.
			spawn.GetChild(0).GetComponent<splineMove>().pathContainer = paths[pathIndex];

			enemyIndex ++;
			if(enemyIndex == enemies.Length)
				enemyIndex = 0;

			pathIndex ++;
			if(pathIndex == paths.Length)
				pathIndex = 0;

			spawn.gameObject.SetActive(true);
			currentEnemies ++;
			yield return new WaitForSeconds(spawnTimeForNextEnemy);
		}
	}
}
