/*
 * Keeps a widget as wide as its parent and zeroes the absolute offset of its chosen side anchor,
 * checking again at the end of the next frame until the offset is zero. RunUpdateDimnsion stays
 * true from enabling until a check finds that offset already at zero.
 */
using UnityEngine;
using System.Collections;

public class AutoCarTuningWidgetSizer : MonoBehaviour
{
	public UIWidget widget;
	public UIWidget parentWidget;
	public types anchorType;

	private bool runUpdateDimnsion;
	
	public enum types
	{
		LEFT,
		RIGHT
	};

	public bool RunUpdateDimnsion
	{
		get
		{
			return runUpdateDimnsion;
		}
		set
		{
			runUpdateDimnsion = value;
		}
	}

	public void OnEnable()
	{
		runUpdateDimnsion = true;
		StartCoroutine(UpdateDimension());
	}

	IEnumerator UpdateDimension()
	{
		yield return new WaitForEndOfFrame();
		widget.width = parentWidget.width;
		
		if (widget.leftAnchor.absolute != 0)
		{
			widget.leftAnchor.absolute = 0;
			StartCoroutine(UpdateDimension());
		}
		
		if (anchorType == types.LEFT)
		{
			Check(ref widget.leftAnchor.absolute);
		}
		else
		{
			Check(ref widget.rightAnchor.absolute);
		}
	}
	
	/// <summary>
	/// Takes the anchor offset by ref so both sides share one check: a nonzero offset is cleared
	/// and another pass is queued for the next end of frame.
	/// </summary>
	void Check (ref int widgetAnchor)
	{
		if (widgetAnchor != 0)
		{
			widgetAnchor = 0;
			StartCoroutine(UpdateDimension());
		}
		else
		{
			runUpdateDimnsion = false;
		}
	}
	
}
