/*
 * A single board occupant, a zombie or another item, with hit points, movement between grid cells
 * and death handling. Regen must run first: it caches the board, places the object on its cell,
 * resets hp, spawns the zombie model as a child for the Zombie type and fills in missing component
 * references. MoveTo changes coord at once, animates the move and reports back to the board when
 * it ends. TakeDamage lowers hp, redraws the label and then either plays hit feedback or calls
 * Dead, which frees the board cell, rolls a drop and destroys the object after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DefineDatas;

public class BoarderItem : MonoBehaviour, IComparable<BoarderItem>
{
    /// <summary>
    /// True from Regen until Dead; it decides whether the label shows hp and whether hit reactions
    /// play.
    /// </summary>
    public bool IsLive { get; private set; }


    //bolick global
    [SerializeField, Space]
    private Rigidbody rb;
    [NonSerialized, Space]
    private Boarder board;
    public E_BoarderItemType itemType;
    public int typeOrder;


    //bolick row, col
    public CoordInt coord;
    public float hp;
    /// <summary>
    /// The default of 50 is replaced by the value passed to Regen.
    /// </summary>
    [NonSerialized]
    public float hpMax = 50;

    //damage visualize
    [SerializeField, Space, Header("데미지 애니메이터")]
    private Animator Animator_TextHp;
    [SerializeField, Space, Header("바닥 데미지 이펙트 게임 오브젝트")]
    private GameObject[] Effect_DamageGroundMarkers;
    [SerializeField, Space, Header("데미지 캔버스")]
    private Canvas canvas;
    [SerializeField, Space, Header("데미지 텍스트")]
    private Text TextHp;
    /// <summary>
    /// Time.time of the last zombie reaction animation, read by the cooldown check in DamageAction.
    /// </summary>
    private float lastDamageTime;

    /// <summary>
    /// Set only for Zombie items in Regen; every use below sits behind an itemType == Zombie check.
    /// </summary>
    private ZombieController zc;

    /// <summary>
    /// Must run before MoveTo, because it is the only place that assigns board.
    /// </summary>
    public void Regen(int row, int col, float scaleSize, float hpMax, E_BoarderItemType itemType, int typeOrder)
    {
        board = Boarder.inst;
        coord.row = row;
        coord.col = col;
        transform.position = Boarder.inst.GetCellWorldPos(row, col);
        transform.localScale = Vector3.one * scaleSize;
        gameObject.SetActive(true);
        IsLive = true;

        this.hpMax = hpMax;
        hp = hpMax;

        this.itemType = itemType;
        this.typeOrder = typeOrder;

        if(itemType == E_BoarderItemType.Zombie)
        {
            // The model prefab is picked by typeOrder, so typeOrder must be a valid index into
            // pZombies.
            GameObject go = GameObject.Instantiate(PrefabManager.inst.pZombies[typeOrder]);
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            zc = go.GetComponent<ZombieController>();
            go.transform.rotation = Quaternion.Euler(-45, 180, 0);
        }

        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }
        
        // Collisions are switched back on here because Dead turns them off.
        rb.detectCollisions = true;

        if (!TextHp)
        {
            TextHp = GetComponentInChildren<Text>();
            
        }
        if(!canvas)
        {
            canvas = GetComponentInChildren<Canvas>();
        }
        
        // The hp canvas is drawn by the UI camera.
        canvas.worldCamera = GM.inst.uiCamCon;

        DrawHp();

        // Hides any ground damage markers left switched on by earlier hits, since DamageAction
        // only turns them on.
        for(int i =0; i < Effect_DamageGroundMarkers.Length; i++)
        {
            Effect_DamageGroundMarkers[i].SetActive(false);    
        }    
    }


    /// <summary>
    /// coord changes before the animation starts, so the item already reports its target cell while
    /// it is still travelling. An out-of-range cell returns false and changes nothing.
    /// </summary>
    public bool MoveTo(int targetRow, int targetCol, float speed)
    {
        bool valid = board.IsValidCoord(targetRow, targetCol);

        if(valid == true)
        {
            coord.row = targetRow;
            coord.col = targetCol;            

            StartCoroutine(MoveToCou(targetRow, targetCol, speed));

            return true;
        }

        return false;
    }

    IEnumerator MoveToCou(int targetRow, int targetCol, float speed)
    {
        Vector3 startPos = transform.position;
        Vector3 targetPos = board.GetCellWorldPos(targetRow, targetCol);

        targetPos.y = startPos.y; //Keep y height

        float dist = Vector3.Distance(startPos, targetPos);
        // Duration in seconds at constant speed: a 2-unit move at speed 4 takes 0.5 s. Zero
        // distance gives duration 0, so t is infinite on the first frame and the loop ends at
        // once. Speed must be positive: with 0, t stays at 0 and the loop never ends.
        float duration = dist / speed;
        float passTime = 0;



        if (itemType == E_BoarderItemType.Zombie)
        {
            zc.Animator.CrossFadeInFixedTime(DM.id_Walk, 0.1f, 0);
        }

        while(true)
        {
            passTime += Time.deltaTime;
            float t = passTime / duration;

            // Lerp clamps t to 1, so the last frame lands exactly on the target even when passTime
            // overshoots.
            transform.position = Vector3.Lerp(startPos, targetPos, t);

            if (t >= 1)
            {
                break;
            }

            yield return null;
        }
        if (itemType == E_BoarderItemType.Zombie)
        {
            zc.Animator.CrossFadeInFixedTime(DM.id_Idle, 0.1f, 0);
        }
        // The board is notified only after the position has reached the target.
        Boarder.inst.MoveCompleteCallback(this);
    }

    public void Dead()
    {
        IsLive = false;

        SM.inst.PlaySfx_ZombieDie();
        if (itemType == E_BoarderItemType.Zombie)
        {
            zc.PlayAnimation(true, DM.id_Death_C);
        }
        // Stops further hits while the body is still shown.
        rb.detectCollisions = false;
        // Frees the board slot at once, so the board treats the cell as empty while the object
        // lingers.
        Boarder.inst.boarderItems[coord.row, coord.col] = null;

        // A Ball result adds one ball, which starts from this position. A Coin result spawns a
        // coin. None gives nothing.
        switch(Item.AutoSelectDropItem())
        {
            case E_ItemType.None:
                break;

            case E_ItemType.Ball:
                BallHome.inst.AddBallWithAction(1, transform.position);
                break;

            case E_ItemType.Coin:
                CreateCoin();
                break;
        }

        // The object stays in the scene for 2.3 s before it is destroyed.
        Destroy(gameObject, 2.3f);
    }



    public void CreateCoin()
    {
        

        Vector3 StartPos = transform.position;
        // The coin keeps this item's x and takes BallHome's y and z, so it moves only along y and
        // z.
        Vector3 target = new Vector3 (StartPos.x, BallHome.pos.y,BallHome.pos.z);


        GameObject go = GameObject.Instantiate(PrefabManager.inst.pCoin);

        CoinMovement cm = go.GetComponent<CoinMovement>();

        // The coroutine runs on the coin's own component, so it keeps going after this item is
        // destroyed. Speed is 3 units per second.
        cm.StartCoroutine(cm.RegenToTargetCou(StartPos, target, 3,
                           () => { OnCoinArriveDest(cm.gameObject); }));
    }

    /// <summary>
    /// Runs when the coin reaches its target. It shows a floating message at the coin, removes the
    /// coin, adds one to the player's coin count and refreshes the coin display.
    /// </summary>
    public void OnCoinArriveDest(GameObject coin)
    {
        FloatingTextOverlay fto = GameObject.Instantiate(PrefabManager.inst.pFloatingMsg).GetComponent<FloatingTextOverlay>();

        fto.Regen(DM.strPlusOne, FloatingTextOverlay.E_EndType.Destroy, 1, GM.inst.mainCam, coin.transform.position, FloatingTextOverlay.E_AnimationType.Animation_A, Vector2.zero);
        Destroy(coin);
        SM.inst.PlaySfx_GetCoinOrBall();
        GM.inst.pInfo.coinCount++;
        Canvas_Coin.inst.UpdateCoin(GM.inst.pInfo.coinCount);
    }

    /// <summary>
    /// hp is clamped at 0: a 50 hit on 30 hp leaves 0, calls Dead and shows the empty mark. A 10
    /// hit leaves 20 and plays hit feedback. Dead runs before DrawHp so the label already sees
    /// IsLive as false.
    /// </summary>
    public void TakeDamage(float rawDmg)
    {
        hp -= rawDmg;

        if (hp <= 0)
        {
            hp = 0;
        }

        if (hp == 0)
        {
            Dead();
        }

        DrawHp();

        if (IsLive)
        {
            DamageAction();
        }
    }

    /// <summary>
    /// Shows hp truncated to an integer, so 12.7 shows as 12, and restarts the popup animation from
    /// time 0. After death it shows the empty mark instead.
    /// </summary>
    public void DrawHp()
    {
        if(IsLive)
        {
            TextHp.text = ((int)hp).ToString();
            Animator_TextHp.Play(DM.id_TextDamagePopup, 0, 0);
        }
        else
        {
            TextHp.text = DM.strEmptyMark;
        }
    }

    public void DamageAction()
    {
        // Random.Range with ints excludes its upper bound, so the pick is one of the max markers,
        // 0 to max - 1.
        int max = Effect_DamageGroundMarkers.Length;

        if(max > 0)
        {
            Effect_DamageGroundMarkers[UnityEngine.Random.Range(0, max)].SetActive(true);
        }

        
       
        // Reaction animations, which only zombies have, are limited to one every 0.5 s so rapid
        // hits do not restart them every frame.
        if(IsLive && itemType == E_BoarderItemType.Zombie && lastDamageTime + 0.5f < Time.time)
        {
            lastDamageTime = Time.time;
            // Picks one of six reactions, values 0 to 5, one for each case below.
            int rand = UnityEngine.Random.Range(0, 6);

            switch (rand)
            {
                case 0:
                    zc.PlayAnimation(false, DM.id_Attack_A);
                    break;

                case 1:
                    zc.PlayAnimation(false, DM.id_Attack_B);
                    break;

                case 2:
                    zc.PlayAnimation(false, DM.id_Attack_Bite);
                    break;

                case 3:
                    zc.PlayAnimation(false, DM.id_Damaged_A);
                    break;

                case 4:
                    zc.PlayAnimation(false, DM.id_Damaged_B);
                    break;

                case 5:
                    zc.PlayAnimation(false, DM.id_Scream);
                    break;

            }        
        }
       
    }

    //List<>.sort 옵션에 사용
    public int CompareTo(BoarderItem other)
    {
        // Returns 0 only when both row and col match, and 1 in every other case.
        if(coord.row == other.coord.row && coord.col == other.coord.col)
        {
            return 0;
        }      

        return 1;
    }
}
