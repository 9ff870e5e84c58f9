/// <summary>
/// Window shown while the dreamlo leaderboard is fetched.
/// </summary>
public class Canvas_LeaderBoard : CanvasWindow<Canvas_LeaderBoard>
{
	//
	// ==========================================================================================
	// ==========================================================================================
	#region MonoBehaviour VIRTUAL FUNC
	protected override void Awake()
	{
		base.Awake();
		// A duplicate returns here. The kept instance hides at once and stays closed until its
		// Show is called.
		if (!IsFirst) return;

		Hide();
	}
	#endregion
	//
	// ==========================================================================================
	// ==========================================================================================
}
