/*
 * Schedules a destroy or a disable of its GameObject each time the GameObject is enabled, so
 * pooled effects switch themselves off.
 */
using UnityEngine;



public class EffectAutoDisable : MonoBehaviour
{
    [Space]
    [Tooltip("자동 파괴 시간 0 보다 크다면 동작")]
    public float autoDestroyTime = 0;
    [Space]
    [Tooltip("자동 디스에이블 시간 0 보다 크다면 동작")]
    public float autoDisableTime = 1;


    public void OnEnable()
    {
        // A value of 0 or less turns the timer off. With the defaults, only the 1 second disable
        // runs.
        if (0 < autoDestroyTime)
        {
            Destroy(gameObject, autoDestroyTime);
        }
        if (0 < autoDisableTime)
        {
            // Invoke finds the method by this string, so a rename of AutoDisable breaks the call
            // without a compile error.
            Invoke("AutoDisable", autoDisableTime);
        }
    }
    private void AutoDisable()
    {
        gameObject.SetActive(false);
    }
}
