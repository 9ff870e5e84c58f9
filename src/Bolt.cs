/*
 * Animates a fired bolt in two phases. It first turns from identity toward the destination, then
 * moves there at constant speed, runs the callback once and hides itself. OnDisable also runs a
 * pending callback, so a bolt disabled mid-flight still reports. A finished bolt has already
 * cleared cb, so it reports only once.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class Bolt : MonoBehaviour
{
    Vector3 startPos;
    Vector3 destPos;
    float speed;

    Action cb;

    public void Regen(Vector3 startPos, Vector3 destPos, float speed, Action cb)
    {
        this.startPos = startPos;
        this.destPos = destPos;
        this.speed = speed;
        this.cb = cb;
        gameObject.SetActive(true);
        StartCoroutine(TraceDestCou());
    }


    IEnumerator TraceDestCou()
    {
        Vector3 pos = startPos;
        Vector3 lookDir = destPos - pos;

        Quaternion lookQuaternion = Quaternion.LookRotation(lookDir);

        Quaternion q = Quaternion.identity;

        transform.position = pos;
        transform.localRotation = q;

        //발사할 위치를 향해 회전시키기
        while (true)
        {
            yield return null;

            // Turns at up to 5000 degrees per second, so even a 180 degree turn takes about 0.036
            // s, two or three frames at 60 fps.
            q = Quaternion.RotateTowards(q, lookQuaternion, 5000 * Time.deltaTime);
            transform.localRotation = q;

            float angle = Quaternion.Angle(q, lookQuaternion);

            if (angle == 0)
            {
                break;
            }

            if (angle == 180 || angle == -180)
            {
                break;
            }
        }

        //해당 위치로 볼트 이동

        while (true)
        {
            yield return null;

            pos = Vector3.MoveTowards(pos, destPos, speed * Time.deltaTime);
            transform.position = pos;

            // MoveTowards returns exactly destPos on its final step, so this equality check is
            // reached.
            if (pos == destPos)
            {
                break;
            }
        }

        
        if (cb != null)
        {
            cb();
            cb = null;
        }
        //발사한 볼트를 안 보이게 해제
        gameObject.SetActive(false);
    }
    public void OnDisable()
    {
        if (cb != null)
        {
            cb();
            cb = null;
        }
                
    }
}
