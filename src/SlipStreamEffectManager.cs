using UnityEngine;

/// <summary>
/// Shows GameMode's slipStreamPrefab on the player car while it drives in a car's slipstream.
/// </summary>
public class SlipStreamEffectManager : MonoBehaviour
{
	private GameMode gameMode;
	private GameObject effect;

	void Start()
	{
		gameMode = GetComponent<GameMode>();
	}

	void Update()
	{
		if (gameMode == null || gameMode.slipStreamPrefab == null || gameMode.car == null)
			return;

		if (effect == null)
		{
			effect = Instantiate(gameMode.slipStreamPrefab) as GameObject;
			effect.transform.parent = gameMode.car.transform;
			effect.transform.localPosition = Vector3.zero;
			effect.SetActive(false);
		}

		bool show = gameMode.state == GameMode.eState.ingame && gameMode.car.slipStream > 0f;
		if (effect.activeSelf != show)
			effect.SetActive(show);
	}
}
