/*
 * Singleton that holds inspector-assigned prefab references: block items, zombies, blocks, balls,
 * colored hit explosions, line drawing, ball targets, star, coin, colored bolts and a floating
 * message.
 */
using UnityEngine;

public class PrefabManager : MonoSingletone<PrefabManager>
{

    [Space][Header("블럭아이템")]
    public GameObject pBoarderItem;

    [Space][Header("좀비들")]
    public GameObject[] pZombies;
    
    [Space][Header("블럭들")]
    public GameObject[] pBlocks;
    
    [Space][Header("공")]
    public GameObject[] pBalls; 

    [Space][Header("공 충돌 이펙트")]
    public GameObject pFatBulletExplosionBlue;
    public GameObject pFatBulletExplosionGreen;
    public GameObject pFatBulletExplosionModular;
    public GameObject pFatBulletExplosionPurple;
    public GameObject pFatBulletExplosionRed;
    public GameObject pFatBulletExplosionYellow;


    [Space][Header("라인그리기")]
    public GameObject pLineDraw;

    [Space][Header("라인 공 충돌 타겟")]
    public GameObject[] pBallTargets;

    [Space][Header("별")]
    public GameObject pStar;

    [Space][Header("코인")]
    public GameObject pCoin;
  
    [Space][Header("번개")]
    public GameObject pBoltBlue;
    public GameObject pBoltGreen;
    public GameObject pBoltPurple;
    public GameObject pBoltRed;
    
    [Space][Header("플로팅 텍스트 메세지")]    
    public GameObject pFloatingMsg;

    /// <summary>
    /// Does no setup of its own. Only the first instance remains, because the base Awake destroys
    /// duplicates, so other code reads these prefabs through inst.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        if (IsFirst == false) return;
    }


}
