using UnityEngine;

/// <summary>
/// A rider's state; the rider's Animations plays the clip group of that state.
/// </summary>
public class HumansAnims : MonoBehaviour {

	public humansState HumansState;
	//Animations 的 PlayAnimID, 按 humansState 顺序: CG, Game, Over, RideShark
	public int[] stateAnimIDs = { -10, 1, 31, 11 };
	humansState shownState = (humansState)(-1);

	void Update()
	{
		if (shownState != HumansState)
		{
			CheckState();
		}
	}

	public void CheckState()
	{
		shownState = HumansState;
		Animations anims = GetComponent<Animations>();
		if (anims != null)
		{
			anims.PlayAnimID = stateAnimIDs[(int)HumansState];
		}
	}
}
