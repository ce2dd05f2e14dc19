// Stand-in for NGUI's UIWidget: a rectangle with a colour/alpha and a size, centred on its transform.
using UnityEngine;

public class UIWidget : UIRect
{
	public delegate void OnDimensionsChanged();

	public OnDimensionsChanged onChange;

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	bool mChangePending;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			if (mWidth != value)
			{
				mWidth = value;
				Changed();
			}
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (mHeight != value)
			{
				mHeight = value;
				Changed();
			}
		}
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	// (x, y) is the lower-left corner; the pivot is the centre.
	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.FloorToInt(width + 0.5f);
		int h = Mathf.FloorToInt(height + 0.5f);
		Vector3 old = transform.localPosition;
		Vector3 pos = new Vector3(x + width * 0.5f, y + height * 0.5f, old.z);
		bool changed = w != mWidth || h != mHeight || pos.x != old.x || pos.y != old.y;
		mWidth = w;
		mHeight = h;
		transform.localPosition = pos;
		if (changed)
		{
			Changed();
		}
	}

	protected virtual void OnEnable()
	{
		mChangePending = true;
	}

	protected virtual void Update()
	{
		if (mChangePending)
		{
			Changed();
		}
	}

	void Changed()
	{
		mChangePending = false;
		if (onChange != null)
		{
			onChange();
		}
	}

	protected override void OnAnchor()
	{
		Vector3 pos = transform.localPosition;
		float left, right, bottom, top;
		AnchorAxis(leftAnchor, rightAnchor, pos.x, mWidth, true, out left, out right);
		AnchorAxis(bottomAnchor, topAnchor, pos.y, mHeight, false, out bottom, out top);
		SetRect(left, bottom, right - left, top - bottom);
	}

	// Each anchored edge follows its target; with only one edge anchored the size is kept.
	void AnchorAxis(AnchorPoint low, AnchorPoint high, float centre, int size, bool horizontal, out float min, out float max)
	{
		min = low.target != null ? AnchorEdge(low, horizontal) : centre - size * 0.5f;
		max = high.target != null ? AnchorEdge(high, horizontal) : centre + size * 0.5f;
		if (low.target != null && high.target == null)
		{
			max = min + size;
		}
		else if (high.target != null && low.target == null)
		{
			min = max - size;
		}
	}

	// The target's edge (or its position when it has no widget) in this widget's parent space,
	// assuming unscaled, unrotated parents.
	float AnchorEdge(AnchorPoint anchor, bool horizontal)
	{
		Vector3 centre = anchor.target.position;
		if (transform.parent != null)
		{
			centre = centre - transform.parent.position;
		}
		UIWidget w = anchor.target.GetComponent<UIWidget>();
		float half = w == null ? 0f : (horizontal ? w.width : w.height) * 0.5f;
		float c = horizontal ? centre.x : centre.y;
		return c - half + 2f * half * anchor.relative + anchor.absolute;
	}
}
