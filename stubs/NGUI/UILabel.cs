// Stand-in for NGUI's UILabel: a widget holding a text (nothing is drawn here).
using UnityEngine;

public class UILabel : UIWidget
{
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;

	[SerializeField] protected string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
