/*
 * Each frame, and once in Awake, counts the child EnemyScripts into ModelGame.EnemiesAlive. It
 * returns disabled ones, those in stasis, to play at the rightmost enemy's position, and reports
 * AllEnemiesDestroyed when there are none left.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    void Awake()
    {
        this.VerifyStasis();
    }

    // Update is called once per frame
    void Update()
    {
        this.VerifyStasis();
    }

    void VerifyStasis()
    {
        EnemyScript[] enemies = this.GetComponentsInChildren<EnemyScript>();

        Game.ModelGame.instance.EnemiesAlive = enemies.Length;

        var tempEnemies = new List<Transform>();

        for (var i = 0; i < enemies.Length; i++)
        {
            tempEnemies.Add(enemies[i].transform);
        }

        // sort
        tempEnemies = tempEnemies.OrderBy(t => t.position.x).ToList();

        foreach (EnemyScript e in enemies)
        {
            if (!e.enabled)
            {
                // The list is never empty inside this loop, because e itself is one of its
                // entries.
                e.RemoveStasis(tempEnemies.LastOrDefault().position);
            }
        }

        if (enemies.Length == 0)
        {
            Game.ModelGame.instance.AllEnemiesDestroyed();
        }
    }
}
