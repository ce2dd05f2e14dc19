// Stand-in for NGUI's UIRect: the anchored rectangle base of widgets.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	/// <summary>
	/// Always 1, and what is set is dropped; NGUI's UIRect leaves alpha abstract for each subclass.
	/// </summary>
	public virtual float alpha
	{
		get { return 1f; }
		set { }
	}

	public void ResetAndUpdateAnchors()
	{
		OnAnchor();
	}

	protected virtual void OnAnchor() { }
}
