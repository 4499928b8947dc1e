// Stand-in for NGUI's UISprite: holds the sprite name and fill amount the game sets.
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;

	// The sprite has no pixels here, so there is no size to fit.
	public void MakePixelPerfect()
	{
	}
}
