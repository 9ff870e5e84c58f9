/*
 * Shows a message on a canvas tied to a given camera, placed at a world position plus an offset.
 * It animates the text with an upward coroutine drift or an Animator clip. After the given
 * duration it disables or destroys itself, or it stays up if told to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FloatingTextOverlay : MonoBehaviour
{
    [SerializeField]
    Animator Animator_TextMsg;
    [SerializeField]
    Canvas canvas;
    [SerializeField]
    RectTransform rCanvas;
    [SerializeField]
    RectTransform rAniParent;
    [SerializeField]
    Text Text_Msg;
    
    public enum E_AnimationType
    {
        UpCoroutine,
        Animation_A,
        Animation_B,
        Animation_C,
    }
    public enum E_EndType
    {
        None, 
        Disable,
        Destroy,
    }


    public void Regen(string msg, E_EndType endType, float duration, Camera targetCam, Vector3 worldPos, E_AnimationType aniType, Vector2 randomRange)
    {
        gameObject.SetActive(true);

        canvas.worldCamera = targetCam;
        Text_Msg.text = msg;
        // randomRange is added as-is, not randomized here, so callers pass the jitter they want.
        rAniParent.transform.position = worldPos + new Vector3(randomRange.x, randomRange.y, 0);

        switch (aniType) {
            case E_AnimationType.UpCoroutine:
                StartCoroutine(IeAni());
                break;

            case E_AnimationType.Animation_A:
                // The clip length is read from layer 0 before Play is called, so it comes from
                // whatever clip is current at that moment.
                duration = Animator_TextMsg.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                Animator_TextMsg.Play(DM.strPopupText01);
                break;

            case E_AnimationType.Animation_B:
                break;

            case E_AnimationType.Animation_C:
                break;
        }




        // None falls to the default branch and schedules nothing, so the message stays until other
        // code hides it.
        switch (endType)
        {
            default:
                break;
            case E_EndType.Disable:
                // Invoke finds Voke by this name, so the method name and this string must stay the
                // same.
                Invoke("Voke", duration);
                break;

            case E_EndType.Destroy:
                Destroy(gameObject, duration);
                break;
        }
    }

    IEnumerator IeAni()
    {
        // The loop has no exit and moves 200 units per second. It ends only when the object is
        // deactivated or destroyed, which stops its coroutines.
        while (true)
        {
            yield return null;
            rAniParent.anchoredPosition += new Vector2(0, 200) * Time.deltaTime;
        }
    }

    private void Voke()
    {
        gameObject.SetActive(false);
    }
}
