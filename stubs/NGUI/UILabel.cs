// Stand-in for NGUI's UILabel: a text widget keeping its text, effect and line width.
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
	}

	string mText = "";
	Effect mEffectStyle = Effect.None;
	int mLineWidth = 0;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
}
