/*
 * Object pool built on its own item component, PoolSystemItemMono_Old, and capsule type. The
 * constructor clones the source count times under poolParent. Each clone holds a closure that
 * appends it back to capsules_Old, and the clones are taken from the front in first-in first-out
 * order. The component's bIsEnqued and lastBackToFrameNumber fields stop double returns and stop
 * reuse in the frame an item came back. DestroyPool returns everything and then destroys the
 * parent's children.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolSystemItemMono_Old : MonoBehaviour
{
    public delegate void DelBackToPool();
    public bool bIsEnqued;
    public int lastBackToFrameNumber;
    public Transform poolParent;
    public bool bDisableAutoComebackToPool;
    public System.Action actionComebackToPool;

    /// <summary>
    /// Only when auto return is on; the SetActive(false) inside Enque lands here harmlessly because
    /// bIsEnqued is already true.
    /// </summary>
    private void OnDisable()
    {
        if (bDisableAutoComebackToPool)
        {
            BackToPool();
        }
    }

    /// <summary>
    /// Reparents the item under the pool first, then hands it to the pool's closure; an item
    /// already in the pool is left alone.
    /// </summary>
    public void BackToPool()
    {
        if (bIsEnqued)
            return;

        if (poolParent != null)
        {
            transform.SetParent(poolParent);
        }
        if (actionComebackToPool != null)
        {
            actionComebackToPool();
        }
    }
}

public class PoolItemCapsule_Old<T>
{
    public T component;
    public PoolSystemItemMono_Old monoPoolItem;
}

public class PoolSystem_Old<T> where T : MonoBehaviour
{
    /// <summary>
    /// Accumulates every clone's BackToPool so CallBackAll can return all items at once.
    /// </summary>
    PoolSystemItemMono_Old.DelBackToPool delBackToAllPool;

    Transform poolParent;
    //소스
    GameObject sourceGameObject = null;
    List<PoolItemCapsule_Old<T>> capsules_Old = null;

    public PoolSystem_Old(GameObject srcGameObject, Transform poolParent, int count, bool bDisableAutoComebackToPool = true)
    {
        // A zero count or null source leaves capsules_Old null: an empty pool, with nothing to
        // destroy.
        if (count <= 0)
            return;

        if (srcGameObject == null)
            return;

        //prefab or instance
        this.sourceGameObject = srcGameObject;

        this.poolParent = poolParent;

        if (capsules_Old != null)
            DestroyPool();

        capsules_Old = new List<PoolItemCapsule_Old<T>>(count);

        //add comp
        this.sourceGameObject.SetActive(true);
        PoolSystemItemMono_Old poolSystemItemMono = this.sourceGameObject.GetComponent<PoolSystemItemMono_Old>();
        // Only a component added here is removed below; one the source already has stays on it.
        bool bAddedComp = poolSystemItemMono == null;
        if (poolSystemItemMono == null)
        {
            poolSystemItemMono = this.sourceGameObject.AddComponent<PoolSystemItemMono_Old>();
        }
        // Written to the source before the loop so that every clone inherits these serialized
        // settings through Instantiate.
        poolSystemItemMono.poolParent = poolParent;
        poolSystemItemMono.bDisableAutoComebackToPool = bDisableAutoComebackToPool;

        //set capsule
        for (int ii = 0; ii < count; ii++)
        {
            GameObject instObj = MonoBehaviour.Instantiate(this.sourceGameObject);
            PoolItemCapsule_Old<T> capsule_Old = new PoolItemCapsule_Old<T>();



            capsule_Old.component = instObj.GetComponent<T>();
            capsule_Old.monoPoolItem = instObj.GetComponent<PoolSystemItemMono_Old>();
            capsule_Old.monoPoolItem.transform.SetParent(poolParent);
            capsule_Old.monoPoolItem.gameObject.SetActive(false);
            // Each iteration has its own capsule_Old variable, so every item's callback enqueues
            // the right capsule.
            capsule_Old.monoPoolItem.actionComebackToPool = () =>
            {
                Enque(capsule_Old);
            };

            // Subscribing here is what lets CallBackAll reach items that are out of the pool.
            delBackToAllPool += capsule_Old.monoPoolItem.BackToPool;
            Enque(capsule_Old);

        }

        //remove comp
        if (bAddedComp)
            GameObject.DestroyImmediate(poolSystemItemMono, true);

        this.sourceGameObject.SetActive(false);

    }
    public int Count => capsules_Old == null ? 0 : capsules_Old.Count;


    /// <summary>
    /// Rejects an item already in the pool; otherwise it deactivates the item and appends it at the
    /// back with this frame's number.
    /// </summary>
    public void Enque(PoolItemCapsule_Old<T> capsule_Old)
    {
        if (capsule_Old.monoPoolItem.bIsEnqued == true)
            return;

        capsule_Old.monoPoolItem.bIsEnqued = true;
        capsule_Old.monoPoolItem.lastBackToFrameNumber = Time.frameCount;
        capsule_Old.monoPoolItem.gameObject.SetActive(false);
        capsules_Old.Add(capsule_Old);

    }

    /// <summary>
    /// FIFO take from the front. It gives null when the pool is empty or when the front item
    /// returned during this same Time.frameCount, even if later items are ready.
    /// </summary>
    public T Deque()
    {

        if (capsules_Old == null || capsules_Old.Count == 0)
            return null;

        var capsule = capsules_Old[0];
        PoolSystemItemMono_Old monoPoolItem = capsule.monoPoolItem;
        if (monoPoolItem.lastBackToFrameNumber == Time.frameCount)
        {
            return null;
        }

        monoPoolItem.bIsEnqued = false;
        capsules_Old.RemoveAt(0);
        return capsule.component;
    }


    /// <summary>
    /// Children are destroyed at the end of the frame, so looping by index over the count taken
    /// beforehand reaches every child, including objects that are not pool items.
    /// </summary>
    public void DestroyPool()
    {
        if (capsules_Old == null)
            return;
        CallBackAll();
        int childCnt = poolParent.childCount;
        for (int ii = 0; ii < childCnt; ii++)
        {
            GameObject.Destroy(poolParent.GetChild(ii).gameObject);
        }
        // The destroyed items are no longer handed out.
        capsules_Old.Clear();
        delBackToAllPool = null;
    }


    /// <summary>
    /// Each BackToPool skips items already in the pool, so repeated calls are harmless.
    /// </summary>
    public void CallBackAll()
    {
        if (delBackToAllPool != null)
        {
            delBackToAllPool();
        }
    }

}
