using UnityEngine;

/// <summary>
/// A short-lived icon over the road (overtake, near miss, fuel, repair, a friend's record) that
/// pays its loot when created.
/// </summary>
public class EventIcon : MonoBehaviour
{
	public UITexture face;
	public UILabel nameLabel;
	public UILabel pointLabel;
	/// <summary>
	/// Seconds until the icon removes itself; 0 keeps it (a friend's icon is removed by its item).
	/// </summary>
	public float lifeTime = 1.5f;

	private float bornTime;

	/// <summary>
	/// Without a parent the icon goes under the GameMode object, so it moves with the race.
	/// </summary>
	public static EventIcon createEventIcon(GameObject prefab, Vector3 position, Loot loot = null, Transform parent = null)
	{
		if (loot != null)
			GameMode.Instance.giveLootByMilestone(loot);

		GameObject go = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		if (parent == null && GameMode.Instance != null)
			parent = GameMode.Instance.transform;
		go.transform.parent = parent;

		EventIcon icon = go.GetComponent<EventIcon>();
		if (icon == null)
			icon = go.AddComponent<EventIcon>();
		return icon;
	}

	void Awake()
	{
		bornTime = Time.time;
	}

	void Update()
	{
		if (lifeTime > 0f && Time.time >= bornTime + lifeTime)
			Destroy(gameObject);
	}

	public void changeVisuals(Texture face, string name, float point)
	{
		if (this.face != null)
			this.face.mainTexture = face;
		if (nameLabel != null)
			nameLabel.text = name;
		if (pointLabel != null)
			pointLabel.text = Mathf.RoundToInt(point).ToString();
	}
}
