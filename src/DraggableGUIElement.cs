using UnityEngine;

[System.Serializable]
public class DraggableGUIElement : MonoBehaviour
{
	// Area, in screen fractions, that the element may be dragged within.
	public Rect border = new Rect(0, 0, 1, 1);

	private Vector3 lastMousePosition;

	public void OnMouseDown()
	{
		lastMousePosition = Input.mousePosition;
	}

	/// <summary>
	/// Moves the element by the mouse movement since the last event, in screen fractions, kept inside border.
	/// </summary>
	public void OnMouseDrag()
	{
		Vector3 delta = Input.mousePosition - lastMousePosition;
		lastMousePosition = Input.mousePosition;
		Vector3 pos = transform.position;
		pos.x = Mathf.Clamp(pos.x + delta.x / Screen.width, border.xMin, border.xMax);
		pos.y = Mathf.Clamp(pos.y + delta.y / Screen.height, border.yMin, border.yMax);
		transform.position = pos;
	}
}
