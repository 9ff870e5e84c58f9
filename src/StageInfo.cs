/*
 * Plain data for a stage's numbering, button limits and wait time.
 */
using UnityEngine;

public class StageInfo
{
    public int index;
    public int stageNum;
    public int stageStep;

    public int maxButtonCnt;
    public int maxRedButtonCnt;
    public float waitTime;
}
