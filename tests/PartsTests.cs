/*
 * Drives single UI windows, card and circle pieces, the camera, scatter, coin, pool, effect and
 * utility components directly, outside the normal game flow, and checks what they show. Each test
 * calls Launch from GameTest first. It then advances simulated time with Controls.Wait, taps named
 * buttons with Controls.Tap, and reads state back through singletons and child lookups. Timing
 * checks sample just before and just after an expected duration, so a changed duration shows up as
 * a failure on one side.
 */
using System;
using System.Linq;
using PolygonArsenal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DefineDatas.E_CardFlip;
using Object = UnityEngine.Object;

/// <summary>Parts the scripts offer callers that the game's own flow does not call: a scene would.</summary>
public class PartsTests : GameTest
{
    /// <summary>
    /// Throws a NullReferenceException when the child path is missing, because Find returns null;
    /// paths may contain "/" to reach deeper children.
    /// </summary>
    static T Part<T>(Component c, string child) => c.transform.Find(child).GetComponent<T>();

    /// <summary>
    /// The 0.01 tolerance absorbs float drift from frame-stepped movement, and the message shows
    /// both vectors on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

    /// <summary>
    /// Components added to this object run their startup only when the test activates it, after
    /// their fields and sprites are set.
    /// </summary>
    static GameObject Inactive(string name) { var go = new GameObject(name); go.SetActive(false); return go; }

