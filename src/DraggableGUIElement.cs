using UnityEngine;

[System.Serializable]
public class DraggableGUIElement : MonoBehaviour
{
	// Area, in screen fractions, that the element may be dragged within.
	public Rect border = new Rect(0, 0, 1, 1);
}
