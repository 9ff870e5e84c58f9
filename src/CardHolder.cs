/*
 * Drives one card. It sizes the card's sprites, colours the lower sprite when the card is placed,
 * and turns the card between a mask face and a number face through animator triggers. Awake checks
 * the sprite references and scales the card to one world unit. Regen picks a red or random colour,
 * moves the card and shows it. Flip either forces a face or, with Inverse, toggles from the face
 * recorded in flipStatus.
 */
using UnityEngine;
using UnityEngine.UI;
using DefineDatas;

public class CardHolder : MonoBehaviour
{
    [SerializeField,Space, Header("Animator")]
    Animator ANI_Holder;
    [SerializeField,Space, Header("Sprite Renderer")]
    SpriteRenderer SPR_Up;
    [SerializeField]
    SpriteRenderer SPR_Mid;
    [SerializeField]
    SpriteRenderer SPR_Down;
    [SerializeField]
    SpriteRenderer SPR_HeighLight;

    [SerializeField, Space, Header("Color")]
    public Color COL_Masked;
    [SerializeField]
    public Color COL_Numbered;
    [SerializeField]
    public Color COL_RedCard;
    [SerializeField]
    public Color COL_NoUseItem;

    [SerializeField, Space, Header("Text Number")]
    Text TXT_BackNumber;

    [ReadOnly(false)]
    private Color SelectedColor;

    [ReadOnly(false)]
    public bool bIsRedCard;

    [ReadOnly(false)]
    public bool bIsAvailableItem = true;

    public E_CardFlip flipStatus;

    private void Awake()
    {
        if (SPR_Up == null || SPR_Down == null || SPR_Mid == null)
        {
            Debug.LogError(gameObject.name + " : ChardHolder child spritRenderer not Serialized !");
        }

        ReScaleToFitUnit(1);
    }

    public void ReScaleToFitUnit(float unit)
    {
        // Makes the sprite texture span unit world units. A 200 px wide texture at 100 pixels per
        // unit is 2 units wide by default, so unit 1 gives scale 0.5.
        float scale = unit* SPR_Up.sprite.pixelsPerUnit/ SPR_Up.sprite.texture.width;

        SPR_Up.transform.localScale = new Vector3(scale,scale,scale);
        SPR_Mid.transform.localScale = new Vector3(scale,scale,scale);
        SPR_Down.transform.localScale = new Vector3(scale,scale,scale);
        SPR_HeighLight.transform.localScale = new Vector3(scale,scale,scale);
        // Each call adds a further random z rotation to the highlight's current rotation.
        SPR_HeighLight.transform.rotation =  SPR_HeighLight.transform.rotation * Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360));
    }

    public void Regen(Vector3 pos, bool bIsRedCard, bool bIsAvailable)
    {
        this.bIsRedCard = bIsRedCard;
        this.bIsAvailableItem = bIsAvailable;
        if (bIsRedCard)
        {
            // COL_Numbered is overwritten, so it keeps whichever colour was set last.
            COL_Numbered = COL_RedCard;
            SPR_Down.color = COL_Numbered;
        }
        else
        {          

            // Hue is drawn from 35 to 265 degrees and divided by 360 to fit HSVToRGB's 0 to 1
            // range. For example, 180 becomes 0.5, at saturation and value 0.8.
            float rand = UnityEngine.Random.Range(35f,265f);
            
            COL_Numbered = Color.HSVToRGB(rand/360, 0.8f, 0.8f);           
            SPR_Down.color = COL_Numbered;
        }

        transform.position = pos;
        gameObject.SetActive(true);
    }

    internal void Flip(E_CardFlip cardFlip)
    {
        // Inverse does nothing unless flipStatus is ToMask or ToNumber.
        if (cardFlip == E_CardFlip.Inverse)
        {
            if (flipStatus == E_CardFlip.ToMask)
            {
                FlipToNumber();
            }
            else if (flipStatus == E_CardFlip.ToNumber)
            {
                FlipToMask();
            }        
            
        }
        else
        {
            if(cardFlip == E_CardFlip.ToMask)
            {
                FlipToMask();
            }
            else if(cardFlip == E_CardFlip.ToNumber)
            {
                FlipToNumber();
            }
        }
       
    }

    /// <summary>
    /// flipStatus records the trigger that was sent, not whether the animation has finished.
    /// </summary>
    private void FlipToMask()
    {
        ANI_Holder.SetTrigger("RotateToMask");
        flipStatus = E_CardFlip.ToMask;
    }

    private void FlipToNumber()
    {
        ANI_Holder.SetTrigger("RotateToNumber");
        flipStatus = E_CardFlip.ToNumber;
    }

    public void SetCardColor(Color32 color)
    {
        // Changes only the middle sprite; the lower sprite keeps its Regen colour.
        SPR_Mid.color = color;
    }
}