    [Fact]
    public void WindowsFadeShowAndClose()
    {
        Launch();
        var logo = MonoSingletone<Canvas_Logo>.inst;
        Image fg = Part<Image>(logo, "IMG_Fg");
        logo.Show();
        // This is half of a 0.5 s fade: alpha is 0.5 (compared to one decimal), and the start
        // button refuses taps while the fade runs.
        Controls.Wait(0.25f);
        Assert.Equal(0.5f, fg.color.a, 1);
        Assert.False(Controls.Tap("BTN_TouchToStart"));
        Controls.Wait(0.3f);
        // After 0.55 s in all, the fade is complete and the logo text has settled at unit scale;
        // only now does the tap hide the logo.
        Assert.Equal((1f, Vector3.one), (fg.color.a, logo.transform.Find("TXT_Logo").localScale));
        Assert.True(Controls.Tap("BTN_TouchToStart") && !logo.isShow);

        var fade = MonoSingletone<Canvas_Fade>.inst;
        Image mask = Part<Image>(fade, "IMG_FadeMask");
        string called = null;
        // The callback appends the active scene name, so a second call would give "LobbyLobby" and
        // a call before loading would give another name.
        fade.SceneChange("Lobby", 1f, () => called += UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Controls.Wait(0.25f);
        // At 0.25 s of a 1 s change the mask is half opaque and the callback has not run; the
        // scene loads at the midpoint, by 0.55 s.
        Assert.Equal((true, null, 0.5f), (fade.isShow, called, MathF.Round(mask.color.a, 1)));
        Controls.Wait(0.3f);
        Assert.Equal("Lobby", called);
        Assert.Contains("LoadScene: Lobby", Output.ToString());
        // Another 0.5 s fades the mask back out and hides the canvas.
        Controls.Wait(0.5f);
        Assert.True(mask.color.a < 0.05f && !fade.isShow);
        // Destroy takes effect at the end of the frame; the zero wait lets it finish, so the new
        // UICamera registers as the singleton instead of the old one.
        Object.Destroy(MonoSingletone<UICamera>.inst.gameObject);
        Controls.Wait(0f);
        UICamera next = new GameObject("UICamera", typeof(Camera), typeof(UICamera)).GetComponent<UICamera>();
        Assert.Same(next, MonoSingletone<UICamera>.inst);
        Assert.True(next.enabled && next.cam);

        var ok = MonoSingletone<Canvas_Ok>.inst;
        Assert.False(ok.isShow);
        // Show sets isShow at once, with no wait.
        ok.Show();
        Assert.True(ok.isShow);

        var inGame = MonoSingletone<Canvas_InGame>.inst;
        inGame.Show(E_GameType.Classic);
        // SetImpactMsg takes text, fill colour and outline colour; the last of these lands on the
        // Outline component.
        inGame.SetImpactMsg("Awesome", Color.red, Color.blue);
        Text impact = Part<Text>(inGame, "TXT_ImpactMsg");
        Assert.Equal(("Awesome", Color.red, Color.blue), (impact.text, impact.color, Part<Outline>(inGame, "OUTLINE_ImpactMsg").effectColor));
        inGame.ShowConfirmMsg("Day 2");
        Assert.Equal("Day 2", Part<Text>(inGame, "ANI_StageStart/TXT_StageStartMsg").text);
        // Tap returns whether a button was pressed; the press must also set bBtnStageStartClick.
        Assert.True(Controls.Tap("BTN_StageStart") && inGame.bBtnStageStartClick);

        var quit = MonoSingletone<Canvas_Quit>.inst;
        quit.Show();
        // The 0.6 s wait covers the close of the quit window.
        Controls.Tap("Canvas_Quit/BTN_No");
        Controls.Wait(0.6f);
        Assert.False(quit.isShow);
        quit.Show();
        // The saved data key is removed first, so HasKey afterwards proves that confirming quit
        // writes the player data as well as requesting quit.
        PlayerPrefs.DeleteKey("PlayerData");
        Controls.Tap("Canvas_Quit/BTN_Ok");
        Assert.True(Application.isQuitRequested && PlayerPrefs.HasKey("PlayerData"));
    }

    [Fact]
    public void CardHolderAndTouchCircleShowTheirFaces()
    {
        Launch();
        // The card sits under an inactive holder, so its startup scaling runs only once sprites
        // exist, when the holder is activated.
        GameObject holder = Inactive("Holder"), cardObject = new GameObject("Card");
        cardObject.transform.SetParent(holder.transform);
        CardHolder card = SceneBuilder.Fill(cardObject.AddComponent<CardHolder>());
        SpriteRenderer[] sprites = new[] { "SPR_Up", "SPR_Mid", "SPR_Down", "SPR_HeighLight" }.Select(n => Part<SpriteRenderer>(card, n)).ToArray();
        // Each sprite is 200 px at 100 pixels per unit, so 2 units across. A local scale of 0.5
        // fits it to 1 unit, and ReScaleToFitUnit(3) gives 3 / 2 = 1.5.
        foreach (SpriteRenderer r in sprites) r.sprite = Sprite.Create(new Texture2D(200, 200), new Rect(0, 0, 200, 200), Vector2.zero, 100f);
        holder.SetActive(true);
        Assert.All(sprites, s => Assert.Equal(Vector3.one * 0.5f, s.transform.localScale));
        card.ReScaleToFitUnit(3f);
        Assert.All(sprites, s => Assert.Equal(Vector3.one * 1.5f, s.transform.localScale));

        card.COL_RedCard = Color.red;
        // With the first flag true, the numbered colour is COL_RedCard and SPR_Down is tinted with
        // it; the card also moves to the given position.
        card.Regen(Vector3.one, true, false);
        Assert.Equal((Color.red, Color.red, Vector3.one), (card.COL_Numbered, sprites[2].color, card.transform.position));
        card.Regen(Vector3.zero, false, true);
        Color c = card.COL_Numbered;
        // With the second flag the colour's largest channel is 0.8 and its smallest 0.16. That
        // means HSV value 0.8 and saturation 1 - 0.16 / 0.8 = 0.8, whatever the hue.
        Assert.Equal((c, 0.8f, 0.16f), (sprites[2].color, MathF.Round(Mathf.Max(c.r, c.g, c.b), 3), MathF.Round(Mathf.Min(c.r, c.g, c.b), 3)));
        // Select is lazy: the flips run while Assert.Equal enumerates, one per element, and
        // enumerating faces again would flip again. Trace: ToNumber gives number, each Inverse
        // toggles, and ToMask on a masked card keeps it masked.
        var faces = new[] { ToNumber, Inverse, Inverse, ToMask, ToMask }.Select(f => { card.Flip(f); return card.flipStatus; });
        Assert.Equal(new[] { ToNumber, ToMask, ToNumber, ToMask, ToMask }, faces);
        // A Color32 of (255, 0, 0, 255) converts to Color.red on SPR_Mid.
        card.SetCardColor(new Color32(255, 0, 0, 255));
        Assert.Equal(Color.red, sprites[1].color);

        TouchCircle circle = SceneBuilder.Fill(new GameObject("Circle").AddComponent<TouchCircle>());
        Text number = Part<Text>(circle, "TXT_Number");
        circle.Regen(7, Vector3.one);
        Assert.Equal(("7", 7), (number.text, circle.number));
        // Flipping hides the number behind "?", and flipping back restores it from number.
        circle.FlipToQuestion();
        Assert.Equal("?", number.text);
        circle.FlipToNumber();
        Assert.Equal("7", number.text);
        // The destroy effect is spawned at the circle's position and lives about 0.5 s: present at
        // 0.45 s, gone by 0.55 s.
        circle.DestroySelf();
        Transform effect = Object.FindObjectsOfType<Transform>().Single(t => t.name == "PREFAB_DestroyEffect(Clone)");
        Assert.Equal(Vector3.one, effect.position);
        Controls.Wait(0.45f);
        // Unity overloads the bool conversion, so a destroyed Transform tests false.
        Assert.True(effect);
        Controls.Wait(0.1f);
        Assert.False(effect);
    }

    [Fact]
    public void ScatterSpreadsObjectsAndTheCameraFollowsShakesAndRecolours()
    {
        Launch();
        var scatter = new GameObject("Scatter").AddComponent<SomethingScatter>();
        GameObject[] array = Enumerable.Range(0, 3).Select(i => new GameObject("A" + i)).ToArray();
        // Both overloads are checked. The array is scattered from the origin, and the component
        // list from centre with negative offsets, so centre minus each end position falls in the
        // same 1..2 range.
        scatter.Scatting(array, Vector3.zero, new Vector3(1f, 0f, 1f), new Vector3(2f, 0f, 2f), 1f);
        var centre = new Vector3(10f, 0f, 0f);
        var list = Enumerable.Range(0, 3).Select(i => new GameObject("L" + i).AddComponent<TestScript>()).ToList();
        scatter.Scatting(list, centre, new Vector3(-2f, 0f, -2f), new Vector3(-1f, 0f, -1f), 1f);
        // Right after the call the objects are still at their start, within 0.3 of centre.
        Assert.All(list, t => Assert.True(Vector3.Distance(t.transform.position, centre) < 0.3f));
        Controls.Wait(1.1f);
        Vector3[] ends = array.Select(g => g.transform.position).Concat(list.Select(t => centre - t.transform.position)).ToArray();
        // After the 1 s duration every object lies between the min and max offsets. The 0.95 lower
        // bound leaves room for float error, and y stays 0 because both bounds have y 0.
        Assert.All(ends, p => Assert.True(p.x > 0.95f && p.x <= 2f && p.z > 0.95f && p.z <= 2f && p.y == 0f));

        var camera = MonoSingletone<MainCamera>.inst;
        Transform cam = camera.transform, target = new GameObject("Target").transform;
        GameObject sky = cam.Find("SkyParticle").gameObject;
        target.position = Vector3.right;
        // With the target at (1, 0, 0) the camera settles within 3 s at (1, 5, 0.25), keeping an
        // offset of (0, 5, 0.25), and the sky particles run.
        camera.FollowStart(target);
        Controls.Wait(3f);
        Near(new Vector3(1f, 5f, 0.25f), cam.position);
        Assert.True(sky.activeSelf && sky.GetComponent<ParticleSystem>().isPlaying);
        // After FollowStop, moving the target leaves the camera's x at 1.
        camera.FollowStop();
        target.position = Vector3.left;
        Controls.Wait(1f);
        Assert.Equal(1f, cam.position.x, 3);

        Vector3 before = cam.position;
        // The shake lasts 0.3 s: the camera is displaced at 0.1 s and back at the exact start by
        // 0.4 s.
        camera.ShakeCamera(0.5f, 0.3f);
        Controls.Wait(0.1f);
        Assert.NotEqual(before, cam.position);
        Controls.Wait(0.3f);
        Assert.Equal(before, cam.position);

        Color[] Keys() => camera.gradientSkyCamera.gradient.colorKeys.Select(k => k.color).ToArray();
        Color[] keys = Keys();
        // Only the middle gradient key changes; the first and last keep their colours.
        camera.ChangeBgColor(Color.green);
        Assert.Equal(new[] { keys[0], Color.green, keys[2] }, Keys());
        // For a width of 6 the expected size is (6 + 1) / (1080 / 1920) / 2 = 7 / 0.5625 / 2 ≈
        // 6.222.
        camera.AdjustOrthographicSize(6f);
        Assert.Equal(7f / (1080f / 1920f) / 2f, camera.cam.orthographicSize, 4);
        camera.TurnOffSelfParticle();
        Assert.False(sky.activeSelf);
        camera.TurnOnSelfParticle();
        Assert.True(sky.activeSelf && sky.GetComponent<ParticleSystem>().isPlaying);
        // Turning the particles back on rescales them to orthographicSize / 10 on every axis,
        // about 0.622 after the adjustment above.
        Assert.Equal(Vector3.one * camera.cam.orthographicSize / 10f, sky.transform.localScale);
    }

    [Fact]
    public void CoinsPoolsAndEffectsRunTheirCourse()
    {
        Launch();
        var coin = Object.Instantiate(MonoSingletone<PrefabManager>.inst.pCoin).GetComponent<CoinMovement>();
        int arrived = 0;
        // The callback has not fired at 0.25 s but has fired exactly once by 1.25 s, and the coin
        // ends at its destination within 0.01.
        coin.MoveToDest(Vector3.zero, Vector3.right * 3f, 6f, () => arrived++);
        Controls.Wait(0.25f);
        Assert.Equal(0, arrived);
        Controls.Wait(1f);
        Assert.Equal(1, arrived);
        Near(Vector3.right * 3f, coin.transform.position);
        coin.transform.position = Vector3.zero;
        var icon = new GameObject("CoinIcon").transform;
        // The icon is placed relative to the UI camera. TraceUI flies the coin toward it, runs the
        // callback and deactivates the coin, which ends at positive x.
        icon.position = Gm.uiCamCon.transform.position + new Vector3(1.4f, 2.5f, 10f);
        coin.TraceUI(icon, () => arrived++);
        Controls.Wait(3f);
        Assert.True(arrived == 2 && !coin.gameObject.activeSelf && coin.transform.position.x > 0.3f);

        var pool = new PoolSystem_Old<TestScript>(new GameObject("Item", typeof(TestScript)), new GameObject("Pool").transform, 3);
        // Count is the number of items waiting in the pool: three after construction.
        Assert.Equal(3, pool.Count);
        Controls.Wait(0f);
        TestScript first = pool.Deque(), second = pool.Deque();
        // Deactivating a dequeued item returns it and raises Count from 1 to 2 at once, but the
        // item is handed out only after the next frame. So the next Deque gives the last fresh
        // item, the one after gives null, and after a frame first comes back.
        first.gameObject.SetActive(true);
        first.gameObject.SetActive(false);
        Assert.Equal(2, pool.Count);
        Assert.DoesNotContain(pool.Deque(), new[] { first, second, null });
        Assert.Null(pool.Deque());
        Controls.Wait(0f);
        Assert.Same(first, pool.Deque());
        // A prefab that already has PoolSystemItemMono_Old still has the component after a pool is
        // built from it.
        var held = new GameObject("Held", typeof(TestScript), typeof(PoolSystemItemMono_Old));
        new PoolSystem_Old<TestScript>(held, new GameObject("HeldPool").transform, 1);
        Assert.True(held.GetComponent<PoolSystemItemMono_Old>());

        GameObject effect = Inactive("Effect");
        var auto = effect.AddComponent<EffectAutoDisable>();
        // With autoDisableTime 0.5 the object deactivates between 0.45 s and 0.55 s after being
        // enabled. With only autoDestroyTime set, it is destroyed instead, by 0.6 s.
        auto.autoDisableTime = 0.5f;
        effect.SetActive(true);
        Controls.Wait(0.45f);
        Assert.True(effect.activeSelf);
        Controls.Wait(0.1f);
        Assert.False(effect.activeSelf);
        (auto.autoDisableTime, auto.autoDestroyTime) = (0f, 0.5f);
        effect.SetActive(true);
        Controls.Wait(0.6f);
        Assert.False(effect);

        // Intensity 2 with life 0.5 falls linearly to 1 at 0.25 s, and the light object is
        // destroyed once its life is over.
        var light = new GameObject("Lamp").AddComponent<Light>();
        (light.intensity, light.gameObject.AddComponent<PolygonLightFade>().life) = (2f, 0.5f);
        Controls.Wait(0.25f);
        Assert.Equal(1f, light.intensity, 2);
        Controls.Wait(0.3f);
        Assert.False(light.gameObject);

        var spinner = new GameObject("Spinner").AddComponent<PolygonRotation>();
        // At 90 degrees per second about y, the spinner makes a quarter turn after 1 s, checked
        // within half a degree.
        spinner.rotateVector = new Vector3(0f, 90f, 0f);
        Controls.Wait(1f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), spinner.transform.rotation) < 0.5f);

