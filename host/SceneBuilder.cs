// The host's part that Unity would load from the game's scene and prefab files, which are not written:
// it builds the scene the scripts expect, with blank placeholders for the art and sounds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>
    /// DeclaredOnly returns just the fields declared on the exact type asked. Fill therefore walks
    /// the base types itself and meets each field once, and Set finds a field only on the target's
    /// own class.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Starts the program afresh: forgets the engine's and the scripts' static state, builds the scene and loads it.</summary>
    public static void Build(SystemLanguage language = SystemLanguage.English)
    {
        Engine.Reset();
        // Each closed MonoSingletone<X> in a type's base chain gets its static _inst cleared, so
        // instances from an earlier Build are not returned. Open generic bases, such as
        // CanvasWindow<T>'s, are skipped because their static field cannot be set.
        foreach (Type type in typeof(GM).Assembly.GetTypes())
            for (Type t = type.BaseType; t != null; t = t.BaseType)
                if (t.IsGenericType && !t.ContainsGenericParameters && t.GetGenericTypeDefinition() == typeof(MonoSingletone<>))
                    t.GetField("_inst").SetValue(null, null);
        // Each window adds its Hide in Awake, so the delegate is emptied before the new windows
        // wake. Otherwise HideAll would also call the old windows.
        CanvasRoot.HideAll = null;
        PlayerInfo.bNeedSave = false;
        PlayerInfo.IsCanPlayerInput = true;

        // Every top-level object goes into roots in creation order, and the list goes to LoadScene
        // at the end. Window adds its canvas itself.
        var roots = new List<GameObject>();
        GameObject Add(GameObject root) { roots.Add(root); return root; }

        // GM first (its Awake sets the language), then DM (its sheets name items in that language).
        GM gm = Add(Root("GM", false, typeof(GM))).GetComponent<GM>();
        // Root leaves the object inactive, so this field is set before GM's Awake can read it.
        gm.testLanguage = language;
        DM dm = Add(Root("DM", false, typeof(DM))).GetComponent<DM>();
        // Both sheets are read from a Data folder beside the program. File.ReadAllText throws if
        // either file is missing.
        string data = Path.Combine(AppContext.BaseDirectory, "Data");
        dm.TextInfoSheet = new TextAsset(File.ReadAllText(Path.Combine(data, "TextInfo.tsv"))) { name = "TextInfo" };
        dm.ItemInfoSheet = new TextAsset(File.ReadAllText(Path.Combine(data, "ItemInfo.tsv"))) { name = "ItemInfo" };

        GameObject cam = Add(Root("MainCamera", false, typeof(Camera), typeof(MainCamera), typeof(Imphenzia.GradientSkyCamera)));
        cam.tag = "MainCamera";
        // The camera hangs 10 units above the board, and the 90° turn about X points it straight
        // down, so the board lies in the XZ plane.
        cam.transform.position = new Vector3(0f, 10f, 0.25f);
        cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        cam.GetComponent<Camera>().orthographic = true;
        Child("BoarderItemUICam", cam.transform, typeof(Camera)).GetComponent<Camera>().orthographic = true;
        Child("SkyParticle", cam.transform, typeof(ParticleSystem));
        GameObject uiCam = Add(Root("UICamera", false, typeof(Camera), typeof(UICamera)));
        uiCam.GetComponent<Camera>().orthographic = true;
        uiCam.transform.position = new Vector3(100f, 0f, 0f);

        GameObject sm = Add(Root("SM", false, typeof(SM)));
        foreach (string source in new[] { "BgmAudioSource", "SfxAudioSource", "SfxAudioSource2" }) Child(source, sm.transform, typeof(AudioSource));
        SM sound = sm.GetComponent<SM>();
        // Fill leaves array fields alone, so the death sounds are set by hand.
        sound.sfxZombieDie = new[] { Clip("sfxZombieDie0", 0.5f), Clip("sfxZombieDie1", 0.5f) };
        Fill(sound);
        // Set after Fill, so it replaces any 0.3 s clip Fill gave this field with a 120 s one.
        sound.bgmBackgroudMusic = Clip("bgmBackgroudMusic", 120f);

        PrefabManager prefabs = Add(Root("PrefabManager", false, typeof(PrefabManager))).GetComponent<PrefabManager>();
        BuildPrefabs(prefabs, Child("Prefabs", prefabs.transform));
        gm.pFloatingMsg = prefabs.pFloatingMsg;

        GameObject home = Add(Root("BallHome", false, typeof(BallHome)));
        // At z −2 the home sits on the face of the home wall, whose box spans z −2.5 to −2.0.
        home.transform.position = new Vector3(0f, 0f, -2f);
        Child("LineDrawtMain", home.transform, typeof(LineRenderer));
        Child("LineDrawSub", home.transform, typeof(LineRenderer));
        Child("LineTargetBall", home.transform);
        Child("SubLineTargetBall", home.transform);
        // The canvas child gets a RectTransform. The text under it becomes a UI object because its
        // parent is a RectTransform.
        Child("Text_BallCounter", Child("Canvas_BallCount", home.transform, typeof(RectTransform), typeof(Canvas)).transform, typeof(Text));

        Boarder boarder = Add(Root("Boarder", false, typeof(Boarder))).GetComponent<Boarder>();
        boarder.backGroundSprite = Child("BackGround", boarder.transform, typeof(SpriteRenderer));
        boarder.pfBoderItem = prefabs.pBoarderItem;

        // A ball at BallHome already touches the home wall: that contact is the one Ball ignores at launch.
        Add(Wall("WallHome", "WallHome", new Vector3(0f, 0f, -2.25f), new Vector3(4f, 1f, 0.5f)));
        // The side walls, 0.5 thick at x ±1.75, span ±1.5 to ±2, and the top wall spans z 2.0 to
        // 2.5. Together with the home wall they leave a field from x −1.5 to 1.5 and z −2 to 2.
        Add(Wall("WallLeft", "Wall", new Vector3(-1.75f, 0f, 0f), new Vector3(0.5f, 1f, 6f)));
        Add(Wall("WallRight", "Wall", new Vector3(1.75f, 0f, 0f), new Vector3(0.5f, 1f, 6f)));
        Add(Wall("WallTop", "Wall", new Vector3(0f, 0f, 2.25f), new Vector3(4f, 1f, 0.5f)));

        Add(Root("AdsManager", false, typeof(AdsManager), typeof(GoogleAdsManager)));
        Add(Root("GooglePlayManager", false, typeof(GooglePlayManager)));
        // FrameCounter is not filled: its Awake takes the Text from its own object.
        Add(Root("FrameCounter", true, typeof(Text), typeof(JalnovexFrameCounter)));

        Canvas_Lobby lobby = Window<Canvas_Lobby>(roots);
        Fill(lobby);
        // Find looks for the child Fill made for a field named Button_Play, and the label goes
        // under it.
        Label(lobby.transform.Find("Button_Play"), E_TextInfo.Play);
        Label(lobby.transform.Find("Button_Help"), E_TextInfo.Help);
        Fill(Window<Canvas_Coin>(roots));
        // The stage-start button and message go under ANI_StageStart, so Canvas_InGame.Show hides
        // them along with it. ANI_StageStart is declared before both, so it already exists when
        // they are filled.
        Canvas_InGame inGame = Fill(Window<Canvas_InGame>(roots), ("BTN_StageStart", "ANI_StageStart"), ("TXT_StageStartMsg", "ANI_StageStart"));
        Label(inGame.transform.Find("BTN_Shop"), E_TextInfo.Shop);
        Window<Canvas_TouchMask>(roots);
        Canvas_Setting setting = Fill(Window<Canvas_Setting>(roots));
        foreach (Toggle toggle in setting.GetComponentsInChildren<Toggle>(true)) toggle.isOn = true;
        Fill(Window<Canvas_Credit>(roots));
        Label(Fill(Window<Canvas_Help>(roots)).transform, E_TextInfo.HelpContent);
        Canvas_Pause pause = Fill(Window<Canvas_Pause>(roots));
        foreach (Toggle toggle in pause.GetComponentsInChildren<Toggle>(true)) toggle.isOn = true;
        Canvas_Shop shop = Window<Canvas_Shop>(roots);
        // ConfirmRow is no field, so Fill would not make it. It is created first so that the nest
        // below can find it.
        Child("ConfirmRow", shop.transform);
        Fill(shop, ("Button_ConfirmButton", "ConfirmRow"));
        // One shop item for each E_ItemInfo value, five in all, each named after its value under
        // the Obj_Box child.
        foreach (E_ItemInfo item in Enum.GetValues(typeof(E_ItemInfo)))
            Fill(Child(item.ToString(), shop.transform.Find("Obj_Box"), typeof(Canvas_ShopItem)).GetComponent<Canvas_ShopItem>()).e_ItemInfo = item;
        var nestButtons = new[] { ("Text_A", "Button_A"), ("Text_B", "Button_B"), ("Text_C", "Button_C") };
        Fill(Window<Canvas_ConfirmWithCaption>(roots), nestButtons);
        Fill(Window<Canvas_ConfirmNoCaption>(roots), nestButtons);
        Fill(Window<Canvas_LineMsg>(roots));
        Fill(Window<Canvas_GameOver>(roots));
        Window<Canvas_LeaderBoard>(roots);
        Fill(Window<Canvas_Logo>(roots));
        Fill(Window<Canvas_Quit>(roots));
        Window<Canvas_Ok>(roots);
        Fill(Window<Canvas_Fade>(roots));

        Engine.LoadScene(roots.ToArray());
    }

    static void BuildPrefabs(PrefabManager p, GameObject holder)
    {
        // With the holder inactive, the templates under it are inactive in the hierarchy, so their
        // scripts do not start.
        holder.SetActive(false);
        Transform h = holder.transform;

        GameObject item = Child("BoarderItem", h, typeof(BoarderItem), typeof(Rigidbody), typeof(BoxCollider));
        item.layer = LayerMask.NameToLayer("BoarderItem");
        // Kinematic, so physics never moves the item, yet balls still collide with its 0.45 by
        // 0.45 box.
        item.GetComponent<Rigidbody>().isKinematic = true;
        item.GetComponent<BoxCollider>().size = new Vector3(0.45f, 1f, 0.45f);
        BoarderItem boarderItem = item.GetComponent<BoarderItem>();
        // rb is private, so it is set by reflection. Set finds it only when it is declared on
        // BoarderItem itself.
        Set(boarderItem, "rb", item.GetComponent<Rigidbody>());
        // An array field, which Fill leaves alone, so its two markers are made here.
        Set(boarderItem, "Effect_DamageGroundMarkers", new[] { Child("DamageMarker0", item.transform), Child("DamageMarker1", item.transform) });
        Fill(boarderItem, ("TextHp", "canvas"));
        p.pBoarderItem = item;

        p.pZombies = new GameObject[2];
        for (int i = 0; i < p.pZombies.Length; i++)
        {
            p.pZombies[i] = Child("Zombie" + i, h, typeof(Animator), typeof(ZombieController));
            p.pZombies[i].GetComponent<Animator>().Play("Idle");
        }
        p.pBlocks = new GameObject[0];

        GameObject ball = Child("Ball", h, typeof(Ball), typeof(Rigidbody), typeof(SphereCollider), typeof(TrailRenderer), typeof(SpriteRenderer));
        ball.GetComponent<SphereCollider>().radius = 0.1f;
        p.pBalls = new[] { ball };

        GameObject Effect(string name) => Child(name, h, typeof(ParticleSystem), typeof(EffectAutoDisable));
        p.pFatBulletExplosionBlue = Effect("FatBulletExplosionBlue");
        p.pFatBulletExplosionGreen = Effect("FatBulletExplosionGreen");
        p.pFatBulletExplosionModular = Effect("FatBulletExplosionModular");
        p.pFatBulletExplosionPurple = Effect("FatBulletExplosionPurple");
        p.pFatBulletExplosionRed = Effect("FatBulletExplosionRed");
        p.pFatBulletExplosionYellow = Effect("FatBulletExplosionYellow");

        p.pCoin = Child("Coin", h, typeof(CoinMovement));
        Child("Sprite", p.pCoin.transform, typeof(SpriteRenderer));
        p.pBoltBlue = Child("BoltBlue", h, typeof(Bolt));
        p.pBoltGreen = Child("BoltGreen", h, typeof(Bolt));
        p.pBoltPurple = Child("BoltPurple", h, typeof(Bolt));
        p.pBoltRed = Child("BoltRed", h, typeof(Bolt));

        p.pFloatingMsg = Child("FloatingMsg", h, typeof(FloatingTextOverlay));
        Fill(p.pFloatingMsg.GetComponent<FloatingTextOverlay>(), ("Text_Msg", "rAniParent"));
    }

    static GameObject Root(string name, bool ui, params Type[] components)
    {
        // A UI object is created with a RectTransform from the start. Every root starts inactive,
        // so its components wait until the scene is loaded.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Child(string name, Transform parent, params Type[] components)
    {
        // A child is UI when its parent is, or when RectTransform is asked for. That type then
        // goes to the constructor and is skipped in the loop, since a game object holds only one
        // transform.
        bool ui = parent is RectTransform || Array.IndexOf(components, typeof(RectTransform)) >= 0;
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the local position at zero, so the child sits on its parent's
        // origin.
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
            if (t != typeof(RectTransform)) go.AddComponent(t);
        return go;
    }

    static T Window<T>(List<GameObject> roots) where T : Component
    {
        // The root is named after the window type, such as Canvas_Shop, and carries a Canvas
        // beside the window script.
        GameObject go = Root(typeof(T).Name, true, typeof(Canvas), typeof(T));
        roots.Add(go);
        return go.GetComponent<T>();
    }

    static GameObject Wall(string name, string layer, Vector3 center, Vector3 size)
    {
        GameObject wall = Root(name, false, typeof(BoxCollider));
        wall.layer = LayerMask.NameToLayer(layer);
        wall.transform.position = center;
        wall.GetComponent<BoxCollider>().size = size;
        return wall;
    }

    static void Label(Transform parent, E_TextInfo key) => Child("Label", parent, typeof(Text), typeof(GloblText)).GetComponent<GloblText>().e_TextInfo = key;

    /// <summary>
    /// Mono clips at 44100 Hz. The sample count truncates seconds × 44100: 120 s gives 5,292,000
    /// samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static void Set(object target, string field, object value) => target.GetType().GetField(field, Fields).SetValue(target, value);

    /// <summary>Gives each empty serialized field a child named after it that holds the field's type
    /// (a blank sprite or a short silent clip for those assets); nest puts a child under another one.</summary>
    public static T Fill<T>(T c, params (string child, string parent)[] nest) where T : Component
    {
        // Walks from the runtime type up to, but not into, MonoBehaviour, so c must derive from
        // MonoBehaviour. Fields of base classes such as CanvasWindow are filled too.
        for (Type type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(Fields))
            {
                // Skips fields Unity would not serialize and fields already holding a live Object,
                // tested through Unity's bool conversion, so hand-set values survive. Null and
                // destroyed references are refilled.
                if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) as Object) continue;
                Transform parent = c.transform;
                // Find with a plain name looks only among c's direct children, and a later pair
                // for the same field wins.
                foreach ((string child, string under) in nest)
                    if (child == f.Name) parent = c.transform.Find(under);
                // Abstract component types cannot be added, and other field types are left as they
                // are.
                Type t = f.FieldType;
                if (t == typeof(GameObject)) f.SetValue(c, Child(f.Name, parent));
                else if (t == typeof(RectTransform)) f.SetValue(c, Child(f.Name, parent, typeof(RectTransform)).transform);
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, Child(f.Name, parent, t).GetComponent(t));
                else if (t == typeof(Sprite)) f.SetValue(c, Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero, 100f));
                else if (t == typeof(AudioClip)) f.SetValue(c, Clip(f.Name, 0.3f));
                // New assets take the field's name; children already carry it from Child.
                if (f.GetValue(c) is Object asset && !(asset is Component) && !(asset is GameObject)) asset.name = f.Name;
            }
        return c;
    }
}
