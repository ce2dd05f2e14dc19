/// <summary>
/// Saves the chosen steering: swipe (1) or tap (0).
/// </summary>
[System.Serializable]
public class SwipeOrTapController
{
	public void ChangeSwipeControl(bool swipe)
	{
		Profile.Instance.data.playerSetup.swipe_control = swipe ? 1 : 0;
		Profile.Save();
	}
}
