/*
 * Steps an Animator through four positions in a loop, playing a clip named "R" or "L" followed by
 * the current state number before moving the state up or down. Each rotation clears isReady, and
 * the Timer coroutine sets it back after 0.35 seconds, so calls made during that window are
 * ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationController : MonoBehaviour {

    /// <summary>
    /// Always between 1 and 4. For example, at 4 a right rotation plays "R4" and wraps to 1, and at
    /// 1 a left rotation plays "L1" and wraps to 4.
    /// </summary>
    private int _CurrentState = 1;
    public bool isReady = true;

    public void Rotate(bool right)
    {

        if (isReady)
        {
            if (right)
            {
                GetComponent<Animator>().Play("R" + _CurrentState.ToString());

                if (_CurrentState == 4)
                {
                    _CurrentState = 1;
                    isReady = false;
                    // Started by name as a string, which is how Unity locates the Timer method.
                    StartCoroutine("Timer");
                }
                else
                {
                    _CurrentState += 1;
                    isReady = false;
                    StartCoroutine("Timer");
                }
            }
            else
            {
                GetComponent<Animator>().Play("L" + _CurrentState.ToString());
                if (_CurrentState == 1)
                {
                    _CurrentState = 4;
                    isReady = false;
                    StartCoroutine("Timer");
                }
                else
                {
                    _CurrentState -= 1;
                    isReady = false;
                    StartCoroutine("Timer");
                }
            }
        }
    }

    IEnumerator Timer()
    {
        if(!isReady)
        {
            yield return new WaitForSeconds(0.35f);
            isReady = true;
        }
    }

}
