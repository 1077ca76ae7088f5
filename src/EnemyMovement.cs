/*
 * Extends MoveScript with two states. In FirstAttack, SwitchDirection uses two counters to
 * alternate between a random vertical direction and level flight, one call at a time. In
 * SecondAttack, vertical direction is zeroed and speed becomes speedSecondAttack on each call.
 * AwakeMovement saves the original speed so that setting FirstAttack can restore it, and
 * randomizes the steady counter so each enemy starts at a different point in the cycle.
 */
using System;
using UnityEngine;

public class EnemyMovement : MoveScript
{
    public enum State { FirstAttack, SecondAttack };

    private Vector2 speedOriginal;
    private State _state;

    private int switchDirectionCnt = 0;
    private int steadyDirectionCnt = 0;
    public int switchDirectionPause = 20;
    public int steadyDirectionPause = 100;

    public Vector2 speedSecondAttack = new Vector2(3, 3);

    public State state
    {
        get { return _state; }
        set
        {
            // Setting FirstAttack restores speedOriginal. Setting SecondAttack only levels the
            // direction here, and the speed change comes from Slow during SetMovement.
            _state = value;
            switch (_state)
            {
                case State.FirstAttack:
                    speed = speedOriginal;
                    break;
                case State.SecondAttack:
                    direction.y = 0;
                    break;
            }
        }
    }

    protected override void AwakeMovement()
    {
        speedOriginal = speed;
        steadyDirectionCnt = UnityEngine.Random.Range(0, steadyDirectionPause);
        _state = State.FirstAttack;
    }

    protected override void SetMovement()
    {
        switch (_state)
        {
            case State.FirstAttack:
                SwitchDirection();
                base.SetMovement();
                break;
            case State.SecondAttack:
                base.SetMovement();
                Slow();
                break;
        }
    }

    /// <summary>
    /// A counter equal to its pause triggers its action once. A counter set to pause + 1 is parked,
    /// matching neither the equality nor the less-than test. With pauses 20 and 100, a random
    /// direction is held for about 20 calls, then y is zeroed and kept level for about 100 calls,
    /// and the cycle repeats.
    /// </summary>
    void SwitchDirection()
    {
        // This runs only when both counters are zero. It then picks at random which phase comes
        // first by parking the other counter.
        if (switchDirectionCnt == 0 && steadyDirectionCnt == 0)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                switchDirectionCnt = switchDirectionPause + 1;
                steadyDirectionCnt = steadyDirectionPause;
            }
            else
            {
                switchDirectionCnt = switchDirectionPause;
                steadyDirectionCnt = steadyDirectionPause + 1;
            }
        }

        if (steadyDirectionCnt == steadyDirectionPause)
        {
            direction.y = UnityEngine.Random.Range(-1f, 1f);
            // Restarting the switch counter begins the random-direction phase, and the steady
            // counter is parked at pause + 1.
            switchDirectionCnt = 0;
            steadyDirectionCnt++;
        }
        else if (steadyDirectionCnt < steadyDirectionPause)
        {
            steadyDirectionCnt++;
        }

        if (switchDirectionCnt == switchDirectionPause)
        {
            direction.y = 0;
            // Restarting the steady counter begins the level phase, and the switch counter is
            // parked at pause + 1.
            steadyDirectionCnt = 0;
            switchDirectionCnt++;
        }
        else if (switchDirectionCnt < switchDirectionPause)
        {
            switchDirectionCnt++;
        }
    }

    void Slow()
    {
        speed = speedSecondAttack;
    }
}
