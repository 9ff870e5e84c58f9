/*
 * On Awake, fills the sibling Text with the localized content of the chosen text sheet entry for
 * GM.lang.
 */
using UnityEngine;
using UnityEngine.UI;


public class GloblText : MonoBehaviour
{
    [SerializeField]
    [Header("E_TextInfo 메세지 ")]
    public E_TextInfo e_TextInfo;


    private void Awake()
    {
        Text text = GetComponent<Text>();
        if (text == null)
        {
            return;
        }

        // A missing key in the dictionary throws here.
        text.text = DataSheet<E_TextInfo, TextInfo>.dic[e_TextInfo].GetContent(GM.lang);
    }
}
