/*
 * Treats a group of child GUIElements as one movable panel. Start measures their combined screen
 * bounds, optionally adds dragging that forwards child mouse events to this object, and records
 * the start position. Changing visible makes Update start Animate, which slides the panel between
 * initialPos and initialPos plus hideOffset over changeDuration. Flash plays a temporary grow,
 * bounce, blink or wiggle effect and then restores the transform. OnMouseDown raises z to the
 * current time.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GUIObject : MonoBehaviour {
	public Vector3 hideOffset = new Vector3(0,1,0);
	public float hideDirectionAngle;
	public bool printDebugs = false;
	public bool draggable = true;
	public Vector3 initialPos;
	public bool visible = true;
	/// <summary>
	/// Last visibility that Update acted on; each change starts one Animate coroutine.
	/// </summary>
	private bool prevVisible = true;
	/// <summary>
	/// True while an Animate coroutine is moving the panel; later coroutines wait for it.
	/// </summary>
	private bool animating;
	public float changeDuration = 1.0f;
	public LerpStyle animationStyle;
	
	/// <summary>
	/// Union of all child screen rectangles, later scaled to fractions of the screen size.
	/// </summary>
	private Rect boundingRect;
	
	public void Start () {
		Component[] contents = this.GetComponentsInChildren(typeof(GUIElement));
		GUIElement element;
		int i;
		
		if (contents.Length > 0) {
			
			element = (GUIElement)contents[0];
			boundingRect = element.GetScreenRect();
			
			for (i = 1; i < contents.Length; i++) {
			
				element = (GUIElement)contents[i];
				Rect r = element.GetScreenRect();
				
				if (r.xMin < boundingRect.xMin)
					boundingRect.xMin = r.xMin;
				if (r.yMin < boundingRect.yMin)
					boundingRect.yMin = r.yMin;
				if (r.xMax > boundingRect.xMax)
					boundingRect.xMax = r.xMax;
				if (r.yMax > boundingRect.yMax)
					boundingRect.yMax = r.yMax;
				
			}
			
			// Example: an xMin of 100 pixels on an 800-pixel-wide screen becomes 0.125.
			boundingRect.xMin = boundingRect.xMin / Screen.width;
			boundingRect.yMin = boundingRect.yMin / Screen.height;
			boundingRect.xMax = boundingRect.xMax / Screen.width;
			boundingRect.yMax = boundingRect.yMax / Screen.height;
			
		} else print ("There are no GUIElements in the GUIObject. That'll cause problems.");
		
		if (draggable) {
			DraggableGUIElement draggableComponent = (DraggableGUIElement)this.gameObject.AddComponent("DraggableGUIElement");
			draggableComponent.border = new Rect(0,0,1,1);
			for (i=0; i < contents.Length; i++) {
				// Every child forwards its mouse events to this object, so dragging any child
				// moves the whole panel.
				ForwardAllMouseEvents consumer = (ForwardAllMouseEvents)contents[i].gameObject.AddComponent("ForwardAllMouseEvents");
				consumer.target = this.gameObject;
			}
			
		}
		
		
		// Recorded after setup; Animate always slides relative to this position.
		initialPos = transform.position;
	}
	
	/// <summary>
	/// Plays a flash effect for the given seconds, then restores the local position, rotation and
	/// scale, and shows the renderers a blink hid.
	/// </summary>
	public IEnumerator Flash(FlashStyle style, float duration) {
	
		Vector3 initialLocalPos = transform.localPosition;
		Quaternion initialRot = transform.localRotation;
		Vector3 initialScale = transform.localScale;
		Component[] allRenderers = GetComponentsInChildren(typeof(Renderer));
		
		// show flash for `duration` seconds
	    float t = 0.0f;
	    while (t < duration) {
	        float normTime = t / duration;
	        switch (style) {
	        	case FlashStyle.Grow:
	        		// PingPong(normTime, 0.5) rises from 0 to 0.5 and back, so scale peaks at 1.5
	        		// times halfway through.
	        		transform.localScale = initialScale * (1.0f + Mathf.PingPong(normTime, 0.5f));
	        		break;
	        	case FlashStyle.Bounce:
	        		transform.localPosition = new Vector3(transform.localPosition.x, initialLocalPos.y + Mathfx.Bounce(normTime), transform.localPosition.z);
	        		break;
	        	case FlashStyle.Blink:
		        	for (int i = 0; i<allRenderers.Length; i++)
	        			((Renderer)allRenderers[i]).enabled = (t%0.4f < 0.2f);
	        		break;
	        	case FlashStyle.Wiggle:
	        		// The x-angle swings through three sine periods, its amplitude shrinking
	        		// linearly from one degree to zero.
	        		transform.localRotation = Quaternion.Euler(initialRot.eulerAngles.x+(1.0f-normTime)*Mathf.Sin(6*Mathf.PI*normTime),
	        		 transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z);
	        		break;
	        }
	        yield return null;
	        // Time advances after the yield, so the first frame uses t of zero.
	        t = t + Time.deltaTime;
	    }
	    // reset object to original transform
	    transform.localPosition = initialLocalPos;
	    transform.localRotation = initialRot;
	    transform.localScale = initialScale;
	    // a blink may end on a hidden frame, so the renderers are shown again
	    if (style == FlashStyle.Blink)
	    	for (int i = 0; i<allRenderers.Length; i++)
	    		((Renderer)allRenderers[i]).enabled = true;
	}
		
	public void Update() {
		if (visible != prevVisible) {
			prevVisible = visible;
			StartCoroutine(Animate(visible));
		}
	}
	
	public IEnumerator Animate(bool toVisible) {
		//wait for any running animation, then stop if visibility has changed since
		while (animating) yield return null;
		if (toVisible != visible) yield break;

		animating = true;
		Vector3 startPos;
		Vector3 endPos;
		
		
		// Example: with hideOffset (0,1,0), showing slides from one unit above initialPos down to
		// it, and hiding moves the other way.
		if (toVisible) {
			endPos = initialPos;
			startPos = endPos + hideOffset;
		} else {
			startPos = initialPos;
			endPos = startPos + hideOffset;
		}

		float t = 0.0f;
		while (t < changeDuration) {
			transform.position = Vector3.Lerp(startPos, endPos, Mathfx.LerpWithStyle(0,1,t/changeDuration, animationStyle));
			yield return null;
			t += Time.deltaTime;   // Have to increase the timer while the loop is waiting for nextframe..
		}
		// The loop stops before the blend reaches 1 exactly, so the panel is snapped to its end
		// position.
		transform.position = endPos;
		animating = false;
	}
	
	public void OnMouseDown() {
		//craziness to make the window pop to the front
		float t = Time.time;
		Vector3 v = transform.position;
		v.z = t;
		transform.position = v;
	}
}