        GameObject touch = Inactive("Touch"), bare = Inactive("Bare");
        // Fill supplies the ps child, so PlayParticle activates the object, plays ps and moves it.
        // The bare component has no children; it leaves its object inactive at the origin and
        // throws nothing.
        PREFAB_TouchEffect played = SceneBuilder.Fill(touch.AddComponent<PREFAB_TouchEffect>());
        played.PlayParticle(Vector3.one);
        Assert.Equal((true, true, Vector3.one), (touch.activeSelf, Part<ParticleSystem>(played, "ps").isPlaying, touch.transform.position));
        bare.AddComponent<PREFAB_TouchEffect>().PlayParticle(Vector3.one);
        Assert.Equal((false, Vector3.zero), (bare.activeSelf, bare.transform.position));
    }

    [Fact]
    public void UtilitiesRecordsScoringAndLogging()
    {
        Launch();
        // Records are tab separated: a "#" mark, a number, the name, then nine floats in the order
        // checked below. A header row without the mark parses to null.
        EnemyInfo e = EnemyInfo.ParserRecord("#\t1\tRunner\t200\t3\t360\t8\t40\t6\t2\t4\t12");
        Assert.Equal("Runner", e.indexString);
        Assert.Equal(new[] { 200f, 3f, 360f, 8f, 40f, 6f, 2f, 4f, 12f }, new[] { e.maxHp, e.moveSpeed, e.angularSpeed,
            e.playerDetectingRange, e.playerChaseRange, e.basicBulletSpeed, e.basicBulletFireInterval, e.minDistToTarget, e.maxDistToTarget });
        Assert.Null(EnemyInfo.ParserRecord("Mark\tNo\tKey\tHp"));
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so this checks that "2.5" still parses to
        // 2.5 under that culture. The finally restores the culture for other tests.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { Assert.Equal(2.5f, EnemyInfo.ParserRecord("#\t2\tSlow\t2.5\t0.5\t90\t1\t1\t1\t1\t1\t1").maxHp); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.False(e.TakeDamage(60f));
        Assert.True(e.TakeDamage(40f));

        // An orthographic camera of size 4 at (1, 2) with aspect 1080 / 1920 = 0.5625 spans 4
        // units up and down and 4 × 0.5625 = 2.25 sideways: x from -1.25 to 3.25, y from -2 to 6.
        // GetWorldConner returns (left, bottom, right, top); GetWorldConnerRect swaps bottom and
        // top.
        var side = new GameObject("SideCamera").AddComponent<Camera>();
        (side.orthographic, side.orthographicSize, side.transform.position) = (true, 4f, new Vector3(1f, 2f, -10f));
        Assert.Equal(new Vector4(-1.25f, -2f, 3.25f, 6f), new JalnovexUtil().GetWorldConner(side));
        Assert.Equal(new Vector4(-1.25f, 6f, 3.25f, -2f), new JalnovexUtil().GetWorldConnerRect(side));
        // PowerOf2 gives the floor of log2: 1 → 0, 8 → 3, 10 → 3, 1024 → 10.
        Assert.Equal(new[] { 0, 3, 3, 10 }, new[] { 1, 8, 10, 1024 }.Select(JalnovexUtil.PowerOf2));
        // Converting a screen point back to the world at BallHome.pos's height must round-trip the
        // point projected from it.
        Near(BallHome.pos, JalnovexUtil.ScreenPointToWorld(Gm.mainCam, Gm.mainCam.WorldToScreenPoint(BallHome.pos), BallHome.pos.y));

        int[] numbers = Enumerable.Range(0, 10).ToArray(), once = numbers.ToArray(), seeded = numbers.ToArray(), again = numbers.ToArray();
        var list = numbers.ToList();
        Shuffle.Do(ref once);
        // Two Randoms with the same seed must give the same order, and every shuffle must be a
        // permutation that differs from the input. For the unseeded shuffles, the chance of
        // keeping the input order is 1 in 10! = 3,628,800.
        Shuffle.Do(ref seeded, new System.Random(5));
        Shuffle.Do(ref again, new System.Random(5));
        Shuffle.Do(list);
        Assert.Equal(seeded, again);
        Assert.All(new[] { once, seeded, list.ToArray() }, s => Assert.True(!s.SequenceEqual(numbers) && s.OrderBy(n => n).SequenceEqual(numbers)));

        Assert.All(Enumerable.Range(0, 10).Select(_ => DM.AwesomeWordRandom), w => Assert.Contains(w, DM.AwesomeWords));
        Assert.Contains(DM.WrongWordRandom, DM.WrongWords);

        SM sm = MonoSingletone<SM>.inst;
        AudioSource sfx = Part<AudioSource>(sm, "SfxAudioSource");
        // The score is read before the additions, so the checks are relative: +5, then +8 in
        // total.
        long score = Gm.pInfo.GetScore(Gm.pInfo.gameType);
        Gm.AttainPoint(5);
        Assert.Equal(score + 5, Gm.pInfo.GetScore(Gm.pInfo.gameType));
        Assert.Contains("FloatingMsg(Clone)/rAniParent/Text_Msg: +5", Controls.Show());
        Assert.True(sfx.isPlaying);
        Assert.Contains(sfx.clip, new[] { sm.sfxNewCombine, sm.sfxNewCombine2, sm.sfxNewCombine3, sm.sfxNewCombine4 });
        Controls.Wait(0.5f);
        Gm.newCombineBest = true;
        Gm.AttainPoint(3);
        Assert.Equal((score + 8, false, sm.sfxNewCombineBest), (Gm.pInfo.GetScore(Gm.pInfo.gameType), Gm.newCombineBest, sfx.clip));

        // PrintName writes the object's name as a whole line; the output from OnButtonClick is the
        // last thing written and ends with " : Button Click".
        new GameObject("Signpost").AddComponent<TestScript>().PrintName();
        new GameObject("Clicker").AddComponent<TestScript1>().OnButtonClick();
        Assert.Contains(Environment.NewLine + "Signpost" + Environment.NewLine, Output.ToString());
        Assert.EndsWith(" : Button Click" + Environment.NewLine, Output.ToString());
    }
}
