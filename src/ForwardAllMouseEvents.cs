using UnityEngine;

[System.Serializable]
public class ForwardAllMouseEvents : MonoBehaviour
{
	// Object that receives this element's mouse events.
	public GameObject target;

	/// <summary>
	/// Passes a mouse event on to target; an element that is the target itself already has it.
	/// </summary>
	void Forward(string message)
	{
		if (target && target != gameObject)
			target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	public void OnMouseDown() { Forward("OnMouseDown"); }
	public void OnMouseUp() { Forward("OnMouseUp"); }
	public void OnMouseDrag() { Forward("OnMouseDrag"); }
	public void OnMouseEnter() { Forward("OnMouseEnter"); }
	public void OnMouseOver() { Forward("OnMouseOver"); }
	public void OnMouseExit() { Forward("OnMouseExit"); }
}
