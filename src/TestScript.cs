/*
 * Logs the attached GameObject's name to the Unity console on PrintName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestScript : MonoBehaviour
{
    public void PrintName()
    {
        Debug.Log(gameObject.name);
    }
}
