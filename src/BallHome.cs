/*
 * Owns the player's balls at the launch point: creating them, shooting them in sequence, counting
 * balls in flight, gathering newly earned balls and drawing the aim line. ShootCou switches the
 * state to Flying and raises BallShootCnt for each ball. Each returning Ball lowers it, and
 * reaching zero switches back to Ready, advances GM and gathers ballsToAdd. The static pos is
 * shared with Ball. IsFlagBall moves its x to where the first ball landed, so the counter, the aim
 * line and the next volley start from there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallHome : MonoSingletone<BallHome>
{
    [Space] [SerializeField] [Header("라인 그리기-메인/서브/타겟공")]
    LineRenderer lrMain;
    LineRenderer lrSub;
    GameObject lineTargetBall;
    GameObject subLineTargetBall;
    Coroutine lrTextureScrollingCou;

    [Space] [SerializeField] [Header("공 개수 표시 캔버스")]
    RectTransform Canvas_BallCount;

    [Space] [SerializeField] [Header("공 개수 표시 텍스트")]
    Text Text_BallCounter;

    [ReadOnly(false)]
    public Ball flagball;
    E_BallState ballState;
    /// <summary>
    /// This is set by ReCreateBalls from the first ball's collider, or to -1 when there are no
    /// balls, and it is used as the SphereCast radius.
    /// </summary>
    public static float firstBallRadius; // 첫 번째 공의 반지름
    /// <summary>
    /// This is the shared launch point. Balls travel toward it, and its x follows the flag ball.
    /// </summary>
    public static Vector3 pos;
    int ballFireCnt; // 발사된 공 갯수

    [System.NonSerialized]
    public List<Ball> balls = new(1000); // 실 게임 상의 공들

    [System.NonSerialized]
    public List<Ball> ballsToAdd = new(100);

    [Space] [System.NonSerialized]
    public float timeAboutUtilButton = 1.0f; // 다시 시점과 포물선 표시(유틸 버튼) 활성화까지 걸리는 시간

    /// <summary>
    /// Both limits sit 10 degrees toward forward from the right and left axes, which is 80 and -80
    /// degrees from forward, matching the clamp in SightLineGetAvaliableDir.
    /// </summary>
    Vector3 angle10 = (Quaternion.Euler(0f, -10f, 0f) * Vector3.right).normalized;
    Vector3 angle170 = (Quaternion.Euler(0f, 10f, 0f) * Vector3.left).normalized;

    protected override void Awake()
    {
        base.Awake();
        if (IsFirst == false) { return; }
        pos = transform.position;
        Canvas_BallCount = GetComponentInChildren<RectTransform>();
        Text_BallCounter = GetComponentInChildren<Text>(true);
        lrMain = transform.Find("LineDrawtMain").GetComponent<LineRenderer>();
        lrSub = transform.Find("LineDrawSub").GetComponent<LineRenderer>();
        lineTargetBall = transform.Find("LineTargetBall").gameObject;
        subLineTargetBall = transform.Find("SubLineTargetBall").gameObject;
        
        // The counter is aligned with the home x and starts blank, because -1 shows the empty
        // mark, and the aim lines start hidden.
        UIPositionBallCount(pos);
        UIDrawBallCount(-1);
        SightLineDisable();
    }
    
    /// <summary>
    /// 현재 발사된 공 개수
    /// </summary>
    public int BallShootCnt
    {
        get
        {
            return ballFireCnt;
        }
        set
        {
            // Writes outside the Flying state are dropped, so the reset to zero in Clear only
            // takes effect while balls are in flight.
            if (ballState != E_BallState.Flying)
            {
                return;
            }
            // Negative values are ignored. The first write of zero switches to Ready and starts
            // collection together with the next game step.
            if (value >= 0)
            {
                ballFireCnt = value;
                if (ballFireCnt == 0)
                {
                    ballState = E_BallState.Ready;
                    StartCoroutine(CollectBallsToAdd(true));
                }
            }
        }
    }

    /// <summary>
    /// 바닥에 떨어진 추가 공들을 홈 위치로 하나씩 모아 붙임
    /// </summary>
    public System.Collections.IEnumerator CollectBallsToAdd(bool isCompletedGotoNextStep)
    {
        UIPositionBallCount(pos);
        UIDrawBallCount(balls.Count);
        // This cancels a pending UtilButtonCheck, so the util button is not switched on after the
        // volley has ended.
        CancelInvoke();
        if (isCompletedGotoNextStep)
        {
            MonoSingletone<GM>.inst.NextStep();
        }
        // The count is taken before the loop empties the list, so the floating text can show how
        // many balls joined.
        int addedCnt = ballsToAdd.Count;
        while (true)
        {
            for(int i = 0; i < ballsToAdd.Count; i++)
            {
                if (ballsToAdd[i].isGrounded)
                {
                    var curBall = ballsToAdd[i];
                    // Only balls that have finished DropToGround move, each stepping speed times
                    // deltaTime toward pos every frame.
                    curBall.transform.position = Vector3.MoveTowards(curBall.transform.position, pos, curBall.speed * Time.deltaTime);
                    if (curBall.transform.position == pos)
                    {
                        curBall.ColorChange(Color.white);
                        // Going back one index after RemoveAt keeps the element that shifted into
                        // slot i from being skipped.
                        ballsToAdd.RemoveAt(i);
                        AddBall(curBall);
                        MonoSingletone<SM>.inst.PlaySfx_GetCoinOrBall();
                        i--;
                    }
                }
            }
            // With an empty list the loop ends on its first pass without yielding.
            if (ballsToAdd.Count == 0)
                break;
            yield return null;
        }
        if (addedCnt != 0)
        {
            var fto = Instantiate(MonoSingletone<PrefabManager>.inst.pFloatingMsg).GetComponent<FloatingTextOverlay>();
            fto.Regen("+ " + addedCnt.ToString(), FloatingTextOverlay.E_EndType.Destroy, 1f, MonoSingletone<GM>.inst.mainCam, pos, FloatingTextOverlay.E_AnimationType.Animation_A, Vector2.zero);
        }
    }

    public bool IsReady()
    {
        // Shooting needs the Ready state, no balls in flight and no added balls still waiting to
        // be gathered.
        return ballState == E_BallState.Ready && BallShootCnt == 0 && ballsToAdd.Count == 0;
    }

    /// <summary>
    /// 대표 공이 없을 경우 대표 공 설정 후 참 반환
    /// </summary>
    public bool IsFlagBall(Ball ball)
    {
        // Only the first caller since the last reset becomes the flag ball. ShootCou clears
        // flagball at each volley.
        if (flagball == null)
        {
            flagball = ball;
            pos.x = flagball.transform.position.x;
            ball.transform.position = pos; //공의 위치 대표 위치로 고정;
            return true;
        }
        return false;
    }
    /// <summary>
    ///  기존 공을 제거하고 지정한 개수만큼 공을 새로 생성
    /// </summary>
    public void ReCreateBalls(int ballCount)
    {
        Clear();
        AddBalls(ballCount);
        if (balls.Count > 0)
        {
            // The half-width of the bounds serves as the ball radius. Only the first ball is
            // shown; the rest stay inactive until Shoot.
            firstBallRadius = balls[0].GetComponent<Collider>().bounds.extents.x;
            balls[0].gameObject.SetActive(true);
        }
        else
        {
            firstBallRadius = -1f;
        }
        UIPositionBallCount(pos);
    }
    /// <summary>
    /// 공을 count 만큼 추가
    /// </summary>
    public void AddBalls(int ballCount)
    {
        for (int i = 0; i < ballCount; i++)
        {
            // New balls spawn inactive at the current launch point and are appended after the
            // existing ones.
            var ballObj = Instantiate(MonoSingletone<PrefabManager>.inst.pBalls[0], pos, Quaternion.identity);
            ballObj.SetActive(false);
            balls.Add(ballObj.GetComponent<Ball>());
        }
        UIDrawBallCount(balls.Count);
    }
    /// <summary>
    /// 공 하나를 홈 위치에 추가
    /// </summary>
    public void AddBall(Ball ball)
    {
        ball.transform.position = pos;
        balls.Add(ball);
        UIDrawBallCount(balls.Count);
    }

    public void AddBallWithAction(int ballCount, Vector3 startPos)
    {
        for (int i = 0; i < ballCount; i++)
        {
            // Added balls start at startPos, tinted green, and fall to the home line. They join
            // balls only when CollectBallsToAdd reaches them.
            var curBall = Instantiate(MonoSingletone<PrefabManager>.inst.pBalls[0], startPos, Quaternion.identity).GetComponent<Ball>();
            curBall.isAdding = true;
            curBall.ColorChange(Color.green);
            curBall.DropToGround();
            ballsToAdd.Add(curBall);
        }
    }

    /// <summary>
    /// 생성한 공들 제거
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < balls.Count; i++)
        {
            Destroy(balls[i].gameObject);
        }
        for (int i = 0; i < ballsToAdd.Count; i++)
        {
            Destroy(ballsToAdd[i].gameObject);
        }
        flagball = null;
        // Outside the Flying state this write is dropped by the BallShootCnt setter.
        BallShootCnt = 0;
        ballsToAdd.Clear();
        balls.Clear();
        pos = transform.position;
        CancelInvoke();
    }

    /// <summary>
    /// 생성한 공들 delay 간격으로 발사
    /// </summary>
    public void Shoot(float delay, Vector3 normalizedDir)
    {
        if (IsReady())
        {
            StartCoroutine(ShootCou(delay, normalizedDir));
        }
    }
    System.Collections.IEnumerator ShootCou(float delay, Vector3 normalizedDir)
    {
        // Clearing the flag ball here lets the first ball of this volley to return choose the next
        // launch x.
        flagball = null;
        ballState = E_BallState.Flying;
        for (int i = 0; i < balls.Count; i++)
        {
            balls[i].Shoot(normalizedDir);
            // The state was set to Flying above, so the setter accepts these increments. The
            // counter shows the balls left: with 3 balls it reads 2, then 1, then the empty mark.
            BallShootCnt++;
            UIDrawBallCount(balls.Count - i - 1);
            yield return new WaitForSeconds(delay);
        }
        // The util button appears timeAboutUtilButton seconds after the last ball, and only if
        // some ball is still flying.
        Invoke(nameof(UtilButtonCheck), timeAboutUtilButton);
    }

    /// <summary>
    /// 공을 발사한 이후 유틸 버튼(시점 변경 / 부스팅 포물선의 지속 시간 연장)을 사용할 수 있도록 함
    /// </summary>
    public void UtilButtonCheck()
    {
        if (BallShootCnt == 0)
        {
            return;
        }
        MonoSingletone<Canvas_InGame>.inst.UtilButtonSwitch(true);
    }

    public void BackToHomeAll()
    {
        // With no balls in flight there is nothing to bring down.
        if (BallShootCnt == 0)
        {
            return;
        }
        for(int i = 0; i < balls.Count; i++)
        {
            // DropToGround skips inactive balls, so only balls that are currently shown fall to
            // the home line.
            balls[i].DropToGround();
        }
    }

    private void UIPositionBallCount(Vector3 baseBallPosition)
    {
        Vector3 canvasPos = Canvas_BallCount.position;
        canvasPos.x = baseBallPosition.x;
        Canvas_BallCount.position = canvasPos;
    }

    private void UIDrawBallCount(int cnt)
    {
        // A count of zero or below shows the empty mark rather than a number.
        if (cnt <= 0)
        {
            Text_BallCounter.text = DM.strEmptyMark;
        }
        else
        {
            Text_BallCounter.text = DM.strXMark + cnt.ToString();
        }
    }

    public void OnDisable()
    {
        // Nulling the handle is the signal SightLineDrawTextureScrollingCou checks after each
        // frame to stop.
        lrTextureScrollingCou = null;
        CancelInvoke();
    }

    /// <summary>
    /// 조준선 비활성화
    /// </summary>
    public void SightLineDisable()
    {
        lrMain.gameObject.SetActive(false);
        lrSub.gameObject.SetActive(false);
        lineTargetBall.SetActive(false);
        subLineTargetBall.SetActive(false);
        // The scrolling coroutine notices this after its next frame and ends, so the next
        // SightLineDraw starts a new one.
        lrTextureScrollingCou = null;
    }
    /// <summary>
    ///  사용자가 선택한 방향이 유효하면 false : 내부에서 방향을 재 조정함
    /// </summary>
    public bool SightLineGetAvaliableDir(Vector3 startPos, Vector3 endPos, out Vector3 dir)
    {
        dir = (endPos - startPos).normalized;
        // Angle is measured from forward around up; e.g. 85 degrees is corrected to angle10, and
        // -85 degrees to angle170.
        float angle = Vector3.SignedAngle(Vector3.forward, dir, Vector3.up);
        bool isCorrected = false;
        // This returns true only when the direction is replaced. Angles from -80 to 80 degrees,
        // including exactly 0, keep the raw drag direction.
        if (angle > 0)
        {
            if (angle > 80)
            {
                dir = angle10;
                isCorrected = true;
            }
        }
        else if (angle < 0)
        {
            if (angle < -80)
            {
                dir = angle170;
                isCorrected = true;
            }
        }
        return isCorrected;
    }
    /// <summary>
    ///  발사 전 조준선 그리기(유효한 진행 방향 타겟팅 판별)
    /// </summary>
    public void SightLineDraw(Vector3 startPos, Vector3 endPos)
    {
        // The handle being null means no scroll is running, so at most one is started per aiming
        // session.
        if (lrTextureScrollingCou == null)
        {
            lrTextureScrollingCou = StartCoroutine(SightLineDrawTextureScrollingCou());
        }
        lrMain.gameObject.SetActive(true);
        lrSub.gameObject.SetActive(true);
        bool isCorrected = SightLineGetAvaliableDir(startPos, endPos, out Vector3 dir);
        // The sub line shows the raw drag from startPos to endPos. The main line runs 20 units
        // from the launch point along the corrected direction.
        lrSub.positionCount = 2;
        lrSub.SetPosition(0, startPos);
        lrSub.SetPosition(1, endPos);
        if (!subLineTargetBall.activeSelf)
        {
            subLineTargetBall.SetActive(true);
        }
        subLineTargetBall.transform.position = endPos;
        lrMain.positionCount = 2;
        lrMain.SetPosition(0, pos);
        lrMain.SetPosition(1, pos + dir * 20);
        
        // The cast uses the first ball's radius over the same 20 units, so the marker shows where
        // the ball's center would be on first contact.
        if (Physics.SphereCast(pos, firstBallRadius, dir, out var hit, 20, DM.layerMaskToBall))
        {
            lineTargetBall.transform.position = pos + dir * hit.distance;
            lineTargetBall.SetActive(true);
        }
        else
        {
            lineTargetBall.SetActive(false);
        }
    }

    private System.Collections.IEnumerator SightLineDrawTextureScrollingCou()
    {
        while (true)
        {
            Vector2 newOffset = lrMain.material.mainTextureOffset;
            // The offset drops by 4 per second and is wrapped back into the 0 to 1 range; for
            // example, 0.02 minus 0.05 gives -0.03, which becomes 0.97.
            newOffset.x -= 4 * Time.deltaTime;
            while (newOffset.x < 0f)
            {
                newOffset.x += 1;
            }
            lrMain.material.mainTextureOffset = newOffset;
            lrSub.material.mainTextureOffset = newOffset;
            yield return null;
            // The stop signal is checked after the yield, so one more frame is scrolled after
            // SightLineDisable or OnDisable.
            if (lrTextureScrollingCou == null)
            {
                break;
            }
        }
    }
}
