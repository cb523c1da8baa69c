using UnityEngine;

/// <summary>
/// Puts a replacement water at the water area the player is in.
/// </summary>
[System.Serializable]
public class ReplaceWaterController : MonoBehaviour
{
	public static ReplaceWaterController Main;

	public GameObject stillWater;
	public GameObject flowingWater;
	// The area the replacement stands in, and whether the player may go under its surface there.
	public Transform waterArea;
	public bool canBeUnderWater;
	private GameObject replacement;

	public virtual void Awake()
	{
		Main = this;
	}

	public virtual void OnDestroy()
	{
		if (Main == this)
			Main = null;
	}

	public void ReplaceWith(Transform waterArea, bool isStill, bool canBeUnderWater)
	{
		if (replacement)
			Destroy(replacement);
		replacement = (GameObject)Instantiate(isStill ? stillWater : flowingWater, waterArea.position, waterArea.rotation);
		replacement.transform.localScale = waterArea.lossyScale;
		this.waterArea = waterArea;
		this.canBeUnderWater = canBeUnderWater;
	}

	public void RemoveBy(Transform waterArea)
	{
		// Only the area that placed the replacement takes it away.
		if (waterArea != this.waterArea)
			return;
		if (replacement)
			Destroy(replacement);
		this.waterArea = null;
		canBeUnderWater = false;
	}
}
