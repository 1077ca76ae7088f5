/*
 * Adds extra enemies to a level when the current level number is above the level's base number,
 * then removes itself. For each level past the base it queues four of the first prefab, two of the
 * second and one of the third. It places them in random order in a chain that starts at the
 * right-most existing enemy child. Each new enemy sits 1 to 4 units further right, at a random
 * height inside the camera view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public struct EnemyData
{
    public GameObject EnemyObject;

    public EnemyData(GameObject enemyObject)
    {
        EnemyObject = enemyObject;
    }
}

public class EnemyFactory : MonoBehaviour
{
    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject enemy3;

    uint levelBaseNumber;

    Vector3 lastGameObjectPos;

	// Use this for initialization
	void Start()
    {
        levelBaseNumber = Game.ModelGame.instance.levelBaseNumber;
        uint modelLevel = Model.instance.level;

        if (modelLevel > levelBaseNumber)
        {
            uint levelModifier = modelLevel - levelBaseNumber;
            // For example, level 5 on base 3 gives a modifier of 2, which queues 8, 4 and 2
            // enemies.
            levelModifier = (uint)Mathf.Clamp(levelModifier, 1, modelLevel);

            Debug.Log("levelModifier = " + levelModifier);
            Debug.Log("ModelGame.instance.levelThisStartsAt = " + Game.ModelGame.instance.levelBaseNumber);
            Debug.Log("Model.instance.level = " + Model.instance.level);

            List<EnemyData> enemies = new List<EnemyData>();
            for (var i = 0u; i < (4 * levelModifier); i++)
            {
                enemies.Add(new EnemyData(enemy1));
            }
            for (var i = 0u; i < (2 * levelModifier); i++)
            {
                enemies.Add(new EnemyData(enemy2));
            }
            for (var i = 0u; i < (1 * levelModifier); i++)
            {
                enemies.Add(new EnemyData(enemy3));
            }

            EnemyScript[] scriptArray = GetComponentsInChildren<EnemyScript>();
		    List<Transform> currentEnemies = new List<Transform>();
		    for(int i=0;i<scriptArray.Length;i++)
		    {
			    currentEnemies.Add(scriptArray[i].transform);
		    }
		    currentEnemies = currentEnemies.OrderBy(t => t.position.x).ToList();
			
			// Sorting by x makes the last entry the right-most existing enemy, where the new chain
			// begins.
			lastGameObjectPos = currentEnemies.LastOrDefault().position;

            while (enemies.Count > 0)
            {
                // Taking a random remaining entry and removing it afterwards shuffles the spawn
                // order.
                int randomIndex = Random.Range(0, enemies.Count);
                EnemyData enemyData = enemies[randomIndex];

                GameObject clone = Instantiate(enemyData.EnemyObject);
                clone.transform.parent = transform;
                clone.transform.position = lastGameObjectPos;

                //distance from camera
                float distance = (clone.transform.position - Camera.main.transform.position).z;
                // Viewport y 0 and 1 at the clone's depth keep the random height within the
                // visible screen.
                float maxY = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y;
                float minY = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).y;

                // Each clone advances 1 to 4 units in x past the previous one and keeps its z.
                clone.transform.position = new Vector3(Random.Range(lastGameObjectPos.x + 1f, lastGameObjectPos.x + 4),
                                                       Random.Range(minY, maxY),
                                                       lastGameObjectPos.z);

                lastGameObjectPos = clone.transform.position;

                enemies.RemoveAt(randomIndex);
            }
        }

        // Destroying only this component makes the spawning run once. The GameObject and the
        // enemies under it remain.
        Destroy(this);
	}
}
