using UnityEngine;

public class Cursor2D : MonoBehaviour {
	public static Vector3 position;
	public static Cursor2D singleton;
	
	public float edgeBorderWidth = 16;
	public float movementSpeed = 10;
    public float movementDetectionThreshold = 0.2f;
    public float breakActionZoneForce = 3;
	public GUITexture cursor;
	
	private PlayerControlState pc;
	private bool cameraOrbiting = false;
	
	[HideInInspector]
	public bool pauseKeyInput = false;
	
	public void Start() {
		Screen.lockCursor=true;
		// In screen pixels, starting at the centre of the screen.
		position = new Vector3(Screen.width/2, Screen.height/2, 5);
		singleton=this;
	}
	
	//this is executed by the PlayerControlState whenever we are orbiting so we know how to force the cursor to the corners
	public void SetCameraOrbiting(bool orbit) {
		cameraOrbiting=orbit;
	}
	
	//this is executed whenever a PlayerControlState is made active, so we know where to move the OTHER objects
	public void ResetPC(PlayerControlState pc) {
		this.pc=pc;
	}
	
	/// <summary>
	/// Caps the arrow-key share of mouseMove while the key value is still moving away from zero.
	/// </summary>
	public float maxKeyForce=0.5f;
	public Vector3 mouseMove = Vector3.zero;
	private float horizontal;
	private float lastHorizontal;
	public void Update() {
		
		//sometimes the initial spawn goes haywire and the PC isn't detected, then WHAMMO, null ref to dereference
		if (!pc && WolfWalker.singleton) pc=WolfWalker.singleton.GetComponent(typeof(PlayerControlState)) as PlayerControlState;
		
		if (Screen.lockCursor) {
			//FYI, this is the Unity axis for the arrow KEYS, not the mouse at all
			float horizontal = (pauseKeyInput) ? 0 : Input.GetAxis("Horizontal");
			
			//since this axis is binary (no acceleration on key presses) this block forces the key contribution to go only  0<=x<=maxKeyForce
			if ((horizontal < 0 && horizontal < lastHorizontal) || (horizontal > 0 && horizontal > lastHorizontal))
				//restrict the key values to within bounds
				horizontal=Mathf.Clamp(horizontal, -maxKeyForce, maxKeyForce);
			//track the last turn for comparison
			lastHorizontal=horizontal;
			// Only the x component is used: mouse X plus the key axis. The cursor never moves
			// vertically from input.
			mouseMove = new Vector3(Input.GetAxis("Mouse X"), 0, 0) + new Vector3(horizontal, 0, 0);
			
			//_autopilotmouse_
			if (Cursor3D.singleton.activeActionZone) {
				// While an action zone is active, only a flick of at least breakActionZoneForce
				// returns to manual control. Smaller moves are ignored and do not reset the timer.
				if (mouseMove.magnitude >= breakActionZoneForce) {	// if the player flips the cursor past a certain threshold
					Cursor3D.singleton.mouseMovedTimer = Time.time;	// put us back into manual mode
					Cursor3D.autopilotTarget=null;					// release the 3d cursor
					if (pc) pc.ReleaseLock();							// release release the PC's 2d camera lock
				}
			} else if (mouseMove.magnitude >= movementDetectionThreshold) Cursor3D.singleton.mouseMovedTimer = Time.time;
			// Autopilot starts after mouseMovedTime seconds pass with no detected movement. With
			// no active zone, the cursor goes to the screen origin.
			if (Time.time >= Cursor3D.singleton.mouseMovedTimer + Cursor3D.singleton.mouseMovedTime) {
				// AUTO MODE TIMEOUT, MOVE MOUSE TO TARGET
				if (Cursor3D.singleton.activeActionZone) position = Camera.main.WorldToScreenPoint(Cursor3D.singleton.activeActionZone.transform.position);
				else position=Vector3.zero;
				
				//don't place the cursor directly on the player
				if (cursor.enabled == false && WolfWalker.singleton) {
					Vector3 playerDist;
					// The player's place on the screen, in pixels like position.
					Vector3 playerPosition = Camera.main.WorldToScreenPoint(WolfWalker.singleton.transform.position);
					playerPosition.z = position.z;
					playerDist = position - playerPosition;
					
					// A position closer than 5 pixels is pushed out to exactly 5 pixels along the
					// same direction.
					if (playerDist.magnitude < 5) position = playerPosition + playerDist.normalized*5.0f;
					
				}
			} else {
				// MANUAL MODE
				position += mouseMove * movementSpeed;
			}
			
			// WOLFQUEST ENHANCEMENT: border the mouse inside the screen
			position.x = Mathf.Clamp(position.x, edgeBorderWidth, Screen.width-edgeBorderWidth);
			position.y = Mathf.Clamp(position.y, edgeBorderWidth, Screen.height-edgeBorderWidth);
			// position stays in pixels. The transform gets viewport coordinates (0 to 1), the
			// space GUITexture positions use.
			transform.position = Camera.main.ScreenToViewportPoint(position);
			//_EOF_autopilotmouse_
		} else cursor.enabled=false;
		
		// The comma key toggles the lock. While unlocked, the cursor is hidden and its position is
		// frozen.
		if (Input.GetKeyDown(",")) Screen.lockCursor=!Screen.lockCursor;
	}
	
	public void LateUpdate() {
		if (cursor) {
			// The icon shows only while the zone is active and the player control state holds its
			// lock.
			if (Cursor3D.singleton.activeActionZone && Cursor3D.singleton.activeActionZone.Active && pc && pc.HasLock()) {
                cursor.enabled=true;
                cursor.texture=Cursor3D.singleton.activeActionZone.getIcon();
            } else 
                cursor.enabled=false;
		}
	}
}
