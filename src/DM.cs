/*
 * A scene-wide singleton that holds shared game data and constants. Its Awake runs fully only on
 * the first instance. That run caches a layer index and a layer mask, then parses the text and
 * item sheet assets into their DataSheet records. Static members give other scripts Animator state
 * hashes, fixed UI strings and random word picks for feedback text. Inspector fields carry the
 * sheet assets, enemy info list and sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class DM : MonoSingletone<DM>
{
    [Space]
    [Header("데이타 쉬트")]
    [Header("텍스트 정보")]
    public TextAsset TextInfoSheet;
    [Space]
    [Header("아이템 정보")]
    public TextAsset ItemInfoSheet;

    [Space]
    [Header("에너미 인포")]
    [ReadOnly(false)]
    public List<EnemyInfo> enemyInfos;

    [Space]
    [Header("스프라이트")]
    [SerializeField]
    public Sprite[] Sprites;
    /// <summary>
    /// Single layer index from NameToLayer, assigned in Awake; it stays 0 until the first instance
    /// has run Awake.
    /// </summary>
    public static int layerWallHome;
    /// <summary>
    /// Bit mask from GetMask that joins the four named layers, so one physics query can hit walls,
    /// zombies and border items together.
    /// </summary>
    public static int layerMaskToBall;

    /// <summary>
    /// NonSerialized keeps each string out of Unity serialization, so the field initializer is
    /// always the value used at runtime and no saved scene value can replace it.
    /// </summary>
    [NonSerialized]
    public string STR_Twitter = "https://mobile.twitter.com/ExampleStudio";
    [NonSerialized]
    public string STR_FaceBookAddress = "https://www.facebook.com/pg/ExampleStudio/posts/?ref=page_internal";
    [NonSerialized]
    public string STR_AssetmentAddress = "https://play.google.com/store/apps/details?id=com.ExampleStudio.ZombieBlockBreack";
    [NonSerialized]
    public string STR_OtherGameAddress = "https://play.google.com/store/apps/developer?id=Example+Studio";


    public static string AwesomeWordRandom
    {
        get
        {
            // The int overload of Random.Range excludes its max, so the index runs from 0 to
            // Length - 1.
            return AwesomeWords[UnityEngine.Random.Range(0,AwesomeWords.Length)];
        }
    }
    public static string WrongWordRandom
    {
        get
        {
            return WrongWords[UnityEngine.Random.Range(0, WrongWords.Length)];
        }
    }



    protected override void Awake()
    {
        base.Awake();

        // A later duplicate stops here after base.Awake, so the layer values are set and the
        // sheets parsed only once.
        if(!IsFirst)
        {
            return;
        }

        layerWallHome = LayerMask.NameToLayer("WallHome");
        layerMaskToBall = LayerMask.GetMask(new string[] { "WallHome", "Wall", "Zombie", "BoarderItem" });

        // GloblText.Awake looks up DataSheet<E_TextInfo, TextInfo>.dic, so this parse must finish
        // before any such lookup.
        DataSheet<E_TextInfo, TextInfo>.Parser_TextToRecords(TextInfoSheet);
        DataSheet<E_ItemInfo, ItemInfo>.Parser_TextToRecords(ItemInfoSheet);
    }



    static public string strPlay = "Play";
    static public string strOpen = "Open";
    static public string strClose = "Close";
    static public string strPopupText01 = "PopupText01";
    static public string strXMark = "X ";
    static public string strEmptyMark = string.Empty;
    static public string strPlusOne = "+1";
    static public string strTextDamagePopup = "TextDamagePopup";
    /// <summary>
    /// This is a verbatim string, so it holds a literal backslash-n-backslash-r character sequence,
    /// not control characters, while strLineFeedTo is a real newline.
    /// </summary>
    static public string strLineFeedFrom = @"\n\r";
    static public string strLineFeedTo = "\n";

    /// <summary>
    /// Hashes the same text as id_TextDamagePopup, so both fields hold equal values.
    /// </summary>
    static public int strTextDamagePopupID = Animator.StringToHash(strTextDamagePopup);
    static public int BaseLayerAnimId = Animator.StringToHash("BaseLayerAnimId");
    /// <summary>
    /// These hash full "Base Layer.State" paths, so they match AnimatorStateInfo.fullPathHash and
    /// not shortNameHash.
    /// </summary>
    static public int id_Idle = Animator.StringToHash("Base Layer.Idle");
    static public int id_Walk = Animator.StringToHash("Base Layer.Walk");
    static public int id_Run = Animator.StringToHash("Base Layer.Run");
    static public int id_Appear_A = Animator.StringToHash("Base Layer.Appear_A");
    static public int id_Appear_B = Animator.StringToHash("Base Layer.Appear_B");
    static public int id_Appear_C = Animator.StringToHash("Base Layer.Appear_C");
    static public int id_Death_A = Animator.StringToHash("Base Layer.Death_A");
    static public int id_Death_B = Animator.StringToHash("Base Layer.Death_B");
    static public int id_Death_C = Animator.StringToHash("Base Layer.Death_C");
    static public int id_Attack_A = Animator.StringToHash("Base Layer.Attack_A");
    static public int id_Attack_B = Animator.StringToHash("Base Layer.Attack_B");
    static public int id_Attack_Bite = Animator.StringToHash("Base Layer.Attack_Bite");
    static public int id_Damaged_A = Animator.StringToHash("Base Layer.Damaged_A");
    static public int id_Damaged_B = Animator.StringToHash("Base Layer.Damaged_B");
    static public int id_Scream = Animator.StringToHash("Base Layer.Scream");
    static public int id_TextDamagePopup = Animator.StringToHash("TextDamagePopup");


    /// <summary>
    /// AwesomeWordRandom picks from this pool; WrongWords below serves WrongWordRandom the same
    /// way.
    /// </summary>
    static public string[] AwesomeWords = new string[]
    {
        "Surprising",
        "Amazing",
        "Astonishing",
        "Astounding",
        "Shocking",
        "Startling",
        "Marvelous",
        "Excellent",
        "Magnificent",
        "Great",
        "Superb",
        "Fine",
        "Splendid",
        "Grand",
        "Honorable",
        "Respectable",
        "Admirable",
        "Worthy",
        "Praiseworthy",
        "Nice",
        "Cool",
        "Lovely",
        "Fabulous",
        "Fashionable",
        "Stylish",
        "Blissful",
        "Entrancing",
        "Huge",
        "Immense",
        "Awesome",
        "Intensive",
        "Powerful",
        "Strong",
        "Outstanding",
        "Remarkable",
        "Colossal",
        "Enormous",
        "Exceptional",
        "Unlimited",
        "Supreme",
        "Best",
        "Special",
        "Particular",
        "Unique",
        "Legendary",
        "Absolute"
    };
    static public string[] WrongWords = new string[]
    {
        "Wrong",
        "Erroneous",
        "Mistaken",
        "Amiss",
        "Inappropriate",
        "Inadequate",
        "Unsuitable",
        "Unfit",
        "Maladapted",
        "Bad",
    };
}
