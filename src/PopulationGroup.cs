using UnityEngine;

/// <summary>
/// The friend's record a friend pickup stands for, set by the road generator.
/// </summary>
public class PopulationGroup : MonoBehaviour
{
	public Texture2D FaceTexture;
	public string FriendName;
	public float Point;
}
