/*
 * Plays a zombie's animations on the Animator of the same GameObject, either by firing a trigger
 * or by cross-fading to a state on layer 0; a request that is not a forced restart is honoured
 * only from idle.
 */
using UnityEngine;

public class ZombieController : MonoBehaviour
{
    //
    // ==========================================================================================
    // ==========================================================================================
    #region VARIABLES
    public Animator Animator;
    public float[] length;

    float curChangeTime;
    float nextChangeTime;
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region MonoBehaviour VIRTUAL FUNC
    void Awake()
    {
        // Replaces any Animator assigned in the Inspector with the component on this GameObject.
        Animator = GetComponent<Animator>();
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================


    //
    // ==========================================================================================
    // ==========================================================================================
    #region FUNC
    public void TriggerAnimator(int id_Action, bool isForced = false)
    {
        // id_Action is an Animator parameter id, such as one from Animator.StringToHash, not a
        // state hash.
        Animator.SetTrigger(id_Action);
    }

    public void PlayAnimation(bool restartSameAnimation, int requestAnimId)
    {
        if (restartSameAnimation)
        {
            // A forced restart cross-fades over 0.08 seconds into the state again, even when that
            // state is already playing.
            Animator.CrossFadeInFixedTime(requestAnimId, 0.08f, 0);
        }
        else
        {
            AnimatorStateInfo stateInfo = Animator.GetCurrentAnimatorStateInfo(0);

            // requestAnimId is compared with fullPathHash, so it must be a full-path state hash; a
            // request for the state already playing does nothing.
            if (stateInfo.fullPathHash == requestAnimId)
            {
                return;
            }
            else if (stateInfo.fullPathHash == DM.id_Idle)
            {
                // From idle, the id is written to the DM.BaseLayerAnimId integer before the
                // cross-fade; in any other state the request is dropped.
                Animator.SetInteger(DM.BaseLayerAnimId, requestAnimId);
                Animator.CrossFadeInFixedTime(requestAnimId, 0.08f, 0);
                return;
            }
        }
    }
    #endregion
    //
    // ==========================================================================================
    // ==========================================================================================
}
