// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
public class UISprite : UIWidget
{
	string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}
