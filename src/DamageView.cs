/*
 * Turns on damage effect objects as the sibling HealthScript's Percent falls. Start hides all
 * effects and subscribes to UpdatedHealth, and OnDestroy unsubscribes. Each health update
 * recomputes which effects are shown.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(HealthScript))]
[RequireComponent(typeof(PlayerScript))]
public class DamageView : MonoBehaviour
{
    [SerializeField]
    private GameObject[] damageEffects;

    private HealthScript health;
    uint damageEffectsTotal;

    // Use this for initialization
    void Start()
    {
        health = GetComponent<HealthScript>();
        health.UpdatedHealth += new System.EventHandler(health_UpdatedHealth);

        damageEffectsTotal = (uint)damageEffects.Length;

        foreach (GameObject obj in damageEffects)
        {
            obj.SetActive(false);
        }
    }
    
    void OnDestroy()
    {
        // Removing a newly built delegate works because C# delegate equality compares the target
        // and the method, not the instance.
        health.UpdatedHealth -= new System.EventHandler(health_UpdatedHealth);
        health = null;
    }

    void health_UpdatedHealth(object sender, System.EventArgs e)
    {
        // The floor of Percent times the count is the first index left visible. With 4 effects and
        // Percent 0.5 this is 2, so effects 0 and 1 are hidden and 2 and 3 are shown. Percent 1
        // hides all four.
        uint whichEffectToActivate = Convert.ToUInt32(Math.Floor(health.Percent * damageEffectsTotal));

        for (uint i = 0; i < damageEffectsTotal; i++)
        {
            if (i < whichEffectToActivate)
            {
                damageEffects[i].SetActive(false);
            }
            else
            {
                damageEffects[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shuffles in place. Slot i swaps with a random slot from i to the end, because the int
    /// overload of Random.Range excludes array.Length.
    /// </summary>
    void reshuffle(GameObject[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            GameObject tmp = array[i];
            int rnd = UnityEngine.Random.Range(i, array.Length);
            array[i] = array[rnd];
            array[rnd] = tmp;
        }
    }

}
