using UnityEngine;

[System.Serializable]
public class ForwardAllMouseEvents : MonoBehaviour
{
	// Object that receives this element's mouse events.
	public GameObject target;
}
