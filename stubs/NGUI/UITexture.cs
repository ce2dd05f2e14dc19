// Stand-in for NGUI's UITexture: a widget showing a texture (nothing is drawn here).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}
