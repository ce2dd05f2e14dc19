// Stand-in for NGUI's UISprite: a widget showing a named atlas sprite (nothing is drawn here).
public class UISprite : UIBasicSprite
{
	public string spriteName;
}
