// Stand-in for NGUI's UIWidget: the base of the drawn widgets, keeping colour and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	// rounds the position and scale to whole pixels, as NGUI does
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
	}
}
