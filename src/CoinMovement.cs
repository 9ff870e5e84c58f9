/*
 * Moves a coin sprite through coroutines. RegenToTargetCou steps it through world space at a fixed
 * speed and calls back on arrival. TraceUI eases it toward a UI element seen by the UI camera,
 * then calls back and deactivates the coin. TraceUI stops every coroutine on this component first,
 * so it cuts short a world-space move. The UI trace works in viewport coordinates: the target goes
 * through the UI camera and the coin back through the main camera on each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DefineDatas;

public class CoinMovement : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer sprite_Coin;

    [SerializeField]
    private AnimationCurve curve_Move;

    [ReadOnly(false)]
    private Vector3 currentVelocity;

    private Camera mainCam;

    private void Awake()
    {
        if(!sprite_Coin)
        {
            sprite_Coin = GetComponentInChildren<SpriteRenderer>();
        }
    }
    public void MoveToDest(Vector3 startPos, Vector3 destPos, float speed, Action ac)
    {
        StartCoroutine(RegenToTargetCou(startPos, destPos, speed, ac));
    }

    public IEnumerator RegenToTargetCou(Vector3 startPos, Vector3 destPos, float speed, Action ac)
    {
        Vector3 pos = startPos;

        while (true)
        {

            // The first step happens before the first yield, so when startPos equals destPos the
            // callback runs straight away. Nothing here hides or destroys the coin.
            pos = Vector3.MoveTowards(pos, destPos, speed * Time.deltaTime);
            transform.position = pos;

            if (pos == destPos)
            {
                if (ac != null)
                {
                    ac();
                }

                break;
            }

            yield return null;
        }
    }



    IEnumerator WaitTimeCou(float waitTime, Action endAction)
    {
        // With a waitTime of 0 or less, endAction is never called.
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);

            if (endAction != null)
            {
                endAction();
            }
        }
        yield break;
    }

    IEnumerator TraceUITargetCou(Vector3 startWorldPos, Transform targetUI, float arriveTime, Action arriveAction)
    {

        Camera mainCam = GM.inst.mainCam;
        Camera uiCam = GM.inst.uiCamCon;

        Vector3 uvSrc = mainCam.WorldToViewportPoint(transform.position);
        Vector3 uvTarget = uiCam.WorldToViewportPoint(targetUI.position);

        transform.position = startWorldPos;

        while (true)
        {
            Vector3 relativeTargetPos = mainCam.ViewportToWorldPoint(uvTarget);
            Vector3 currentPos = transform.position;

            relativeTargetPos.z = 1;
            // Moves at a fixed 20 units per second with z pinned to 1. The target's viewport point
            // is sampled once, before the loop.
            currentPos = Vector3.MoveTowards(currentPos, relativeTargetPos, 20 * Time.deltaTime);
            transform.position = currentPos;

            if (currentPos == relativeTargetPos)
            {
                break;
            }

            yield return null;
        }

        if (arriveAction != null)
        {
            arriveAction();
        }        
    }

    public void TraceUI(Transform destTarget, Action endCallback)
    {
        StopAllCoroutines();
        StartCoroutine(TraceCou(destTarget, endCallback));
    }

    IEnumerator TraceCou(Transform destTarget, Action endCallback)
    {
        mainCam = GM.inst.mainCam;
        // Resets the SmoothDamp velocity so speed from an earlier trace does not carry over.
        currentVelocity = Vector3.zero;

        Vector3 currentViewportPos = GM.inst.mainCam.WorldToViewportPoint(transform.position);
        Vector3 destViewportPos = GM.inst.uiCamCon.WorldToViewportPoint(destTarget.position);       

        while (true)
        {
            // Eases in viewport space with a 0.3 s smooth time.
            currentViewportPos = Vector3.SmoothDamp(currentViewportPos, destViewportPos, ref currentVelocity, 0.3f);

            Vector3 currentWorldPos = mainCam.ViewportToWorldPoint(currentViewportPos);
            currentWorldPos.z = transform.position.z;

            transform.position = currentWorldPos;

            // Stops within about 0.32 viewport units, because the squared distance is compared
            // with 0.1. The coin is not snapped onto the target.
            if ((currentViewportPos - destViewportPos).sqrMagnitude < 0.1f)
            {
                break;
            }

            yield return null;
        }

        if(endCallback!= null)
        {
            endCallback();
        }
        endCallback = null;
        gameObject.SetActive(false);
    }
}
