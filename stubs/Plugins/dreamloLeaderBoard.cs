// Stands in for the dreamlo leaderboard component: only the two settings GM builds its web address from.
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
    public string dreamloWebserviceURL = "http://dreamlo.com/lb/";
    public string publicCode = "";
}
