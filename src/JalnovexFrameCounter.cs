using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the frame rate on a Text; GM switches it off in language test mode.
/// </summary>
public class JalnovexFrameCounter : MonoBehaviour
{
    [SerializeField] Text TXT_Fps;

    private void Awake()
    {
        if (TXT_Fps == null)
        {
            TXT_Fps = GetComponent<Text>();
        }
    }

    private void Update()
    {
        // Unscaled, so it keeps counting while the game is paused.
        TXT_Fps.text = ((int)(1f / Time.unscaledDeltaTime)).ToString() + " FPS";
    }
}
