/*
 * Runs a health pickup that removes itself four seconds after Start with an expiry sound, unless
 * it is collected first. Collected stops that timer, turns off its colliders and has MoveTowards
 * follow the collecting object. Update then destroys it with a second sound once Distance is 1 or
 * less. PlayerScript reads hp and collected when it touches one.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class Ammino : MonoBehaviour
{
    [HideInInspector]
    private uint _hp = 1;
    public uint hp
    {
        get { return _hp; }
    }

    [HideInInspector]
    private bool _collected;
    public bool collected
    {
        get { return _collected; }
    }

    private MoveTowards moveTowards;
    private Coroutine expiredCoroutine;

    void Start()
    {
        expiredCoroutine = StartCoroutine(ExpiredCount());
    }

    void Update()
    {
        // moveTowards is assigned only in Collected, so this check is skipped until the pickup has
        // been collected.
        if (moveTowards && moveTowards.Distance() <= 1f)
        {
            SoundEffectsHelper.instance.MakeCollectHealthEndSound(this.transform.position);
            Expired();
        }
    }
    
    private System.Collections.IEnumerator ExpiredCount()
    {
        yield return new WaitForSeconds(4f);
        SoundEffectsHelper.instance.MakeCollectableHealthExpiredSound(this.transform.position);
        Expired();
    }

    public void Collected(GameObject gameObject)
    {
        SoundEffectsHelper.instance.MakeCollectHealthSound(this.transform.position);
        // With its colliders off, the pickup cannot raise further trigger hits while it travels to
        // the collector.
        GetComponent<Collider2D>().enabled = false;
        _collected = true;
        // The timer is stopped here so that a collected pickup is not destroyed by the four-second
        // expiry while it is still travelling.
        StopExpiredCount();
        this.GetComponent<CircleCollider2D>().isTrigger = false;
        this.GetComponent<CircleCollider2D>().enabled = false;
        
        moveTowards = this.GetComponent<MoveTowards>();
        moveTowards.StartFollow(gameObject.transform);
    }

    private void Expired()
    {
        StopExpiredCount();
        Destroy(this.gameObject);
    }

    private void StopExpiredCount()
    {
        // The null check lets this be called more than once, for example from Collected and again
        // from Expired.
        if (expiredCoroutine != null)
        {
            StopCoroutine(expiredCoroutine);
            expiredCoroutine = null;
        }
    }
}
