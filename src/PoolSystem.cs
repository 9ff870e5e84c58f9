/*
 * Object pool for Unity components. The constructor clones a source object count times under a
 * parent, gives each clone a MonoPoolItem, and keeps the clones inactive in a list of capsules.
 * Deque hands out the front component, and Enque, reached through an item's BackToPool,
 * deactivates the item and appends it, so items cycle first-in first-out. An item can't leave
 * again in the same frame it came back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks whether an item sits in the pool and the frame it last returned, and forwards its return
/// to the pool through actionComebackToPool.
/// </summary>
public class MonoPoolItem : MonoBehaviour {
    public delegate void DelBackToPool();

    public bool bIsEnqued;
    public int lastBackToFrameNumber;
    public Transform poolParent;
    public bool bDisableAutoComebackToPool;
    public System.Action actionComebackToPool;

    private void OnDisable()
    {
        // With auto return on, deactivating a handed-out item returns it. Enque's own
        // SetActive(false) also lands here, but it stops at once because bIsEnqued is already set.
        if (bDisableAutoComebackToPool)
        {
            BackToPool();
        }
    }

    public void BackToPool()
    {
        // Guards against a second return, which would add the capsule to the list twice.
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

public class PoolItemCapsule<T>
{
    public T component;
    public MonoPoolItem monoPoolItem;
}

public class PoolSystem<T> where T : MonoBehaviour
{
    /// <summary>
    /// Multicast of every created item's BackToPool, used by CallBackAll.
    /// </summary>
    MonoPoolItem.DelBackToPool delBackToAllPool;

    Transform poolParent;
    //소스
    GameObject sourceGameObject = null;
    List<PoolItemCapsule<T>> capsules = null;

    public PoolSystem(GameObject srcGameObject, Transform poolParent, int count, bool bDisableAutoComebackToPool = true)
    {
        // A zero count or null source leaves capsules null: an empty pool, with nothing to destroy.
        if (count <= 0)
            return;

        if (srcGameObject == null)
            return;

        //prefab or instance
        this.sourceGameObject = srcGameObject;

        this.poolParent = poolParent;

        if (capsules != null)
            DestroyPool();

        capsules = new List<PoolItemCapsule<T>>(count);

        //add comp
        this.sourceGameObject.SetActive(true);
        MonoPoolItem poolSystemItemMono = this.sourceGameObject.GetComponent<MonoPoolItem>();
        // Only a component added here is removed below; one the source already has stays on it.
        bool bAddedComp = poolSystemItemMono == null;
        if (poolSystemItemMono == null)
        {
            poolSystemItemMono = this.sourceGameObject.AddComponent<MonoPoolItem>();
        }
        // Set on the source before cloning, so Instantiate copies these serialized values into
        // every clone.
        poolSystemItemMono.poolParent = poolParent;
        poolSystemItemMono.bDisableAutoComebackToPool = bDisableAutoComebackToPool;

        //set capsule
        for (int ii = 0; ii < count; ii++)
        {

            GameObject instObj = MonoBehaviour.Instantiate(this.sourceGameObject);
            PoolItemCapsule<T> capsule = new PoolItemCapsule<T>();



            capsule.component = instObj.GetComponent<T>();
            capsule.monoPoolItem = instObj.GetComponent<MonoPoolItem>();
            capsule.monoPoolItem.transform.SetParent(poolParent);
            capsule.monoPoolItem.gameObject.SetActive(false);
            // The capsule is declared inside the loop, so each closure re-enqueues its own item.
            capsule.monoPoolItem.actionComebackToPool = ()=>{
                Enque(capsule);
            };

            delBackToAllPool += capsule.monoPoolItem.BackToPool;
            Enque(capsule);

        }

        //remove comp
        if (bAddedComp)
            GameObject.DestroyImmediate(poolSystemItemMono, true);

        this.sourceGameObject.SetActive(false);

    }
    public int Count => capsules == null ? 0 : capsules.Count;


    /// <summary>
    /// Stamps the return frame that Deque checks.
    /// </summary>
    public void Enque(PoolItemCapsule<T> capsule)
    {
        if (capsule.monoPoolItem.bIsEnqued == true)
            return;

        capsule.monoPoolItem.bIsEnqued = true;
        capsule.monoPoolItem.lastBackToFrameNumber = Time.frameCount;
        capsule.monoPoolItem.gameObject.SetActive(false);
        capsules.Add(capsule);

    }

    /// <summary>
    /// Returns null when the pool is empty or its front item came back this frame. An item returned
    /// at frame 100 is refused at frame 100 and handed out at frame 101. Only the front is checked.
    /// </summary>
    public T Deque()
    {

        if (capsules == null || capsules.Count == 0)
            return null;

        var capsule = capsules[0];
        MonoPoolItem monoPoolItem = capsule.monoPoolItem;
        if (monoPoolItem.lastBackToFrameNumber == Time.frameCount)
        {
            return null;
        }

        monoPoolItem.bIsEnqued = false;
        capsules.RemoveAt(0);
        return capsule.component;
    }


    /// <summary>
    /// Returns every item first, then destroys every child of poolParent, pool items or not.
    /// Destroy is deferred to the end of the frame, so the child indices stay valid during the
    /// loop.
    /// </summary>
    public void DestroyPool(){
        if (capsules == null)
            return;
        CallBackAll();                
        int childCnt = poolParent.childCount;
        for (int ii = 0; ii < childCnt; ii++){
            GameObject.Destroy(poolParent.GetChild(ii).gameObject);
        }
        // The destroyed items are no longer handed out.
        capsules.Clear();
        delBackToAllPool = null;
    }        


    public void CallBackAll ()
    {
        if (delBackToAllPool != null)
        {
            delBackToAllPool();
        }
    }
 
}
