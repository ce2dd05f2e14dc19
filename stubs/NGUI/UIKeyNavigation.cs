// Stand-in for NGUI's UIKeyNavigation: the list of key-navigable objects and the nearest one in a direction.
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
	public static BetterList<UIKeyNavigation> list = new BetterList<UIKeyNavigation>();

	public bool startsSelected = false;
	public GameObject onClick;

	static UIKeyNavigation()
	{
		Engine.onReset += delegate { list.Clear(); };
	}

	protected virtual void OnEnable()
	{
		list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	protected GameObject GetLeft()
	{
		return Get(-1f, 0f);
	}

	protected GameObject GetRight()
	{
		return Get(1f, 0f);
	}

	protected GameObject GetUp()
	{
		return Get(0f, 1f);
	}

	protected GameObject GetDown()
	{
		return Get(0f, -1f);
	}

	// The nearest other listed, active object whose offset lies mainly along (dx, dy).
	GameObject Get(float dx, float dy)
	{
		Vector3 me = transform.position;
		GameObject best = null;
		float min = float.MaxValue;
		for (int i = 0; i < list.size; ++i)
		{
			UIKeyNavigation nav = list[i];
			if (nav == null || nav == this || !nav.enabled || !nav.gameObject.activeInHierarchy)
			{
				continue;
			}
			Vector3 d = nav.transform.position - me;
			float along = d.x * dx + d.y * dy;
			float across = d.x * dy - d.y * dx;
			if (along <= 0f || Mathf.Abs(across) > along)
			{
				continue;
			}
			float dist = d.x * d.x + d.y * d.y;
			if (dist < min)
			{
				min = dist;
				best = nav.gameObject;
			}
		}
		return best;
	}
}
