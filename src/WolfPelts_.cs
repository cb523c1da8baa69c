using UnityEngine;

/// <summary>
/// Applies pelt textures and colours to a wolf and remembers the last ones applied.
/// </summary>
[System.Serializable]
public class WolfPelts_ : MonoBehaviour {
	public int peltIndex;
	public Color peltColor;
	// One texture and one thumbnail per pelt, same order.
	public Texture2D[] peltTextures;
	public Texture[] thumbnails;

	public virtual void SetPeltTexture (int index, Transform root) {
		peltIndex = index;
		if (peltTextures == null || index < 0 || index >= peltTextures.Length) return;
		foreach (Renderer r in root.GetComponentsInChildren(typeof(Renderer)))
			r.material.mainTexture = peltTextures[index];
	}

	public virtual void SetPeltColor (Color c, Transform root) {
		peltColor = c;
		foreach (Renderer r in root.GetComponentsInChildren(typeof(Renderer)))
			r.material.color = c;
	}

	// Drops the textures of the pelts not in use.
	public virtual void DestroyPelts () {
		if (peltTextures != null && peltIndex >= 0 && peltIndex < peltTextures.Length)
			for (int i = 0; i < peltTextures.Length; i++)
				if (i != peltIndex) peltTextures[i] = null;
	}

	// One thumbnail per pelt.
	public virtual Texture[] GetThumbs () {
		return thumbnails;
	}
}
