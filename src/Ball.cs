/*
 * Drives one ball through a shot. Shoot turns collisions and physics on and sets the launch
 * velocity. OnCollisionEnter counts contacts with the home wall, damages board items using the
 * player's attack, and keeps the speed constant. A return home turns the ball kinematic and slides
 * it back to BallHome.pos, then lowers BallHome's fired count. DropToGround brings balls that are
 * being added down to the home line, and BallHome collects them once isGrounded is set.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    [Space] [System.NonSerialized] GM gm;
    [SerializeField] public bool isShoot;
    [SerializeField] public bool isFlagBall;
    [SerializeField] public int hitCnt;

    [Space] [Header("콜라이더 / 리기드바디 / 메쉬렌더러")] public Rigidbody rb;
    public Collider collider;
    public TrailRenderer tr;
    [Space] [Header("스프라이트 렌더러")] [System.NonSerialized] SpriteRenderer sr;
    [Space] [System.NonSerialized] PlayerInfo pInfo;
    [Space] [System.NonSerialized] public float atk = 1f;
    [SerializeField] public float speed = 5f;

    [SerializeField] public bool isGrounded = false;
    [SerializeField] public bool isAdding = false;

    private void Awake()
    {
        if (!rb) rb = GetComponent<Rigidbody>();
        if (!collider) collider = GetComponent<Collider>();
        if (!tr) tr = GetComponent<TrailRenderer>();
        if (!sr) sr = GetComponentInChildren<SpriteRenderer>();
        // Collisions stay off until Shoot turns them on, so balls parked at the home position do
        // not collide with anything.
        rb.detectCollisions = false;
        ColorChange(Color.white);
    }

    public void OnEnable()
    {
        hitCnt = 0;
    }

    public void OnDisable()
    {
        hitCnt = 0;
    }

    public void ColorChange(Color color)
    {
        sr.color = color;
    }

    public void ColorChangeTrail(Color color)
    {
    }

    public void Shoot(Vector3 normalizedDir)
    {
        // pInfo is only fetched here, and OnCollisionEnter reads its Atk, so a ball has to be shot
        // before it can deal damage.
        pInfo = MonoSingletone<GM>.inst.pInfo;
        isShoot = true;
        isFlagBall = false;
        isGrounded = false;
        rb.detectCollisions = true;
        collider.enabled = true;
        rb.isKinematic = false;
        // The launch speed equals speed only when the direction passed in is normalized; for
        // example, speed 5 moves the ball 5 units per second.
        rb.velocity = normalizedDir * speed;
        hitCnt = 0;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 폭발 효과 6종 중에서 무작위로 하나를 공 위치에 활성화
    /// </summary>
    public void GetRandomBallImpactEffect()
    {
        MonoBehaviour effect;
        // Integer Random.Range excludes its upper bound, so 0 to 5 pick one of the six effect
        // pools.
        switch (Random.Range(0, 6))
        {
            case 0: effect = MonoSingletone<GM>.inst.Effect_FatBulletExplosionBlue.Deque(); break;
            case 1: effect = MonoSingletone<GM>.inst.Effect_FatBulletExplosionGreen.Deque(); break;
            case 2: effect = MonoSingletone<GM>.inst.Effect_FatBulletExplosionModular.Deque(); break;
            case 3: effect = MonoSingletone<GM>.inst.Effect_FatBulletExplosionPurple.Deque(); break;
            case 4: effect = MonoSingletone<GM>.inst.Effect_FatBulletExplosionRed.Deque(); break;
            case 5: effect = MonoSingletone<GM>.inst.Effect_FatBulletExplosionYellow.Deque(); break;
            default: effect = null; break;
        }
        if (effect != null)
        {
            effect.gameObject.SetActive(true);
            effect.transform.position = transform.position;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == DM.layerWallHome)
        {
            hitCnt++;
            // hitCnt is 0 after Shoot, so the first home-wall contact only raises it to 1 and the
            // ball keeps flying. Each later home-wall contact sends a ball that is still shot back
            // home.
            if (hitCnt != 1)
            {
                if (isShoot)
                {
                    BackToHome();
                }
            }
            return;
        }

        var boarderItem = collision.collider.GetComponentInParent<BoarderItem>();
        if (boarderItem != null)
        {
            boarderItem.TakeDamage(pInfo.Atk);
            // Board-item hits only raise hitCnt once a first home-wall contact has made it
            // positive.
            if (hitCnt > 0)
            {
                hitCnt++;
            }
            GetRandomBallImpactEffect();
        }
        // Rescaling after every other collision keeps the ball at exactly speed, so bounces never
        // slow it down or speed it up.
        rb.velocity = rb.velocity.normalized * speed;
    }

    public void BackToHome()
    {
        // The first ball back becomes the flag ball. It is stopped and marked, and IsFlagBall also
        // moves it to the home position.
        if (MonoSingletone<BallHome>.inst.IsFlagBall(this))
        {
            isShoot = false;
            isFlagBall = true;
            rb.velocity = Vector3.zero;
        }
        StartCoroutine(BackToHomeCou());
    }

    private System.Collections.IEnumerator BackToHomeCou()
    {
        rb.velocity = Vector3.zero;
        collider.enabled = false;
        rb.detectCollisions = false;
        rb.isKinematic = true;
        // Movement starts from the ball's x with y and z snapped to the home line, so the ball
        // then slides only along x toward BallHome.pos.
        Vector3 pos = transform.position;
        pos.y = BallHome.pos.y;
        pos.z = BallHome.pos.z;
        while (true)
        {
            pos = Vector3.MoveTowards(pos, BallHome.pos, speed * Time.deltaTime);
            transform.position = pos;
            // The exact comparison succeeds because MoveTowards returns the target itself once it
            // is within one step.
            if (pos == BallHome.pos)
            {
                break;
            }
            yield return null;
        }
        isShoot = false;
        rb.isKinematic = false;
        // Lowering the fired count lets BallHome return to Ready when the last ball arrives.
        MonoSingletone<BallHome>.inst.BallShootCnt--;
        // Every ball except the flag ball is hidden, so one visible ball marks the launch point.
        if (!isFlagBall)
        {
            gameObject.SetActive(false);
        }
    }

    public void DropToGround()
    {
        // A coroutine cannot be started on an inactive object, so inactive balls are left where
        // they are.
        if (gameObject.activeSelf)
        {
            StartCoroutine(DropToGroundCou());   
        }
    }

    private System.Collections.IEnumerator DropToGroundCou()
    {
        isGrounded = false;
        rb.velocity = Vector3.zero;
        // The destination keeps the ball's own x, so the ball falls straight down onto the home
        // line.
        Vector3 dest = new Vector3(transform.position.x, BallHome.pos.y, BallHome.pos.z);
        Vector3 pos = transform.position;
        while (true)
        {
            pos = Vector3.MoveTowards(pos, dest, speed * Time.deltaTime);
            transform.position = pos;
            // Only z is tested. isGrounded becomes true after the loop, and BallHome waits for
            // that flag before it gathers the ball.
            if (pos.z == BallHome.pos.z)
            {
                if (isAdding)
                {
                    isAdding = false;
                    MonoSingletone<SM>.inst.PlaySfx_GetCoinOrBall();
                }
                break;
            }
            yield return null;
        }
        isGrounded = true;
    }
}
