/*
 * Keeps the playfield as a grid of board items (zombies and blocks) in boarderItems[row, col].
 * Columns map to world x and rows to world z, measured from leftBottomPos. InitBoard sizes the
 * grid, RegenLine fills empty cells of one row, and MoveItemsCou empties the grid before each item
 * moves and re-registers itself through MoveCompleteCallback. IsMoveDone compares the counts of
 * moved and returned items. BoltBomb hits random cells with pooled bolts and then gathers any
 * added balls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 행과 열이 모두 0부터 시작됨 !!!!!!
/// </summary>
public struct CoordInt
{
    public int row;
    public int col;
    public CoordInt(int row, int col)
    {
        this.row = row;
        this.col = col;
    }
}

public class Boarder : MonoSingletone<Boarder>
{
    PoolSystem<Bolt> poolBoltGreen;
    PoolSystem<Bolt> poolBoltRed;
    PoolSystem<Bolt> poolBoltBlue;
    PoolSystem<Bolt> poolBoltPurple;

    /// <summary>
    /// The four pools are reshuffled on every BoltPoolGetOne call, so bolt colours come out in
    /// random order.
    /// </summary>
    List<PoolSystem<Bolt>> poolbolts = new();

    public GameObject backGroundSprite;
    public GameObject pfBoderItem;

    [ReadOnly(false)]
    public bool bIsValid;
    public float CellSize { get; private set; }
    public float CellSizeHalf { get; private set; }
    public int RowCnt { get; private set; }
    public int ColCnt { get; private set; }
    public float BoardWidth { get; private set; }
    public float BoardWidthHalf { get; private set; }

    public float BoardHeight { get; private set; }
    public float BoardHeightHalf { get; private set; }

    Vector3 leftBottomPos = Vector3.zero;
    public BoarderItem[,] boarderItems; // 게임 오브젝트
    public BoarderItem this[int row, int col]
    {
        get
        {
            return boarderItems[row, col];
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (IsFirst == false) { return; }
    }

    public void Start()
    {
        poolBoltBlue = new PoolSystem<Bolt>(MonoSingletone<PrefabManager>.inst.pBoltBlue, transform, 10, true);
        poolBoltPurple = new PoolSystem<Bolt>(MonoSingletone<PrefabManager>.inst.pBoltPurple, transform, 10, true);
        poolBoltRed = new PoolSystem<Bolt>(MonoSingletone<PrefabManager>.inst.pBoltRed, transform, 10, true);
        poolBoltGreen = new PoolSystem<Bolt>(MonoSingletone<PrefabManager>.inst.pBoltGreen, transform, 10, true);
        poolbolts.Add(poolBoltBlue);
        poolbolts.Add(poolBoltPurple);
        poolbolts.Add(poolBoltRed);
        poolbolts.Add(poolBoltGreen);
    }
    public bool IsValidCoord(int row, int col)
    {
        // Both indices must lie inside the grid sizes set by InitBoard.
        return row >= 0 && row < RowCnt && col >= 0 && col < ColCnt;
    }
    public bool IsValidCoord(CoordInt coord)
    {
        return IsValidCoord(coord.row, coord.col);
    }

    public void InitBoard(int rowCnt, int colCnt, float cellSize, Vector3 leftBottomPos)
    {
        Clear();
        gameObject.SetActive(true);
        transform.position = Vector3.zero;
        this.RowCnt = rowCnt;
        this.ColCnt = colCnt;
        this.CellSize = cellSize;
        // The half sizes are derived here once; for example, 7 columns of size 1 give a width of 7
        // and a half-width of 3.5.
        this.CellSizeHalf = cellSize / 2;
        this.BoardWidth = colCnt * cellSize;
        this.BoardWidthHalf = this.BoardWidth / 2;
        this.BoardHeight = rowCnt * cellSize;
        this.BoardHeightHalf = this.BoardHeight / 2;
        this.leftBottomPos = leftBottomPos;
        // A fresh array holds only nulls, and a null cell counts as empty throughout this class.
        boarderItems = new BoarderItem[rowCnt, colCnt];
        backGroundSprite.SetActive(true);
        bIsValid = true;
    }

    /// <summary>
    /// 블록 배치도 상에서 원하는 위치의 월드 좌표 반환
    /// </summary>
    public Vector3 GetCellWorldPos(int row, int col)
    {
        // With cellSize 1 and leftBottomPos at the origin, row 2 and column 3 give (3.5, 0, 2.5),
        // the cell's center, and y stays on the board plane.
        float x = leftBottomPos.x + (col * CellSize) + CellSizeHalf; // 조각 생성 위치 조정
        float y = leftBottomPos.y;
        float z = leftBottomPos.z + (row * CellSize) + CellSizeHalf; // 조각 생성 위치 조정
        return new Vector3(x, y, z);
    }

    public Vector3 GetCellWorldPos(CoordInt coord)
    {
        return GetCellWorldPos(coord.row, coord.col);
    }

    public int GetIndexFromCoord(int row, int col)
    {
        // Indices are row-major; with 7 columns, row 2 and column 3 give 17.
        return (row * ColCnt) + col;
    }

    private List<int> CollectEmpty(int rowIndex)
    {
        // This returns the column indices of the empty cells in the row, in ascending order.
        List<int> temp = new();
        for(int index = 0; index < this.ColCnt; index++)
        {
            if (boarderItems[rowIndex, index] == null)
            {
                temp.Add(index);
            }
        }
        return temp;
    }

    private bool HasEmptyCell(int rowIndex)
    {
        for (int index = 0; index < this.ColCnt; index++)
        {
            if (boarderItems[rowIndex, index] == null)
            {
                return true;
            }
        }
        return false;
    }

    public void Clear()
    {
        // Every BoarderItem in the scene is destroyed, not just the ones in the grid, and the grid
        // stays null until InitBoard.
        BoarderItem[] bd = FindObjectsOfType<BoarderItem>();
        for (int i = 0; i < bd.Length; i++)
        {
            Destroy(bd[i].gameObject);
        }
        boarderItems = null;
    }

    public void RegenLine(int rowIndex, int zombieCnt, int blockCnt, int maxHp)
    {
        // Empty columns are shuffled. The first zombieCnt of them get zombies, the next blockCnt
        // get blocks and the rest stay empty; for example, 5 empty cells with 2 zombies and 1
        // block leave 2 cells empty.
        var empIndex = CollectEmpty(rowIndex);
        Shuffle.Do(empIndex);
        int zombieCntTmp = 0;
        int blockCntTmp = 0;
        for (int i = 0, imax = empIndex.Count; i < imax; i++)
        {
            if (zombieCntTmp++ < zombieCnt)
            {
                int randomIndex = Random.Range(0, MonoSingletone<PrefabManager>.inst.pZombies.Length);
                // Zombies share one prefab with a random variant index passed to Regen, while
                // blocks instantiate the chosen prefab directly.
                BoarderItem boarderItem = Instantiate(MonoSingletone<PrefabManager>.inst.pBoarderItem).GetComponent<BoarderItem>();
                boarderItem.Regen(rowIndex, empIndex[i], 1.0f, maxHp,
                E_BoarderItemType.Zombie, randomIndex);
                boarderItems[rowIndex, empIndex[i]] = boarderItem;
            }
            else if (blockCntTmp++ < blockCnt)
            {
                int randomIndex = Random.Range(0, MonoSingletone<PrefabManager>.inst.pBlocks.Length);
                BoarderItem boarderItem = Instantiate(MonoSingletone<PrefabManager>.inst.pBlocks[randomIndex]).GetComponent<BoarderItem>();
                boarderItem.Regen(rowIndex, empIndex[i], 1.0f, maxHp,
                E_BoarderItemType.Block, randomIndex);
                boarderItems[rowIndex, empIndex[i]] = boarderItem;
            }
        }
    }
    
    List<BoarderItem> moveItems = new();
    List<BoarderItem> backItems = new();
    public void MoveItems(int relativeRow, int relativeCol, float speed)
    {
        StartCoroutine(MoveItemsCou(relativeRow, relativeCol, speed));
    }

    private System.Collections.IEnumerator MoveItemsCou(int relativeRow, int relativeCol, float speed)
    {
        // The grid is emptied before anything moves, and each item writes itself back through
        // MoveCompleteCallback when it arrives.
        moveItems.Clear();
        backItems.Clear();
        var wait = new WaitForSeconds(0.01f);

        for (int row = 0; row < RowCnt; row++)
        {
            for (int i = 0; i < this.ColCnt; i++)
            {
                var item = this.boarderItems[row, i];
                boarderItems[row, i] = null;
                if (item != null)
                {
                    moveItems.Add(item);
                }
            }
        }
        Shuffle.Do(moveItems);
        for (int i = 0; i < moveItems.Count; i++)
        {
            var item = moveItems[i];
            // Each item moves by relativeRow within its current column. A false result is only
            // logged.
            var b = item.MoveTo(item.coord.row + relativeRow, item.coord.col, speed);
            if (!b)
            {
                Debug.Log("b = False");
            }
            // Items start moving 0.01 seconds apart, in shuffled order.
            yield return wait;
        }
    }

    public void MoveCompleteCallback(BoarderItem bi)
    {
        backItems.Add(bi);
        // The item is stored at the coord it holds when it reports back.
        boarderItems[bi.coord.row, bi.coord.col] = bi;
    }

    public bool IsMoveDone()
    {
        // Once moveItems is filled, this becomes true after every moved item has reported back. It
        // is also true right away when nothing moved.
        return backItems.Count == moveItems.Count;
    }

    public bool IsGameOver()
    {

        for (int i = 0; i < this.ColCnt; i++)
        {
            // A zombie in row 0 ends the game, while blocks there do not.
            if (boarderItems[0, i] != null && boarderItems[0, i].itemType == E_BoarderItemType.Zombie)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 번개 볼트 생성
    /// </summary>
    public Coroutine BoltBomb(int boltCount)
    {
        return StartCoroutine(BoltBombCou(boltCount));
    }

    private System.Collections.IEnumerator BoltBombCou(int boltCount)
    {
        string msg = DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.ItemName_ThunderBolt].GetContent(GM.lang);
        MonoSingletone<Canvas_LineMsg>.inst.DrawMsg(msg, 1.0f);

        List<CoordInt> dests = new(boltCount);
        List<CoordInt> starts = new(boltCount);
        for (int i = 0; i < boltCount; i++)
        {
            int randomRow = Random.Range(0, RowCnt);
            int randomCol = Random.Range(0, ColCnt);
            dests.Add(new CoordInt(randomRow, randomCol));
            // Start cells are one row past the board, so bolts fly in from beyond the far edge.
            starts.Add(new CoordInt(RowCnt + 1, Random.Range(0, ColCnt)));
        }

        // Each launched bolt is added here and removes itself in its callback, so the wait that
        // follows lasts until every bolt has landed.
        HashSet<int> hashSet = new();
        for (int i = 0; i < boltCount; i++)
        {
            var bolt = BoltPoolGetOne();
            // When all pools are empty, that bolt is skipped, and its target cell takes no damage.
            if (bolt)
            {
                // A copy per iteration gives each callback its own index, because the for-loop
                // variable is shared by all closures.
                int boltIndex = i;
                hashSet.Add(boltIndex);
                bolt.Regen(GetCellWorldPos(starts[i]), GetCellWorldPos(dests[i]),20.0f, () => {
                    hashSet.Remove(boltIndex);
                    DamageToBoardItem(dests[boltIndex]);
                });
            }
            // Bolts launch one per frame.
            yield return null;
        }
        while(hashSet.Count > 0)
        {
            yield return null;
        }
        
        // Added balls are then gathered without advancing the game step.
        yield return StartCoroutine(MonoSingletone<BallHome>.inst.CollectBallsToAdd(false));
    }

    /// <summary>
    /// 목적지 좌표에 위치한 블럭에 데미지 입힘
    /// </summary>
    public void DamageToBoardItem(CoordInt destCoord)
    {
        if (IsValidCoord(destCoord))
        {
            var item = boarderItems[destCoord.row, destCoord.col];
            if (item != null)
            {
                // The damage is a tenth of the maximum hp, truncated; for example, hpMax 25 deals
                // 2.
                item.TakeDamage((int)(item.hpMax / 10));
            }
        }
    }

    public Bolt BoltPoolGetOne()
    {
        // If a pool is exhausted, the next one is tried, and null comes back only when every pool
        // is empty.
        Shuffle.Do(poolbolts);
        for (int i = 0; i < poolbolts.Count; i++)
        {
            var bolt = poolbolts[i].Deque();
            if (bolt)
            {
                return bolt;
            }
        }
        return null;
    }

    public Coroutine PushFirstLine()
    {
        return StartCoroutine(PushFirstLineCou());
    }

    public CoordInt GetNextEmptyRow(CoordInt baseCoord)
    {
        // int.MinValue is returned when the cell just past the item is occupied or out of range,
        // so the caller's greater-than test leaves the item in place.
        int row = int.MinValue;
        // The scan stops before the last row; for example, with RowCnt 8, an item at row 2 and
        // rows 3 to 5 empty but row 6 occupied, the result is row 5.
        for (int i = baseCoord.row + 1; i < RowCnt - 1; i++)
        {
            if (boarderItems[i, baseCoord.col] != null)
            {
                break;
            }
            row = i;
        }
        return new CoordInt(row, baseCoord.col);
    }

    private System.Collections.IEnumerator PushFirstLineCou()
    {
        // For each column, this records the item with the lowest row index.
        BoarderItem[,] firstLineItems = new BoarderItem[1, ColCnt];
        for (int col = 0; col < ColCnt; col++)
        {
            for (int row = 0; row < RowCnt; row++)
            {
                if (boarderItems[row, col] != null)
                {
                    firstLineItems[0, col] = boarderItems[row, col];
                    break;
                }
            }
        }
        moveItems.Clear();
        backItems.Clear();
        // The first dimension is 1, so Length equals ColCnt.
        for (int i = 0; i < firstLineItems.Length; i++)
        {
            var firstLineItem = firstLineItems[0, i];
            if (firstLineItem != null)
            {
                CoordInt nextCoord = GetNextEmptyRow(firstLineItem.coord);
                if (nextCoord.row > firstLineItem.coord.row)
                {
                    // The grid is updated before the move starts, and MoveCompleteCallback later
                    // writes the same cell again.
                    boarderItems[firstLineItem.coord.row, firstLineItem.coord.col] = null;
                    boarderItems[nextCoord.row, nextCoord.col] = firstLineItem;
                    firstLineItem.MoveTo(nextCoord.row, nextCoord.col, 1.50f);
                    moveItems.Add(firstLineItem);
                }
            }
        }

        // The coroutine finishes only after every pushed item has reported back.
        while (IsMoveDone() == false)
        {
            yield return null;
        }
    }
}
