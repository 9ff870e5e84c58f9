/*
 * Runs the game's lifecycle as a singleton. Awake sets the frame rate and language. Start wires
 * the cameras, builds six explosion pools, loads the saved PlayerInfo and enters the lobby. Lobby
 * and in-game modes each run as one looping coroutine that watches Escape every frame, and a mode
 * switch calls StopAllCoroutines, which also ends this component's other pending coroutines. A
 * turn goes from touch input (a drag draws the sight line, release shoots) to NextStep, which
 * spends turn-based items, advances the board and checks for game over. Player data is stored as
 * one JSON string under a single PlayerPrefs key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;



/// <summary>
/// Other classes reach it through MonoSingletone&lt;GM&gt;.inst. Awake does its global setup only
/// when the base class's IsFirst is true.
/// </summary>
public class GM : MonoSingletone<GM>
{
    //static
    public static SystemLanguage lang;


    //serializable field
    

    [Space]
    [Header("Prefab")]
    [SerializeField] public GameObject pFloatingMsg = default;

    

    [Space]
    [Header("Chard Holder Prefab")]
    public PoolSystem<PREFAB_TouchEffect> poolTouchEffect = default;

    [Space]
    [Header("Clear Effect")]
    public GameObject OBJ_ClearCircle = default;
    public GameObject OBJ_StageClearEffectPrefab = default;
    public GameObject OBJ_StageFailEffectPrefab = default;

    [Space]
    [Header("공 충돌 이펙트")]
    public PoolSystem<MonoBehaviour> Effect_FatBulletExplosionYellow;
    public PoolSystem<MonoBehaviour> Effect_FatBulletExplosionRed;
    public PoolSystem<MonoBehaviour> Effect_FatBulletExplosionPurple;
    public PoolSystem<MonoBehaviour> Effect_FatBulletExplosionModular;
    public PoolSystem<MonoBehaviour> Effect_FatBulletExplosionGreen;
    public PoolSystem<MonoBehaviour> Effect_FatBulletExplosionBlue;



    [ReadOnly(false)]
    E_GameStep gameStep = default; 
    public E_GameStep GameStep { get { return gameStep; } }

    /// <summary>
    /// Set to Ready once a game's board is built. No other assignment appears in this class.
    /// </summary>
    public E_BallState BallState { get; private set; }

    /// <summary>
    /// Filled in Start from the scene, so they are still null if used before Start has run.
    /// </summary>
    [HideInInspector] public MainCamera mainCamCon = null;
    [HideInInspector] public Camera mainCam = null;
    [HideInInspector] public Camera uiCamCon = null;
    [HideInInspector] public Camera boarderItemUICam = null;

    /// <summary>
    /// One-shot flag: the next AttainPoint plays the best-combo sound instead of the normal one and
    /// clears it.
    /// </summary>
    public bool newCombineBest = false;

    [ContextMenu("Save Player Data")]
    void SavePlayerData_ContextMenue()
    {
        SavePlayerData(true);
    }
    /// <summary>
    /// Returns early unless forced or the static PlayerInfo.bNeedSave is set. Otherwise it copies
    /// SM's sound switches into pInfo and overwrites the whole PlayerData key with pInfo as JSON.
    /// </summary>
    void SavePlayerData(bool bForcedSave)
    {
        if (bForcedSave == false && !PlayerInfo.bNeedSave) return;

       
        // Posts the best step only if pInfo marks an update as pending (see LeaderBoardUpdate).
        LeaderBoardUpdate(false);

        // Cleared before serializing. Being static, it is not part of the JSON.
        PlayerInfo.bNeedSave = false;

        pInfo.sfxSwitch = MonoSingletone<SM>.inst.bSfxSwitch;
        pInfo.bgmSwitch = MonoSingletone<SM>.inst.bBgmSwitch;

        string json = JsonUtility.ToJson(pInfo);

        PlayerPrefs.SetString("PlayerData", json);
    }

    /// <summary>
    /// FromJsonOverwrite fills the given object in place, so pInfo stays the same instance and
    /// fields missing from the JSON keep their values. With no stored key, nothing changes and SM's
    /// switches stay as they are. Returns the raw JSON, which is empty when nothing was stored.
    /// </summary>
    string LoadPlayerData(PlayerInfo pInfo)
    {
        string json = PlayerPrefs.GetString("PlayerData", string.Empty);
        if (json != string.Empty)
        {
            JsonUtility.FromJsonOverwrite(json, pInfo);

            MonoSingletone<SM>.inst.bSfxSwitch = pInfo.sfxSwitch;
            MonoSingletone<SM>.inst.bBgmSwitch = pInfo.bgmSwitch;
        }

        return json;
    }

    /// <summary>
    /// Kept out of Unity serialization; its persisted form is the JSON under PlayerData.
    /// </summary>
    [NonSerialized]
    public PlayerInfo pInfo = new PlayerInfo();

    /// <summary>
    /// When true, Awake uses testLanguage instead of the device language and hides a frame counter
    /// if one is in the scene.
    /// </summary>
    public bool isLanguageTestMode = true;
    public SystemLanguage testLanguage = SystemLanguage.English;

    public bool isAdsTest = true;

    [ContextMenu("Delete All PlayerData Only Test")]
    void DeleteAllPlayerData()
    {
        // Clears every PlayerPrefs key, not only PlayerData.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Only Korean picks the first argument. Every other value of lang gets the English text.
    /// </summary>
    public static string GetGlobalString(string korea, string english)
    {
        if( lang == SystemLanguage.Korean)
        {
            return korea;
        }
        else
        {
            return english;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Only the instance with IsFirst true changes the global frame rate and the static lang.
        if (IsFirst == false) return;


        //set game Target FrameRate 60
        Application.targetFrameRate = 60;

        //set lang
        if(isLanguageTestMode)
        {
            lang = testLanguage;

            JalnovexFrameCounter frameCounter = FindObjectOfType<JalnovexFrameCounter>();
            if (frameCounter != null) frameCounter.gameObject.SetActive(false);
        }
        else
        {
            lang = Application.systemLanguage;
        }
    }

    // Use this for initialization
    public IEnumerator Start()
    {
        // Requires a main camera with a MainCamera component and a child named BoarderItemUICam,
        // plus a UICamera in the scene. If any is missing this throws, and the rest of Start never
        // runs.
        mainCam = Camera.main;
        mainCamCon = mainCam.GetComponent<MainCamera>();
        uiCamCon = FindObjectOfType<UICamera>().GetComponent<Camera>();
        boarderItemUICam = mainCam.transform.Find("BoarderItemUICam").GetComponent<Camera>();

        // All three cameras get one orthographic size, computed from the main camera and 3.025f,
        // so the world, UI and board-item views share one scale.
        float orthographicSize = JalnovexUtil.GetOrthographicSize(mainCam, 3.025f);
        mainCamCon.cam.orthographicSize = orthographicSize;
        uiCamCon.orthographicSize = orthographicSize;
        boarderItemUICam.orthographicSize = orthographicSize;

        // PrefabManager must already exist when Start runs, since its prefabs and transform feed
        // every pool.
        Effect_FatBulletExplosionBlue= new PoolSystem<MonoBehaviour>(MonoSingletone<PrefabManager>.inst.pFatBulletExplosionBlue, MonoSingletone<PrefabManager>.inst.transform, 5, true);
        Effect_FatBulletExplosionGreen= new PoolSystem<MonoBehaviour>(MonoSingletone<PrefabManager>.inst.pFatBulletExplosionGreen, MonoSingletone<PrefabManager>.inst.transform, 5, true);
        Effect_FatBulletExplosionModular= new PoolSystem<MonoBehaviour>(MonoSingletone<PrefabManager>.inst.pFatBulletExplosionModular, MonoSingletone<PrefabManager>.inst.transform, 5, true);
        Effect_FatBulletExplosionPurple= new PoolSystem<MonoBehaviour>(MonoSingletone<PrefabManager>.inst.pFatBulletExplosionPurple, MonoSingletone<PrefabManager>.inst.transform, 5, true);
        Effect_FatBulletExplosionRed= new PoolSystem<MonoBehaviour>(MonoSingletone<PrefabManager>.inst.pFatBulletExplosionRed, MonoSingletone<PrefabManager>.inst.transform, 5, true);
        Effect_FatBulletExplosionYellow = new PoolSystem<MonoBehaviour>(MonoSingletone<PrefabManager>.inst.pFatBulletExplosionYellow, MonoSingletone<PrefabManager>.inst.transform, 5, true);

        
        
        

        // Loaded before the lobby starts, so the coin count and sound switches it shows come from
        // the saved record. The count is then raised by one for this launch.
        LoadPlayerData(pInfo);
        pInfo.excuteCount++;

        // Placed after loading, so the restored bgm switch is already in SM when the music starts.
        MonoSingletone<SM>.inst.PlayBgm(MonoSingletone<SM>.inst.bgmBackgroudMusic, true);

        StartLobbyScene();

        // Forced post on launch, so the stored best step reaches the leaderboard even when no
        // update was flagged. Started after StartLobbyScene, whose StopAllCoroutines would end it.
        LeaderBoardUpdate(true);

        yield break;
    }


    /// <summary>
    /// Saves only if flagged and resets every shop item, inactive ones included. It then replaces
    /// whatever mode coroutine is running with the lobby loop, passing the delay through.
    /// </summary>
    public void StartLobbyScene(float sceneChangegDelayTime = 0)
    {
        SavePlayerData(false);

        // Leaving a game puts the shop's prices back to their first prices.
        foreach (Canvas_ShopItem shopItem in MonoSingletone<Canvas_Shop>.inst.GetComponentsInChildren<Canvas_ShopItem>(true)) shopItem.Clear();

        StopAllCoroutines();
        StartCoroutine(LobbyModeCou(sceneChangegDelayTime));
    }

    IEnumerator LobbyModeCou(float sceneChangegDelayTime)
    {
        // A delay of zero means no wait, so the switch starts in the same frame as the call.
        if(sceneChangegDelayTime != 0)
            yield return new WaitForSeconds(sceneChangegDelayTime);

        LeaderBoardUpdate(false);

        //parent
        MonoSingletone<BallHome>.inst.Clear();
        // The ball home and board are emptied and deactivated, and timeScale is reset, because
        // pause or speed-up in a game may have changed it.
        MonoSingletone<BallHome>.inst.gameObject.SetActive(false);

        gameStep = E_GameStep.Lobby;
        Time.timeScale = 1.0f;

        //cameraSetup
        mainCamCon.gradientSkyCamera.enabled = false;
        mainCamCon.TurnOffSelfParticle();

        //boarder setup
        MonoSingletone<Boarder>.inst.Clear();
        MonoSingletone<Boarder>.inst.gameObject.SetActive(false);

        //canvas setup
        CanvasRoot.HideAll();
        MonoSingletone<Canvas_Lobby>.inst.Show();
        MonoSingletone<Canvas_Coin>.inst.Show();
        MonoSingletone<Canvas_Coin>.inst.UpdateCoin(pInfo.coinCount);


        yield return null;



        MonoSingletone<AdsManager>.inst.ShowBanner();

        //첫 실행 이벤트.

        MonoSingletone<Boarder>.inst.Clear();

        // Post-increment: the test reads excuteCount before adding one, so the block runs only
        // when the count is 0 at this point. The count grows by one either way.
        if (pInfo.excuteCount++ == 0)
        {
            //Excuted Welcome
            string title = DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.MsgWelcome].GetContent(lang);
            // The 500 formatted into the message matches the amount set in the OK callback.
            string content = string.Format(DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.MsgFirstExcute].GetContent(lang), 500);
            MonoSingletone<Canvas_ConfirmWithCaption>.inst.Show(title, content, "OK", () =>
            {
                // Assigns 500 rather than adding it, so any existing balance is replaced.
                pInfo.coinCount = 500;
            });

            // Waits for the dialog to close, so the coin display and the forced save below see the
            // new balance.
            yield return new WaitWhile(() => MonoSingletone<Canvas_ConfirmWithCaption>.inst.isShow);

            MonoSingletone<Canvas_Coin>.inst.UpdateCoin(pInfo.coinCount);

            SavePlayerData(true);
        }


        




        // Runs until a StopAllCoroutines ends it. The quit prompt opens only when no confirm or
        // settings dialog is showing, so Escape cannot stack dialogs.
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && this.gameStep == E_GameStep.Lobby)
            {
                if (!MonoSingletone<Canvas_ConfirmNoCaption>.inst.isShow
                    && !MonoSingletone<Canvas_ConfirmWithCaption>.inst.isShow
                    && !MonoSingletone<Canvas_Setting>.inst.isShow)
                {
                    // The second button runs QuitGame, which does a forced save before quitting.
                    MonoSingletone<Canvas_ConfirmNoCaption>.inst.Show("QUIT GAME ? ", "Nope", null, "Yesh", QuitGame, null, null);
                }
            }

            yield return null;
        }
    }
    /// <param name="sceneChangeDelayTime">딜레이 one frame = 0.0167(60fps), 2frame = 0.034</param>
    public void StartInGameMode(float sceneChangeDelayTime = 0, bool bReset = true)
    {
        // Ends the lobby loop and any pending delayed actions before the game loop starts.
        StopAllCoroutines();

        // Raising bNeedSave makes the next unforced SavePlayerData (at game over or on the way
        // back to the lobby) write the record.
        pInfo.bNeedReset = bReset;
        PlayerInfo.bNeedSave = true;

        StartCoroutine(IngameModeCou(sceneChangeDelayTime));
    }

    IEnumerator IngameModeCou(float sceneChangeDelayTime)
    {
        if (sceneChangeDelayTime != 0)
            yield return new WaitForSeconds(sceneChangeDelayTime);

        gameStep = E_GameStep.InGame;
        // Input stays locked until the board is built, so the touch handlers ignore anything
        // during setup.
        PlayerInfo.IsCanPlayerInput = false;

        pInfo.Reset();

        MonoSingletone<AdsManager>.inst.ShowBanner();

        //game setup
        Time.timeScale = 1.0f;


        //canvas setup
        CanvasRoot.HideAll();

        MonoSingletone<Canvas_TouchMask>.inst.Show();
        MonoSingletone<Canvas_InGame>.inst.Show(pInfo.gameType);
        MonoSingletone<Canvas_InGame>.inst.SetScore(pInfo);
        MonoSingletone<Canvas_Coin>.inst.Show();
        MonoSingletone<Canvas_Coin>.inst.UpdateCoin(pInfo.coinCount);


        //information init.
        pInfo.CurStep = 1;
        // Every game starts at step 1 with 20 balls, and IncressStep adds one of each per
        // surviving turn.
        pInfo.curBallCnt = 20;

        MonoSingletone<BallHome>.inst.gameObject.SetActive(true);
        MonoSingletone<BallHome>.inst.ReCreateBalls(pInfo.curBallCnt);

        //client init
        MonoSingletone<Boarder>.inst.InitBoard(8, 6, 0.5f, new Vector3(-1.5f,0,BallHome.pos.z));
        // Fills rows 5 through RowCnt - 2 with 2 to 4 monsters each, since integer Random.Range
        // excludes its upper bound. For example, with RowCnt 8, only rows 5 and 6 are filled.
        for (int i = 5; i < MonoSingletone<Boarder>.inst.RowCnt - 1; i++)
        {
            MonoSingletone<Boarder>.inst.RegenLine(i, UnityEngine.Random.Range(2, 5), 0, pInfo.CurrentStandardMonsterHp);
        }

        PlayerInfo.IsCanPlayerInput = true;
        gameStep = E_GameStep.InGame;

        BallState = E_BallState.Ready;

        MonoSingletone<Canvas_InGame>.inst.SetScore(pInfo);
        MonoSingletone<Canvas_Coin>.inst.UpdateCoin(pInfo.coinCount);


        // Yields first, then checks Escape. Escape presses the in-game back button only while the
        // in-game canvas is visible, the game is not over, and no settings or confirm dialog is
        // open.
        while (true)
        {
            yield return null;

            if (Input.GetKeyDown(KeyCode.Escape) && MonoSingletone<Canvas_InGame>.inst.isShow && gameStep != E_GameStep.InGameGameOver)
            {
                if (!MonoSingletone<Canvas_Setting>.inst.isShow
                    && !MonoSingletone<Canvas_ConfirmNoCaption>.inst.isShow
                    && !MonoSingletone<Canvas_ConfirmWithCaption>.inst.isShow)
                {
                    MonoSingletone<Canvas_InGame>.inst.OnButton_Back();
                }
            }
        }
    }

    /// <summary>
    /// The turn runs on this component, so a mode switch's StopAllCoroutines also ends a turn still
    /// in progress.
    /// </summary>
    public void NextStep()
    {
        StartCoroutine(NextStepCou());
    }
    IEnumerator NextStepCou() // called by launcher
    {
        //lock player input
        PlayerInfo.IsCanPlayerInput = false;

        Time.timeScale = 1.0f;

        //shopButton close
        MonoSingletone<Canvas_InGame>.inst.UtilButtonSwitch(false);

        // If a ProhibitOneTurnHeadway item is held, this turn shows its message and spends one
        // turn of it (one unit is consumed when ConsumeTurn returns true). It also skips the new
        // line and board move below.
        ItemMerchandise im = pInfo.myMercahndises.Find(x => x.itemInfo.index == E_ItemInfo.ProhibitOneTurnHeadway);
        if (im != null)
        {
            string str = string.Format(DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.ItemUsed].GetContent(lang),
            DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.ItemName_ProhibitOneTurnHeadway].GetContent(lang));


            MonoSingletone<Canvas_LineMsg>.inst.DrawMsg(str, 1.5f);
            if (im.ConsumeTurn(1))
            {
                pInfo.ConsumeMerchandise(im, 1);
            }

            yield return new WaitForSeconds(0.5f);
        }

        //instant,display x2 consume
        ItemMerchandise powerUp = pInfo.myMercahndises.Find(x => x.itemInfo.index == E_ItemInfo.Damage2XUp);
        // A held Damage2XUp spends a turn. When ConsumeTurn returns true, itemAtk (which
        // ItemCheckCou sets to 1) goes back to 0 and one unit is consumed.
        if (powerUp != null)
        {
            if (powerUp.ConsumeTurn(1))
            {
                pInfo.itemAtk = 0.0f;
                pInfo.ConsumeMerchandise(powerUp, 1);
            }
        }
        MonoSingletone<Canvas_InGame>.inst.ItemCheckMessage();

        // On a normal turn, a new line of 3 to 5 monsters spawns at the last index of dimension 0
        // of boarderItems. MoveItems then shifts the board, and the coroutine waits until
        // IsMoveDone.
        if (im == null)
        {
            MonoSingletone<Boarder>.inst.RegenLine(MonoSingletone<Boarder>.inst.boarderItems.GetLength(0) - 1, UnityEngine.Random.Range(3, 6), 0, pInfo.CurrentStandardMonsterHp);
            MonoSingletone<Boarder>.inst.MoveItems(-1, 0, 1.5f);
            yield return new WaitUntil(() => MonoSingletone<Boarder>.inst.IsMoveDone());
        }

        // The game-over check runs 0.4 seconds later in scaled time, so under timeScale 2 it comes
        // after 0.2 real seconds. Input, the step increase and the shop button return only if the
        // game is not over.
        InvokeScaledTime(0.4f, () =>
        {
            if (!GameOvercCheck())
            {
                IncressStep();
                PlayerInfo.IsCanPlayerInput = true;
                MonoSingletone<Canvas_InGame>.inst.ShowShopButton();
            }
        });
    }

    /// <summary>
    /// Raises step and ball count by one each, so after the first turn, step 1 with 20 balls
    /// becomes step 2 with 21. On a best step it posts if pInfo marks an update as pending.
    /// </summary>
    public void IncressStep()
    {
        pInfo.CurStep++;
        pInfo.curBallCnt++;
        MonoSingletone<Canvas_InGame>.inst.SetScore(pInfo);

        if (pInfo.IsBestStep)
        {
            LeaderBoardUpdate(false);
        }
    }

    /// <summary>
    /// Returns true after starting the game-over sequence. NextStep then leaves input locked.
    /// </summary>
    public bool GameOvercCheck()
    {
        if (MonoSingletone<Boarder>.inst.IsGameOver())
        {
            StartCoroutine(GameOverCou());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Saves (if flagged) and posts before the interstitial and game-over canvas appear, so the
    /// record is written before that screen shows.
    /// </summary>
    IEnumerator GameOverCou()
    {
        SavePlayerData(false);
        LeaderBoardUpdate(false);

        MonoSingletone<AdsManager>.inst.ShowIterstitial(60);

        gameStep = E_GameStep.InGameGameOver;
        MonoSingletone<Canvas_GameOver>.inst.Show();

        yield return new WaitWhile(() => MonoSingletone<Canvas_GameOver>.inst.isShow);
    }

    /// <summary>
    /// Set by TouchStart or TouchDrag and cleared by TouchEnd. A shot needs both a press and a
    /// drag.
    /// </summary>
    public bool IsButtonDown { get; private set; }
    public bool IsDragged { get; private set; }

    public void TouchStart(PointerEventData eventData)
    {
        if (PlayerInfo.IsCanPlayerInput == false) return;

        // A press counts only while BallHome is ready and no press is already held.
        if (IsButtonDown || MonoSingletone<BallHome>.inst.IsReady() == false)
            return;

        IsButtonDown = true;
    }

    public void TouchEnd(PointerEventData eventData)
    {
        if (PlayerInfo.IsCanPlayerInput == false) return;

        // A tap with no drag fires nothing. Both flags are cleared at the end whether or not a
        // shot was made.
        if (IsButtonDown && IsDragged && MonoSingletone<BallHome>.inst.IsReady())
        {
            MonoSingletone<BallHome>.inst.SightLineDisable();

            // The press point and current point are projected at the ball home's height, and their
            // y is forced to it, so the aim lies flat on the board plane.
            Vector3 shotStart = JalnovexUtil.ScreenPointToWorld(mainCam, eventData.pressPosition, BallHome.pos.y);
            Vector3 shotEnd = JalnovexUtil.ScreenPointToWorld(mainCam, eventData.position, BallHome.pos.y);


            shotStart.y = BallHome.pos.y;
            shotEnd.y = BallHome.pos.y;

            // Only a release beyond the ball home along z shoots. Releasing behind it makes no
            // shot.
            if (shotEnd.z > BallHome.pos.z)
            {
                Vector3 dir;
                // The shot uses the dir that SightLineGetAvaliableDir returns through its out
                // parameter, not shotEnd minus shotStart directly.
                MonoSingletone<BallHome>.inst.SightLineGetAvaliableDir(shotStart, shotEnd, out dir);

                MonoSingletone<Canvas_InGame>.inst.HideShopButton();
                MonoSingletone<BallHome>.inst.Shoot(0.08f, dir);
            }
        }

        IsButtonDown = false;
        IsDragged = false;
    }

    public void TouchDrag(PointerEventData eventData)
    {
        if (PlayerInfo.IsCanPlayerInput == false) return;

        // Unlike TouchStart, this also starts aiming by itself when BallHome is ready, so aiming
        // works even if no press was registered.
        if (IsButtonDown || MonoSingletone<BallHome>.inst.IsReady())
        {
            IsButtonDown = true;
            IsDragged = true;

            Vector3 shotStart = JalnovexUtil.ScreenPointToWorld(mainCam, eventData.pressPosition, BallHome.pos.y);
            Vector3 shotEnd = JalnovexUtil.ScreenPointToWorld(mainCam, eventData.position, BallHome.pos.y);


            shotStart.y = BallHome.pos.y;
            shotEnd.y = BallHome.pos.y;

            MonoSingletone<BallHome>.inst.SightLineDraw(shotStart, shotEnd);
        }
    }

    /// <summary>
    /// The default of 2 doubles game speed. Pause, resume, NextStepCou and both mode loops later
    /// set timeScale to their own values.
    /// </summary>
    public void SetupGameSpeed(float timeScale = 2.0f)
    {
        Time.timeScale = timeScale;
    }
    public void MagnetBalls()
    {
        MonoSingletone<BallHome>.inst.BackToHomeAll();
    }
    public void ItemCheck()
    {
        StartCoroutine(ItemCheckCou());
    }
    /// <summary>
    /// Goes through every held item once. Damage2XUp sets itemAtk to 1, and AddOneBall adds a ball
    /// and is consumed at once. ThunderBolt and Push1Line hide the shop, wait on their board
    /// routine, are consumed, then wait on the shop's confirm button before showing the shop again.
    /// </summary>
    public IEnumerator ItemCheckCou()
    {
        

        for (int i = 0; i < pInfo.myMercahndises.Count; i++)
        {
            switch (pInfo.myMercahndises[i].itemInfo.index)
            {
                case E_ItemInfo.ProhibitOneTurnHeadway:
                    //just wait one step
                    break;

                case E_ItemInfo.Damage2XUp:
                    //display
                    pInfo.itemAtk = 1.0f;
                    break;

                //arrangment same, add One Ball
                case E_ItemInfo.AddOneBall:
                    MonoSingletone<BallHome>.inst.AddBalls(1);

                    string str = DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.ItemName_AddOneBall].GetContent(lang);

                    str += "\n\r";
                    // Shows the count before and after: with 21 balls after adding, it reads 20 ->
                    // 21.
                    str += (MonoSingletone<BallHome>.inst.balls.Count - 1).ToString() + " -> "
                    + MonoSingletone<BallHome>.inst.balls.Count;
                    MonoSingletone<Canvas_LineMsg>.inst.DrawMsg(str, 1.0f);

                    pInfo.ConsumeMerchandise(E_ItemInfo.AddOneBall, 1);

                    break;

                case E_ItemInfo.ThunderBolt:
                    MonoSingletone<Canvas_Shop>.inst.HideView();
                    MonoSingletone<Canvas_InGame>.inst.HideShopButton();

                    // Each yield return waits on what the board returns before the item is
                    // consumed.
                    yield return MonoSingletone<Boarder>.inst.BoltBomb(100);
                    pInfo.ConsumeMerchandise(E_ItemInfo.ThunderBolt, 1);
                    yield return MonoSingletone<Canvas_Shop>.inst.ShowConfirmButton();

                    MonoSingletone<Canvas_InGame>.inst.ShowShopButton();
                    MonoSingletone<Canvas_Shop>.inst.ShowView();

                    break;

                case E_ItemInfo.Push1Line:

                    MonoSingletone<Canvas_Shop>.inst.HideView();
                    MonoSingletone<Canvas_InGame>.inst.HideShopButton();
                    yield return MonoSingletone<Boarder>.inst.PushFirstLine();
                    pInfo.ConsumeMerchandise(E_ItemInfo.Push1Line, 1);
                    yield return MonoSingletone<Canvas_Shop>.inst.ShowConfirmButton();

                    MonoSingletone<Canvas_InGame>.inst.ShowShopButton();
                    MonoSingletone<Canvas_Shop>.inst.ShowView();

                    break;
                default:
                    break;
            }
        }

        MonoSingletone<Canvas_InGame>.inst.ItemCheckMessage();
        yield break;
    }

    /// <summary>
    /// Adds v to the score of the current game type and refreshes the score display. It then shows
    /// a floating "+v" at the score text's world position for 1.5.
    /// </summary>
    public void AttainPoint(int v)
    {
        pInfo.SetScore(pInfo.GetScore(pInfo.gameType) + v, pInfo.gameType);
        MonoSingletone<Canvas_InGame>.inst.SetScore(pInfo);

        // A new instance on every call; with the Destroy end type it removes itself, so nothing
        // here is pooled.
        FloatingTextOverlay ft = Instantiate(pFloatingMsg).GetComponent<FloatingTextOverlay>();
        ft.Regen("+" + v.ToString(), FloatingTextOverlay.E_EndType.Destroy, 1.5f,
        uiCamCon,
        MonoSingletone<Canvas_InGame>.inst.GetTextScoreWordlPos(),
        FloatingTextOverlay.E_AnimationType.Animation_A,
        new Vector2(UnityEngine.Random.Range(0, 0), 0));


        if (newCombineBest)
        {
            MonoSingletone<SM>.inst.PlaySfx_NewCombineBest();
            newCombineBest = false;
        }
        else
        {
            MonoSingletone<SM>.inst.PlaySfx_NewCombine();
        }
    }

    /// <summary>
    /// Posts pInfo.bestStep when forced or when pInfo flags it. The flag is cleared only inside the
    /// callback handed to GooglePlayManager, so it stays set until that callback runs. The return
    /// value is always true.
    /// </summary>
    public bool LeaderBoardUpdate(bool bForced)
    {
        if (bForced || this.pInfo.isNeedLeaderBoardUpdate)
        {
            StartCoroutine(MonoSingletone<GooglePlayManager>.inst.LeaderBoardScoreUpdateCou
            ("YOUR_LEADERBOARD_ID", this.pInfo.bestStep,
            () => { this.pInfo.isNeedLeaderBoardUpdate = false; }));
        }

        return true;
    }

    /// <summary>
    /// timeScale 0 freezes scaled waits such as InvokeScaledTime, but not InvokeUnScaledTime.
    /// </summary>
    public void InGamePause()
    {
        gameStep = E_GameStep.InGamePause;

        Time.timeScale = 0.0f;
        MonoSingletone<Canvas_Pause>.inst.Show();
    }
    /// <summary>
    /// The pause canvas hides at once, but play resumes 0.5 real seconds later. The wait must be
    /// unscaled, since timeScale is still 0 and a scaled wait would never end.
    /// </summary>
    public void InGameResume()
    {
        MonoSingletone<Canvas_Pause>.inst.Hide();
        InvokeUnScaledTime(0.5f, () =>
        {
            Time.timeScale = 1.0f;
            gameStep = E_GameStep.InGame;
        });
    }
    /// <summary>
    /// Forces the save before Application.Quit, which has no effect in the Editor.
    /// </summary>
    public void QuitGame()
    {
        SavePlayerData(true);



        Application.Quit();
    }

    /// <summary>
    /// Runs the action after delayTime real seconds, whatever timeScale is, and skips a null
    /// action. A mode switch's StopAllCoroutines cancels it.
    /// </summary>
    public void InvokeUnScaledTime(float delayTime, Action action)
    {
        StartCoroutine(InvokeUnScaledTimeIenum(delayTime, action));
    }
    IEnumerator InvokeUnScaledTimeIenum(float delayTime, Action action)
    {
        yield return new WaitForSecondsRealtime(delayTime);

        if (action != null) action.Invoke();


    }

    /// <summary>
    /// Same as the unscaled version but in game time: under timeScale 2, a 0.4 delay takes 0.2 real
    /// seconds, and at timeScale 0 it waits until time resumes.
    /// </summary>
    public void InvokeScaledTime(float delayTime, Action action)
    {
        StartCoroutine(InvokeScaledTimeIenum(delayTime, action));
    }
    IEnumerator InvokeScaledTimeIenum(float delayTime, Action action)
    {
        yield return new WaitForSeconds(delayTime);

        if (action != null) action.Invoke();


    }

    /// <summary>
    /// The text follows the device language, not lang, so the test-language setting does not change
    /// it. Only Android shares; iPhone and the Editor just log.
    /// </summary>
    public void Share()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string shareText = null;
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                shareText = "[페블 포지] 좀비 벽돌깨기!\r\n벽돌깨기 실력으로 몰려오는 좀비들을 막아라!";
            }
            else
            {

                shareText = "[Pebble Forge] Zombie brick break!\r\nUtilize The Brick Break Skill and Defend  the unlimited zombie attack and Surrvive";
            }

            // Passes the share text as subject and DM's store address as body.
            MonoSingletone<GM>.inst.ShareAndroidText(shareText, MonoSingletone<DM>.inst.STR_AssetmentAddress);

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("GM -> Share : Excute Your IOS Share !");
        }
        else if (Application.isEditor)
        {
            Debug.Log("GM -> Share : Share is Excuted only in mobile platform !\r\nLink Confirm= : " + MonoSingletone<DM>.inst.STR_AssetmentAddress);

        }
    }

    //Function for Sharing the game Text
    public void ShareAndroidText(string subject = "Your Game Name", string bodyHttpLincker = "play.google.com")
    {
        // Off Android it logs and returns. Otherwise it builds an ACTION_SEND text/plain intent
        // through the Java bridge, wraps it in a chooser titled "Share Via", and starts that from
        // Unity's current activity.
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.Log("ShareAndroidText Function are executed only Android !");
            return;
        }
        //get the intent ready for share..
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        //new jav onject
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        //set relavant intent values for share intent..
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        // Call<AndroidJavaObject> fits because the Intent setters return the Intent itself.
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        //put values to be shared..
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), bodyHttpLincker);

        //Get the current activity
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        //start acttivity
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }

    /// <summary>
    /// Each of these opens an address held by DM with the platform's default handler.
    /// </summary>
    public void OpenTwitter()
    {
        Application.OpenURL(MonoSingletone<DM>.inst.STR_Twitter);
    }

    public void OpenFaceBook()
    {
        Application.OpenURL(MonoSingletone<DM>.inst.STR_FaceBookAddress);
    }
    public void OpenAssetment()
    {
        Application.OpenURL(MonoSingletone<DM>.inst.STR_AssetmentAddress);
    }
    public void OpenOtherGame()
    {
        Application.OpenURL(MonoSingletone<DM>.inst.STR_OtherGameAddress);
    }

    /// <summary>
    /// A pending best step is posted first, and the leaderboard UI opens 0.1 scaled seconds later.
    /// The post itself is not awaited.
    /// </summary>
    IEnumerator OpenLeaderBoardGoogleCou()
    {
        //딜레이가 있더라도 점수 갱신점수는 보내는것이 맞는거같다.
        if (pInfo.isNeedLeaderBoardUpdate)
        {
            LeaderBoardUpdate(false);
            yield return new WaitForSeconds(0.1f);
        }
        StartCoroutine(MonoSingletone<GooglePlayManager>.inst.ShowLeaderBoardUiCou());

        yield break;
    }
    public void OpenLeaderBoardGoogle()
    {
        StartCoroutine(OpenLeaderBoardGoogleCou());
    }

    IEnumerator OpenLeaderBoardIenum(E_GameType gameLevel)
    {

        dreamloLeaderBoard dl = MonoSingletone<dreamloLeaderBoard>.inst;
        WWW www = null;

        MonoSingletone<Canvas_LeaderBoard>.inst.Show();

        Debug.Log("GM -> OpenLeaderBoard -> E_GameLevel.Hard");
        www = new WWW(dl.dreamloWebserviceURL + dl.publicCode + "/pipe-get/" + WWW.EscapeURL("ABC"));



        //wait www
        yield return www;
        // check for errors
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            MonoSingletone<Canvas_LeaderBoard>.inst.Hide();

            yield break;
        }

        Debug.Log("Non User Reading");
        Debug.Log(www.text);

        yield break;
    }
}
