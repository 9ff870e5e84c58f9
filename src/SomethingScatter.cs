/*
 * Moves a group of objects outward to random spots around a centre over a set time, with the
 * singleton hosting the coroutines. Each Scatting overload picks one destination per object by
 * adding a random offset between minDist and maxDist to centerPos on each axis. Every frame it
 * then moves each object a fraction of its remaining distance; that fraction starts at 0.1 and
 * shrinks by 0.05 per second, so the motion eases out. The returned Coroutine lets callers wait on
 * or stop the scatter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SomethingScatter : MonoSingletone<SomethingScatter>
{
    //
    // ===========================================================================================
    // ===========================================================================================
    #region SCATTER FUNC
    //
    public Coroutine Scatting(GameObject[] gameObjects, Vector3 centerPos, Vector3 minDist, Vector3 maxDist, float duration)
    {
        return StartCoroutine(ScattingIenum(gameObjects, centerPos, minDist, maxDist, duration));
    }

    IEnumerator ScattingIenum(GameObject[] gameObjects, Vector3 centerPos, Vector3 minDist, Vector3 maxDist, float duration)
    {
        float passTime = 0.0f;
        int cnt = gameObjects.Length;
        float speedRate = 0.1f;

        Vector3[] destPos = new Vector3[cnt];
        for(int i = 0; i < cnt; i++)
        {
            destPos[i].x = centerPos.x + Random.Range(minDist.x, maxDist.x);
            destPos[i].y = centerPos.y + Random.Range(minDist.y, maxDist.y);
            destPos[i].z = centerPos.z + Random.Range(minDist.z, maxDist.z);
        }

        // Because the test is <=, a duration of 0 still runs one frame.
        while (passTime <= duration)
        {
            var deltaTime = Time.deltaTime;
            for (int i = 0; i < cnt; i++)
            {
                var go = gameObjects[i];
                // Entries that compare equal to null, destroyed objects included, are skipped but
                // keep their slot, so indices still match destPos.
                if (go != null)
                {
                    go.transform.position = Vector3.Lerp(go.transform.position, destPos[i], speedRate);
                }
            }

            // With a duration of 1 the rate ends near 0.05; past 2 seconds it drops below 0, which
            // Vector3.Lerp clamps to 0, so the objects stop moving.
            speedRate -= 0.05f * deltaTime;
            passTime += deltaTime;
            yield return null;
        }

        yield break;
    }

    public Coroutine Scatting<T>(List<T> gameObjects, Vector3 centerPos, Vector3 minDist, Vector3 maxDist, float duration) where T : MonoBehaviour
    {
        return StartCoroutine(ScattingIenum(gameObjects, centerPos, minDist, maxDist, duration));
    }

    IEnumerator ScattingIenum<T>(List<T> gameObjects, Vector3 centerPos, Vector3 minDist, Vector3 maxDist, float duration) where T : MonoBehaviour
    {
        float passTime = 0.0f;
        int cnt = gameObjects.Count;
        float speedRate = 0.1f;

        Vector3[] destPos = new Vector3[cnt];
        for (int i = 0; i < cnt; i++)
        {
            destPos[i].x = centerPos.x + Random.Range(minDist.x, maxDist.x);
            destPos[i].y = centerPos.y + Random.Range(minDist.y, maxDist.y);
            destPos[i].z = centerPos.z + Random.Range(minDist.z, maxDist.z);
            // Unlike the array overload, this one first places every object at centerPos, so all
            // of them start from the centre.
            gameObjects[i].transform.position = centerPos;
        }


        while (passTime <= duration)
        {
            var deltaTime = Time.deltaTime;
            for (int i = 0; i < cnt; i++)
            {
                var go = gameObjects[i];
                if (go != null)
                {
                    go.transform.position = Vector3.Lerp(go.transform.position, destPos[i], speedRate);
                }
            }

            speedRate -= 0.05f * deltaTime;
            passTime += deltaTime;
            yield return null;
        }
        yield break;
    }
    #endregion
    //
    // ===========================================================================================
    // ===========================================================================================
}
