// Plain stand-in for the Unity engine (which is not rebuilt here): GUIElement, GUITexture and GUIText (HUD data that the player's screen print shows).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		// Screen pixels (y up) of the element: the transform's x and y are viewport fractions.
		public virtual Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height, 0, 0);
		}

		internal bool Shown()
		{
			if (!enabled) return false;
			for (Transform t = transform; t != null; t = t.parent)
				if (!t.gameObject.active) return false;
			return true;
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";

		public override Rect GetScreenRect()
		{
			Rect r = base.GetScreenRect();
			return new Rect(r.x, r.y, 8 * (text == null ? 0 : text.Length), 16);
		}
	}
}
