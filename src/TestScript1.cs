/*
 * Logs the current local date and time with a button-click note.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestScript1 : MonoBehaviour
{
    public void OnButtonClick()
    {
        Debug.Log($"{System.DateTime.Now} : Button Click");
    }
}
