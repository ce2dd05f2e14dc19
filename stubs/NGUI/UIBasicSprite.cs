// Stand-in for NGUI's UIBasicSprite: the common base of UISprite and UITexture.
public class UIBasicSprite : UIWidget
{
}
