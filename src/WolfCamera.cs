/*
 * Drives a third-person camera rig (`cameras`) that follows the wolf through a separate pivot,
 * `cameraTarget`. Start detaches the rig and the pivot, shows the episode's opening dialogs and
 * may park the rig at "Cam Start Pos" for a flyby. Each frame, Update reads input to move and turn
 * the pivot and to set zoom, head view, orbit and scent view. LateUpdate then places the rig from
 * the pivot and keeps it above the terrain. The coroutines (flyby, predator threat cut, final
 * spiral) take the rig over by clearing `cameraTargetIsOn` and the static `flyingCamera`, and hand
 * it back by setting them again. Update publishes that shared state to PlayerRest every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class WolfCamera : MonoBehaviour
{
    /// <summary>
    /// The rig that is actually moved. Start fetches it from LevelData when none is assigned in the
    /// inspector.
    /// </summary>
    public Transform cameras = null;
    /// <summary>
    /// Pivot kept at the wolf plus an offset. SmoothCamera copies its yaw, and the coroutines move
    /// it to aim the rig.
    /// </summary>
    public Transform cameraTarget = null;
    /// <summary>
    /// While false, Update and LateUpdate return early, so a coroutine can drive the rig.
    /// ReleaseCamera, the end of FlyCameraToPlayer and ResetCamera set it back to true.
    /// </summary>
    public bool cameraTargetIsOn = false;
    /// <summary>
    /// How far SmoothCamera backs the rig off behind the pivot. Update clamps it to the range
    /// minCameraDistance..maxCameraDistance.
    /// </summary>
    private float cameraDistance = 3;
    /// <summary>
    /// Update recomputes this from cameraDistance on every frame that passes its early returns, so
    /// TiltTarget and ResetCamera changes last only until then.
    /// </summary>
    public float cameraHeight = 0;

    public float zoomSpeed = 1;
    public float minCameraDistance = 1;
    public float maxCameraDistance = 30;
    /// <summary>
    /// With cameraDistance 3 and maxCameraDistance 30, the zoom ratio is 0.1, Lerp(1, 10, 0.1) is
    /// 1.9, and cameraHeight becomes 1.9 × 0.1 = 0.19.
    /// </summary>
    public float minCameraHeight = 1;
    public float maxCameraHeight = 10;
    /// <summary>
    /// Both dampings are passed to Mathf.Lerp unscaled by time, and Lerp clamps t at 1, so at the
    /// default of 1 the rig takes the wanted yaw and height at once.
    /// </summary>
    public float heightDamping = 1;
    public float rotationDamping = 1;
    /// <summary>
    /// Update pulls the pivot's offset from the wolf toward this value on every frame.
    /// </summary>
    public Vector3 cameraTargetSpaceOffset = new Vector3(0, 1, 0);
    public float cameraRotateSpeed = 2;
    public float mouseSensitivity = 10;
    public int edgeBorderPercentWhenChasing = 10;

    /// <summary>
    /// Set in Start from the screen width: 1920 pixels × (10 × 0.01) = 192 pixels on each side,
    /// where a tracked creature under the cursor starts auto-rotation.
    /// </summary>
    int edgeBorderPixels = 0;

    private Vector3 cameraTilt = Vector3.zero;
    private Quaternion defaultCamera; 
    private bool resetToggle = false;

    private bool mouseOrbit = false;

    public float yMinLimit = 5f;
    public float yMaxLimit = 50f;

    private float x = 0.0f;
    private float y = 0.0f;


    private bool wasInAttackRange = false;

    Camera scentCam = null;
    Camera scentPlumeCam = null;
    /// <summary>
    /// Point the rig jumps to on every LateUpdate while scent view is on.
    /// </summary>
    public Transform POV;

    public float scentCameraTiltAngle = 25.0f;

    /// <summary>
    /// cameraDistance / maxCameraDistance, so it lies in (0, 1] once minCameraDistance is positive.
    /// </summary>
    private float normalizedCameraHeight;

    public float cameraAdditiveRotateIntensity = 0; 
    public float cameraVerticalTiltMultiplier = 4;

    /// <summary>
    /// Static, so all instances share it. Update flips it, it blocks the head-cam toggle, and
    /// LateUpdate then pins the rig to POV.
    /// </summary>
    public static bool scentToggle = false;

    private bool mouseRotate = false;

    public float autoRotateSpeed = 5;
    Vector3 prevMousePosition;
    private float autoRotateTimer = 0;

    WolfWalker wolfWalker = null;

    GameObject uiCam;

    /// <summary>
    /// True only for a fresh (non-respawn) start at a start position. It tells FlyCameraToPlayer to
    /// leave the UI camera on and to announce that camera setup is complete when it finishes.
    /// </summary>
    bool openingFlyby = false;
    /// <summary>
    /// Static flag set while FlyCameraToPlayer runs. LateUpdate skips placing the rig while it is
    /// set, and PlayerRest reads it through UpdateCameraStatusForRest.
    /// </summary>
    public static bool flyingCamera = false;

    /// <summary>
    /// Found in Start only when a "QuestDialogs" object exists. FlyCameraToPlayer calls it
    /// directly, so a flight needs it set.
    /// </summary>
    QuestAlert dialogs;

    RaycastForScents scentDisplay;
    
	// Use this for initialization
	public virtual void Start ()
    {
        // An inspector-assigned rig wins over the level's.
        if (!cameras)
            cameras = LevelData.getCameras();

        scentDisplay = (RaycastForScents) FindObjectOfType(typeof(RaycastForScents));
        uiCam = GameObject.Find("UI Camera"); 
        GameObject miniMapCam = GameObject.Find("Minimap Camera");
        scentCam = (Camera)(GameObject.Find("Scent Camera").GetComponent(typeof(Camera))); 
        scentPlumeCam = (Camera)(GameObject.Find("Scent Plume Camera").GetComponent(typeof(Camera))); 

        wolfWalker = (WolfWalker)GetComponent(typeof(WolfWalker));

        // Reduces to !DoNetworking || isMine, so only the locally owned wolf sets up the rig, the
        // pivot and the dialogs.
        if (!GlobalState.DoNetworking || (GlobalState.DoNetworking && networkView.isMine))
        {
            ToggleScentView(false);
            // The rig follows the wolf unparented; one left under the wolf this one replaces would go with it.
            ToggleCameraParent(false);

            // Records the pivot's rotation and unparents it, so it stops inheriting the wolf's
            // turns. Update repositions it each frame instead.
            if (cameraTarget)
            {
                defaultCamera = cameraTarget.localRotation;
                cameraTarget.parent = null;
            }

            edgeBorderPixels = (int) (Camera.main.pixelWidth * (edgeBorderPercentWhenChasing * 0.01f));

            if (GameObject.Find("QuestDialogs")){
            
                dialogs = (QuestAlert)FindObjectOfType(typeof(QuestAlert));
            
                dialogs.RegisterListener(gameObject);
            
                // Episode 2 shows dialog 19 after marking and 14 otherwise; offline episode 1
                // shows dialog 0 only to an unmated wolf. AlertDone turns 14 and 0 into an
                // unforced flight and 19 into a forced one.
                if (LoadSaveGame.loadTarget == WQEpisode.WE_2) {
                    if (Loader.IsJustFromMarking) {
                        dialogs.StartCoroutine(dialogs.ShowDialog(19));
                    } else {
                        dialogs.StartCoroutine(dialogs.ShowDialog(14));
                    }
                } else if (LoadSaveGame.loadTarget == WQEpisode.WE_1 && !GlobalState.DoNetworking) {
                    if (!((MissionFSM)FindObjectOfType(typeof(MissionFSM))).GetMaritalStatus()) {
                        dialogs.StartCoroutine(dialogs.ShowDialog(0));
                    }
                }
            }
        }



        // Only offline play parks the rig at the start position. A networked owner skips the flyby
        // and reports camera setup complete at once.
        if (!GlobalState.DoNetworking){
        
            GameObject startPos = GameObject.Find("Cam Start Pos");
        
            if (startPos) {
                // A fresh start flies in; a respawn does not.
                openingFlyby = !((MissionFSM)FindObjectOfType(typeof(MissionFSM))).GetRespawnStatus();
                // Keeps Update and LateUpdate from pulling the rig off the start pose until a
                // flight hands control back.
                cameraTargetIsOn = false;
            
                cameras.position = startPos.transform.position;
                cameras.rotation = startPos.transform.rotation;

                // A respawned mated wolf in the first episode gets no dialog whose close would fly the camera back.
                if (!openingFlyby && LoadSaveGame.loadTarget == WQEpisode.WE_1 && ((MissionFSM)FindObjectOfType(typeof(MissionFSM))).GetMaritalStatus())
                    StartCoroutine(FlyCameraToPlayer(startPos.transform, false));
            }
        }
        else if (networkView.isMine)
        {
            ((CompassController)FindObjectOfType(typeof(CompassController))).BringCompassCamsForward();
            ((Camera)uiCam.GetComponent(typeof(Camera))).depth = 50;

            // Both are reset here because flyingCamera is static and may still be set from earlier
            // play.
            flyingCamera = false;
            openingFlyby = false;

            ((MissionFSM)FindObjectOfType(typeof(MissionFSM))).RegisterEvent(MissionEvent.NetworkWolfCamInitComplete);
        }

        // In episode 2, attacks on pups route to PupEndangered, and the mission's triumph routes
        // to FinalJourneyFinished, which starts the spiral.
        if (GlobalStated.CurrentEpisode == WQEpisode.WE_2)
        {
            PhysiologyBase.SubscribeToAggressors(new PhysiologyBase.AggressorCallback(this.PupEndangered), CreatureType.Pup);
            FinalJourneyMission.Main.MissionTriumphFunction = FinalJourneyFinished;
        }
	}

    /// <summary>
    /// Height of the rig above the terrain. GetInterpolatedHeight takes normalized coordinates,
    /// hence the division by the terrain size. terrainData is filled lazily by LateUpdate,
    /// SmoothCamera or FlyCameraToPlayer, so one of them must have run first.
    /// </summary>
    public virtual float CamAGL()
    {
        float ground = terrainData.GetInterpolatedHeight(cameras.transform.position.x/terrainData.size.x, cameras.transform.position.z/terrainData.size.z);

        return (cameras.position.y-ground);
    }

    public virtual float CamDistanceFromPlayer()
    {
        // Straight-line distance, vertical gap included.
        return (cameras.position - WolfWalker.singleton.transform.position).magnitude;
    }

    /// <summary>
    /// Wraps by at most one turn, then clamps. With limits 5..50, 370 becomes 10, and -400 becomes
    /// -40 and then 5.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)angle += 360;
        if (angle > 360)angle -= 360;
        return Mathf.Clamp (angle, min, max);
    }
 
    /// <summary>
    /// Final cut. It lifts the rig and circles the "Fake Player" for 5 s at 10°/s (50°), then 3 s
    /// back at -20°/s (-60°), looking at it throughout. It then waits for music, fades out, shows
    /// dialog 17 and asks the mission to load credits.
    /// </summary>
    public virtual IEnumerator SpiralCamera (string dialogText, Ep2Mission mission)
    {
        MusicFSM.main.RegisterEvent(MusicEvent.SetPendingMusic);

        Debug.Log ("Spiral");

        float timer = 0;
        
        float speed = 1.2f;

        bool flyer = false;

        float height = 30;
        float radius = 20;
        float speedModifier = 1;

        // An object without a Boid is treated as a flyer and gets a wider, higher spiral.
        if (!((Boid)GetComponent(typeof(Boid))))
            flyer = true;

        PlayerApproachMission pam = (PlayerApproachMission) mission;

        if (pam)
            radius = pam.GetBlipDistance();

        Transform fake = GameObject.Find("Fake Player").transform;

        if (flyer){
            radius = 40;
            speedModifier = 2f;
            height = 60;
        }

        Vector3 destination = fake.position+(cameras.position-fake.position).normalized*radius;

        Transform transform = cameras.transform;

        // The lift (30, or 60 for a flyer) is applied once; RotateAround keeps the height while
        // orbiting.
        transform.position += Vector3.up*height;

        ScreenFade.singleton.LoadSmooth("Blip", 2);
    
        while (timer < 5)
        {
            transform = cameras.transform;
            transform.RotateAround(fake.position, Vector3.up, Time.deltaTime * 10);
            transform.LookAt(fake.position);
        
            yield return null;

            timer += Time.deltaTime;
        }

        timer = 0;

        while (timer < 3)
        {
            transform = cameras.transform;
            transform.RotateAround(fake.position, Vector3.up, Time.deltaTime * -20);
            transform.LookAt(fake.position);
        
            yield return null;

            timer += Time.deltaTime;
        }

        yield return StartCoroutine(MusicFSM.main.WaitUntilCanPlayMusic());

        // The bird marker is hidden before the fade to black.
        GameObject.Find("Bird Mark").renderer.enabled = false;

        // load credits
        ScreenFade.singleton.LoadSmooth("Fade To Black", 5);
        // MusicFSM.main is destroyed here, once the spiral has no more use for it.
        UnityEngine.Object.Destroy(MusicFSM.main.gameObject);

        dialogs.StartCoroutine(dialogs.ShowDialog(17));
        // Already set by FinalJourneyFinished; with it set, Update returns early and PupEndangered
        // ignores further attacks.
        spiralTriggered = true;
        MissionFSM.main.RegisterEvent(MissionEvent.LoadCredits);
    }

    public static bool spiralFinished = false;

    public bool spiralTriggered = false;

    /// <summary>
    /// Acts only on "finalTriumph" and only once. It returns an empty enumerator at once, so the
    /// spiral runs as its own coroutine on this component.
    /// </summary>
    public virtual IEnumerator FinalJourneyFinished(string dialogText, Ep2Mission currentMission)
    {
        if (dialogText == "finalTriumph" && !spiralTriggered)
        {
            spiralTriggered = true;
            StartCoroutine(SpiralCamera(dialogText, currentMission));
        }

        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }

    /// <summary>
    /// Every exit of PredatorThreatCam ends here, as does DisableScentView. It hands the rig back
    /// to Update and LateUpdate and restarts the frozen aggressor if there is one.
    /// </summary>
    public virtual void ReleaseCamera (BoidBase aggBoid)
    {
        cameraTargetIsOn = true;
        frozenAggressor = null;
        if (aggBoid) 
        {
            ((Boid)aggBoid).SuspendMovementAnimation(false);
            ((Boid)aggBoid).Resume();
        }
    }

    /// <summary>
    /// Approach speed, return speed, the distance beyond which the fast speed is used, the fast
    /// speed, and the speed for aggressors without a BoidBase. Those aggressors also skip terrain
    /// following.
    /// </summary>
    private float threatCamSpeed = 5, threatCamReturnSpeed = 10, threatCamTravelFastDistance = 10, 
                  threatCamTravelFastSpeed = 20, threatCamEagleSpeed = 40;

    // The boid aggressor a running threat cut holds frozen, for DisableScentView to release.
    BoidBase frozenAggressor;

    public float predatorStopDistance = 3;
    public float predatorCamTimeout = 10;
    /// <summary>
    /// Starts at -20 so the first attack always qualifies: at Time.time 0, 0 - (-20) = 20 exceeds
    /// the 10 s timeout.
    /// </summary>
    float lastPredatorCamTime = -20;

	/// <summary>
	/// Threat cut with four stages: fly the rig to the victim, swing the pivot and rig to a point
	/// one unit in front of the aggressor, hold 2 s, then return behind the wolf. Each stage has a
	/// timeout, and space releases at any point. It first waits for any rest to finish.
	/// </summary>
	public virtual IEnumerator PredatorThreatCam (Transform agg, Transform vic)
	{
        if (spiralTriggered) yield break;

        while (!PlayerRest.finished)
            yield return null;

		bool ignoreGround = false;
		float speed = threatCamSpeed;

		BoidBase aggBoid = (BoidBase)agg.GetComponent(typeof(BoidBase));
		
		// A boid aggressor is frozen in idle for the whole cut, and ReleaseCamera restarts it.
		if (aggBoid){
		    frozenAggressor = aggBoid;
		    ((Boid)aggBoid).SuspendMovementAnimation(true);
            ((Boid)aggBoid).Suspend();
            ((Boid)aggBoid).DoIdle();
		}else {
			ignoreGround = true;
			speed = threatCamEagleSpeed;
		}

        // Saved so the pivot's offset from the wolf can be restored before the return stage.
        Vector3 camRelativePosition = cameraTarget.position - WolfWalker.singleton.transform.position;
        
        cameraTargetIsOn = false;

        float distance = (cameras.position - vic.position).magnitude;

        if (!ignoreGround && distance > threatCamTravelFastDistance)
			speed = threatCamTravelFastSpeed;

        float timer = 10;


        // Stage one ends within 3 units of the victim; after 10 s it gives up and releases.
        while (distance > 3 && timer > 0)
        {
            if (Input.GetKeyDown("space")) 
            {
                ReleaseCamera(aggBoid);
                yield break;
            }

			cameras.position = cameras.position + (vic.position - cameras.position).normalized*speed*Time.deltaTime;

			if (!ignoreGround) {
				float cameraGroundY = terrainData.GetInterpolatedHeight(cameras.transform.position.x/terrainData.size.x, cameras.transform.position.z/terrainData.size.z);
			
				// Sets the height rather than raising it, so a ground cut hugs the terrain 1 unit
				// up.
				cameras.position = new Vector3(cameras.position.x, cameraGroundY+1, cameras.position.z);
			}

			cameras.LookAt(vic);

            yield return null;

            distance = (cameras.position - vic.position).magnitude;

            if (!ignoreGround && distance > threatCamTravelFastDistance)
                speed = threatCamTravelFastSpeed;
            else if (!ignoreGround)
                speed = threatCamSpeed;

            timer -= Time.deltaTime;
        }

        distance = 0;

        if (timer <= 0)
        {
            ReleaseCamera(aggBoid);
            yield break;
        }

        // The pivot starts stage two at the victim and travels from there toward the aggressor.
        cameraTarget.position = vic.position;

        if (agg)
            distance = (cameras.position - agg.position).magnitude;

        float targetDistance = 0;

        if (agg)
            targetDistance = (cameraTarget.position - agg.position).magnitude;

        timer = 10;
        
        // The second stage ends when the target comes within 0.7 of the point in front of the
        // aggressor, when the camera comes within predatorStopDistance of it, or after 10 seconds. Both distances start at 0 if the
        // aggressor is gone, so the loop is skipped.
        while (targetDistance > 0.7f && distance > predatorStopDistance && timer > 0)
        {
            if (Input.GetKeyDown("space")) 
            {
                ReleaseCamera(aggBoid);
                yield break;
            }

            if (aggBoid)
                ((Boid)aggBoid).DoIdle();

            // The pivot moves 1.5× the rig's speed toward the point one unit ahead of the
            // aggressor, kept 0.6 above the ground.
            cameraTarget.position = cameraTarget.position + (agg.position+agg.TransformDirection(Vector3.forward) - cameraTarget.position).normalized*speed*1.5f*Time.deltaTime;

            if (!ignoreGround) {
				float cameraGroundY = terrainData.GetInterpolatedHeight(cameraTarget.position.x/terrainData.size.x, cameraTarget.position.z/terrainData.size.z);
			
                cameraTarget.position = new Vector3(cameraTarget.position.x, cameraGroundY+0.6f, cameraTarget.position.z);
			}

            
            // A ground cut stops advancing the rig once within predatorStopDistance; an eagle cut
            // keeps flying.
            if (distance > predatorStopDistance || ignoreGround) {
                cameras.position = cameras.position + (agg.position+agg.TransformDirection(Vector3.forward) - cameras.position).normalized*speed*Time.deltaTime;
        
                if (!ignoreGround) {
				    float cameraGroundY = terrainData.GetInterpolatedHeight(cameras.transform.position.x/terrainData.size.x, cameras.transform.position.z/terrainData.size.z);
			
                    cameras.position = new Vector3(cameras.position.x, cameraGroundY+1.2f, cameras.position.z);
			    }

                // Measured to the same point in front of the aggressor that the move above heads for.
                distance = (cameras.position - (agg.position + agg.TransformDirection(Vector3.forward))).magnitude;

                if (!ignoreGround && distance > threatCamTravelFastDistance)
                    speed = threatCamTravelFastSpeed;
                else if (!ignoreGround)
                    speed = threatCamSpeed;
            }

            cameras.LookAt(cameraTarget);

            targetDistance = (cameraTarget.position - (agg.position + agg.TransformDirection(Vector3.forward))).magnitude;

            timer -= Time.deltaTime;
            yield return null;
        }
        

        if (timer <= 0){
            ReleaseCamera(aggBoid);
            yield break;
        }

        // Holds the view for 2 s; for an eagle, the pivot keeps tracking the aggressor.
        float holdFor = 2;

        while (holdFor > 0)
        {
            if (Input.GetKeyDown("space")) 
            {
                ReleaseCamera(aggBoid);
                yield break;
            }
            if (ignoreGround){
                cameraTarget.position = agg.position;
                cameras.LookAt(cameraTarget);
            }
            
            holdFor -= Time.deltaTime;
            yield return null;
        }

        cameraTarget.position = WolfWalker.singleton.transform.position + camRelativePosition;

        // Vector3.forward is world +z, not the wolf's facing. A wolf at (0,0,0) with
        // cameraDistance 3 gives (0,0,-3).
        Vector3 destination = WolfWalker.singleton.transform.position - Vector3.forward*cameraDistance;

        distance = (cameras.position - destination).magnitude;

        if (!ignoreGround && distance > threatCamTravelFastDistance)
            speed = threatCamTravelFastSpeed;
        else if (!ignoreGround)
            speed = threatCamReturnSpeed;

        timer = 5;
        
        while (distance > 1.5f && timer > 0)
        {
            if (Input.GetKeyDown("space")) 
            {
                ReleaseCamera(aggBoid);
                yield break;
            }

            if (aggBoid)
                ((Boid)aggBoid).DoIdle();

            // The step is clamped to the remaining distance. Above 2 units it uses
            // threatCamReturnSpeed per second, below 2 it uses 3 per second.
            if (distance > 2)
                cameras.position = cameras.position + (destination - cameras.position).normalized*Mathf.Clamp(threatCamReturnSpeed*Time.deltaTime, 0, distance);
            else
                cameras.position = cameras.position + (destination - cameras.position).normalized*Mathf.Clamp(3*Time.deltaTime, 0, distance);

            if (!ignoreGround) {
				float cameraGroundY = terrainData.GetInterpolatedHeight(cameras.position.x/terrainData.size.x, cameras.position.z/terrainData.size.z);
			
				cameras.position = new Vector3(cameras.position.x, cameraGroundY+1.2f, cameras.position.z);
			}

            if (distance > 0.5f)
                cameras.rotation = Quaternion.Slerp(agg.rotation, cameras.rotation, 1.5f);
            else if (distance <= 0.5f) 
                cameras.rotation = Quaternion.Slerp(cameras.rotation, cameraTarget.rotation, 0.5f);

            yield return null;

            distance = (cameras.position - destination).magnitude;

            if (!ignoreGround && distance > threatCamTravelFastDistance)
                speed = threatCamTravelFastSpeed;
            else if (!ignoreGround)
                speed = threatCamReturnSpeed;

            timer -= Time.deltaTime;
        }

        ReleaseCamera(aggBoid);
	}

    /// <summary>
    /// Unity's overloaded == reports a destroyed component as null. This guards the static
    /// aggressor callback, which can fire after the camera is gone.
    /// </summary>
    public virtual void PupEndangered (Transform agg, Transform vic)
    {
        if (this == null || spiralTriggered) return;

		if (!PlayerRest.finished) {
            print("Immediate rest cancel");
            PlayerRest.ImmediateCancel();
        }
    
        
		if (Application.isEditor)
			Debug.Log("Puppy endangered!", agg);
        
        // Music reacts to every attack, but a new cut starts only after predatorCamTimeout seconds
        // since the last one.
        MusicFSM.main.BlipTrack("Major Danger");


        if (Time.time-lastPredatorCamTime > predatorCamTimeout)
        {
            lastPredatorCamTime = Time.time;                                                    
            StartCoroutine(PredatorThreatCam(agg, vic));
        }
    }


    public virtual void AlertDone (int dialogNum)
    {
        Debug.LogWarning("dialogNum is " + dialogNum);
        // Only these dialog numbers move the camera. A forced flight makes each stage of
        // FlyCameraToPlayer take one step and stop.
        if (dialogNum == 14 || dialogNum == 0)
        {
            GameObject startPos = GameObject.Find("Cam Start Pos");

            if (startPos)
                StartCoroutine(FlyCameraToPlayer(startPos.transform, false));
        }
        else if (dialogNum == 19)
        {
            GameObject startPos = GameObject.Find("Cam Start Pos");
            
            if (startPos)
                StartCoroutine(FlyCameraToPlayer(startPos.transform, true));
        }
    }

    public virtual bool CameraAtStart(){
        GameObject startPos = GameObject.Find("Cam Start Pos");

        // True within 1 unit of the start position. It expects "Cam Start Pos" to exist.
        if ((startPos.transform.position - cameras.position).magnitude < 1)
            return true;

        return false;
    }

    private bool orbitOn = false;

    public virtual bool CameraOrbiting(){
        return orbitOn;
    }


    PlayerControlState pc;

    public virtual void Update()
    {
        // Runs before the early returns so PlayerRest sees the camera's state even on frames that
        // skip the rest.
        UpdateCameraStatusForRest();

        if (spiralTriggered) return;

        if (wolfWalker.GetIsDead() || !cameraTargetIsOn || !PlayerRest.finished)
            return;

        if (!flyingCamera && !ChatWindow.chatActive && !WindowManager.isLocked && !scentToggle && Input.GetButtonDown("Head Cam"))
        {
            headView = !headView;

            // The head bone is looked up once, on the first switch into head view.
            if (headView && !headViewLocation)
                headViewLocation = transform.Find("Wolf_lobone/root/spine1/spine3/chest/neck1/neck2/head");
        }

        if (!pc && WolfWalker.singleton)
            pc = (PlayerControlState)WolfWalker.singleton.GetComponent(typeof(PlayerControlState));
        
        // controlls camera target
        Vector3 cameraRelativePosition = cameraTarget.position - transform.position;
        // The old offset is read before the pivot snaps to the wolf. The Lerp then keeps only t of
        // it: with dt 0.016, t is 0.0128, so an old offset (0,2,0) with target (0,1,0) gives
        // (0,1.0128,0).
        cameraTarget.position = transform.position;
        cameraTarget.position = cameraTarget.position + Vector3.Lerp(cameraTargetSpaceOffset, cameraRelativePosition, cameraTargetJitterReduction*Time.deltaTime);

        // zoom
        cameraDistance = Mathf.Clamp(cameraDistance - zoomSpeed * Input.GetAxis("CameraZoom") * Time.deltaTime, minCameraDistance, maxCameraDistance);           
        // The keyboard axis is scaled by frame time; the scroll wheel moves a fixed step per notch
        // of input.
        cameraDistance = Mathf.Clamp(cameraDistance - zoomSpeed * Input.GetAxis("Mouse ScrollWheel"), minCameraDistance, maxCameraDistance);           

        mouseRotate = false;

        // tilts camera based on zoom
        normalizedCameraHeight = cameraDistance/maxCameraDistance;
        cameraHeight = Mathf.Lerp (minCameraHeight, maxCameraHeight, normalizedCameraHeight) * normalizedCameraHeight;

        // Reset
        if (!ChatWindow.chatActive && !MissionFSM.main.GetSocialActive() && Input.GetKeyDown("f")) ResetCamera();

                        
        // Do cam rotation from key input
        float targetAngle = Input.GetAxis ("Camera Orbit");
        
        float speed;         

        // Orbit keys turn the pivot only while orbit mode is on. Lerp(1, 2, 0.016) turns about
        // 1.016° per frame, and pitch and roll are then zeroed.
        if (targetAngle != 0 && orbitOn)
        {
            speed = targetAngle * cameraRotateSpeed;
            speed = Mathf.Lerp(targetAngle, speed, Time.deltaTime);
            cameraTarget.Rotate(Vector3.up * speed);

            cameraTarget.eulerAngles = new Vector3(0, cameraTarget.eulerAngles.y, 0);
        }

        bool autoRotation = false;

        // Fast catch-up while galloping or trotting outside an action zone, or while a tracked
        // creature under the cursor is within edgeBorderPixels of either screen side.
        if (wolfWalker &&((wolfWalker.currentAction == WolfAction.Gallop || wolfWalker.currentAction == WolfAction.Trot) && !Cursor3D.singleton.activeActionZone)
            || (Cursor3D.singleton.IsTrackingCreature() &&
                (Camera.main.WorldToScreenPoint(Cursor3D.singleton.transform.position).x < edgeBorderPixels 
                    || Camera.main.WorldToScreenPoint(Cursor3D.singleton.transform.position).x > Camera.main.pixelWidth-edgeBorderPixels)))
        {
            autoRotation = true;
            catchupModifier = 1.0f;
        }
        else if (wolfWalker.GetIdleTime() > 0.5f && lastCamMotion < Time.time-0.5f && Vector3.Angle(Camera.main.transform.TransformDirection (Vector3.forward), transform.TransformDirection(Vector3.forward)) > 5)
        {
            autoRotation = true;
            catchupModifier = 0.3f;
        }

        if (Input.GetButtonDown ("Orbit Toggle") && !ChatWindow.chatActive &&
            !WindowManager.isLocked && ((WolfWalker)FindObjectOfType(typeof(WolfWalker))).enabled && !StatsWindow.main.enabled) {
            orbitOn = !orbitOn;

            Cursor2D.singleton.SetCameraOrbiting(orbitOn);
        }

        // The pivot closes 20% of the gap toward the rig's current rotation each frame.
        if (autoRotation && !orbitOn)
            cameraTarget.rotation = Quaternion.Slerp(cameraTarget.rotation, cameras.rotation, 0.2f);

        
        // Once DisableScentView has run, no member of this class lets the scent view back on.
        if (Input.GetButtonDown("Scent Toggle") && !ChatWindow.chatActive && !isScentDisabled){
            scentToggle = !scentToggle;
            ToggleScentView(scentToggle);
        }
    }

    public virtual void UpdateCameraStatusForRest()
    {
        // The camera counts as free only when no spiral, flight or scent view holds it and the
        // pivot drives it.
        PlayerRest.IsCameraFree = !spiralTriggered && !flyingCamera && cameraTargetIsOn && !scentToggle;
    }
    

    private float lastCamMotion;

    private float catchupModifier;

    public bool isScentDisabled = false;

    public virtual void DisableScentView()
    {
        // Nothing in this class clears it again.
        isScentDisabled = true;
        // Stops any flyby or threat cut that is running before the scent view is forced off, and
        // hands the camera and any frozen aggressor back as their ends do.
        StopAllCoroutines();
        // StopAllCoroutines skips the flag reset at the end of FlyCameraToPlayer, so it is cleared
        // here.
        flyingCamera = false;
        ReleaseCamera(frozenAggressor);
        ToggleScentView(false);
        
        // Repeats Start's detachment of the pivot.
        if (cameraTarget)
        {
            defaultCamera = cameraTarget.localRotation;
            cameraTarget.parent = null;
        }        
    }

    private Boid playerBoid;

    private TerrainData terrainData;

    /// <summary>
    /// Runs after every Update, so the rig is placed from this frame's pivot and wolf pose. Nothing
    /// moves while a flight runs or a dialog GUI is up, but the terrain floor below still applies.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (wolfWalker.GetIsDead() || !cameraTargetIsOn)
            return;

        if (!playerBoid)
            playerBoid = (Boid)wolfWalker.GetComponent(typeof(Boid));

        if (!flyingCamera)
        {
            if ((dialogs && !dialogs.doGUIStuff) || !dialogs)
            {
                // In scent view, the rig sits at POV and only the pivot's yaw follows the wolf.
                if (scentToggle) {
                    cameras.position = POV.position;

                    Vector3 targetRotation = cameraTarget.eulerAngles;
                    targetRotation.y = this.transform.eulerAngles.y;
                    cameraTarget.eulerAngles = targetRotation;
                }
                else if (headView)
                {
                    cameras.position = headViewLocation.position;
                    cameras.rotation = headViewLocation.rotation;
                    // Head view takes the head bone's pose and pitches it down by headViewAngle
                    // (15° by default).
                    cameras.eulerAngles = new Vector3(cameras.eulerAngles.x + headViewAngle, cameras.eulerAngles.y, cameras.eulerAngles.z);
                }
                else 
                {
                    SmoothCamera();
                }
            }
        }

        if (!terrainData)
            terrainData = TerrainUtility.ActiveTerrain.terrainData;

        // On land the rig never sits lower than 0.4 above the terrain. When swimming in head view,
        // it is lifted 0.2 above the pose set above.
        if (!playerBoid.Swimming){
            float ground = terrainData.GetInterpolatedHeight(cameras.position.x/terrainData.size.x, cameras.position.z/terrainData.size.z);

            if (cameras.position.y < ground + 0.4f){
                cameras.position = new Vector3(cameras.position.x, ground + 0.4f, cameras.position.z);
            }
        }
        else if (headView) {
            cameras.position = new Vector3(cameras.position.x, cameras.position.y + 0.2f, cameras.position.z);
        }
    }

    public float cameraJitterReduction = 0.7f;
	public float cameraTargetJitterReduction = 0.8f;

    private float trackingRigidity = 5;

	/// <summary>
	/// Places the rig behind the pivot at cameraDistance along the pivot's yaw. It then blends the
	/// rig's rotation toward the pivot and sets the final height from the terrain and the zoom.
	/// </summary>
	public virtual void SmoothCamera()
	{
        if (!cameraTarget) return;

        // Outside orbit mode, the pivot turns toward the wolf at 5 × frame time per frame while it
        // moves, and matches it at once when it stands.
        if (!orbitOn) {
            
            if (wolfWalker.isMoving())
                cameraTarget.rotation = Quaternion.Slerp(cameraTarget.rotation, transform.rotation, Time.deltaTime*trackingRigidity);
            else
                cameraTarget.rotation = transform.rotation;
        }
		
		if (!terrainData)
		    terrainData = TerrainUtility.ActiveTerrain.terrainData;
	    
		

		float wantedRotationAngle = cameraTarget.eulerAngles.y;
		
		float wantedHeight = cameraTarget.position.y + cameraHeight;
		
		float currentRotationAngle = cameras.eulerAngles.y;
		
		float currentHeight = cameras.position.y;
	
		if (wolfWalker.isMoving()) {
			
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping);
			
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping);
		}else {
			currentRotationAngle = wantedRotationAngle;
			currentHeight = wantedHeight;
		}

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		cameras.position = cameraTarget.position;
		
		cameras.position -= currentRotation*Vector3.forward * cameraDistance;
        
		Vector3 tempPos = cameras.position; tempPos.y = currentHeight; cameras.position = tempPos;
     
        
		float cameraGroundY = terrainData.GetInterpolatedHeight(cameras.transform.position.x/terrainData.size.x, cameras.transform.position.z/terrainData.size.z);
        
		// While swimming, the wolf's height replaces the terrain as ground.
		if (playerBoid.Swimming)
			cameraGroundY = playerBoid.transform.position.y;
		
        if (orbitOn)
        {
            Vector3 distanceFromPlayerToTarget = cameraTarget.position - cameras.position;
            // In orbit mode, the rig rises 0.8 × its distance from the pivot above ground and
            // looks at the wolf.
            cameras.transform.position = new Vector3(cameras.transform.position.x, cameraGroundY+(distanceFromPlayerToTarget.magnitude)*0.8f, cameras.transform.position.z);
            cameras.transform.LookAt(transform.position);
        }

        // Closes 80% of the rotation gap to the pivot on each call.
        cameras.rotation = Quaternion.Slerp(cameras.rotation, cameraTarget.rotation, 0.8f);
        

        float distancePercentage = (cameraDistance - minCameraDistance)/(maxCameraDistance - minCameraDistance);
        
		// The final height is ground + 1 + 2 × zoom fraction. Zoom 3 in 1..30 gives (3-1)/29 ≈
		// 0.069, so ground + 1.14.
		cameras.transform.position = new Vector3(cameras.transform.position.x, cameraGroundY+1+(2*distancePercentage), cameras.transform.position.z);

        float terrainBoundedCameraHeight = Mathf.Clamp(cameras.transform.position.y, cameraGroundY+0.2f, cameras.transform.position.y);
        
        cameras.transform.position = new Vector3(cameras.transform.position.x, terrainBoundedCameraHeight, cameras.transform.position.z);
	}

    public float headViewAngle = 15;
    private bool headView;
    
    private Transform headViewLocation;

    public Transform customCameraDestination;
    public float flyingSpeed = 0.8f;
    public float flyingHeight = 10;

	// Camera AlertListener Functions
	public virtual IEnumerator FlyCameraToPlayer (Transform start, bool force)
	{
        bool tutorialsWereOn = dialogs.TutorialsOn();

        dialogs.ShowTutorials(false);

        KeyboardLegendWindow hint = (KeyboardLegendWindow)FindObjectOfType(typeof(KeyboardLegendWindow));
        hint.ShowHint(false);

        TerritoryQuality minimap = (TerritoryQuality)FindObjectOfType(typeof(TerritoryQuality));

        if (minimap)
            minimap.ShowHideMap(false);

		cameraTargetIsOn = false;
		flyingCamera = true;

		// Waits for the player wolf to exist before aiming at it.
		while (!WolfWalker.singleton)
			yield return null;

		WindowManager.isLocked = false;

		// A flight that is not the opening one hides the compass and UI cameras, and shows them
		// again at the end.
		if (!openingFlyby){
            ((CompassController)FindObjectOfType(typeof(CompassController))).ShowHideCompassCams(false);

			uiCam.active = false;
		}
		
		cameras.position = start.position;
		cameras.rotation = start.rotation;

        if (!terrainData)
		    terrainData = TerrainUtility.ActiveTerrain.terrainData;

		float ty = terrainData.GetInterpolatedHeight(cameras.position.x/terrainData.size.x, cameras.position.z/terrainData.size.z);

		Vector3 destination = cameraTarget.position + Vector3.up;

		float distance = (cameras.position - destination).magnitude;
		
		// The long approach runs until 40 units out, holding flyingHeight over the terrain sampled
		// before each step.
		while (distance > 40)
		{
			ty = terrainData.GetInterpolatedHeight(cameras.position.x/terrainData.size.x, cameras.position.z/terrainData.size.z);

			// The fraction shrinks with distance: 0.8 / 100 × 0.02 s = 0.00016 of the way per
			// frame at 100 units.
			cameras.position = Vector3.Slerp(cameras.position, destination , flyingSpeed/distance*Time.deltaTime);
			
			cameras.rotation = Quaternion.Slerp(cameras.rotation, Quaternion.LookRotation(destination-cameras.position), flyingSpeed*Time.deltaTime);

			distance = (cameras.position - destination).magnitude;

			cameras.position = new Vector3(cameras.position.x, ty+flyingHeight, cameras.position.z);

			// With force set, the loop ends after its first step.
			if (Input.GetKeyDown("space") || force)
			{
				break;
			}
			
			yield return null;
		}

		// Aims 3 units to the wolf's right, 3 ahead and 0.5 up from the pivot, and stops within
		// 0.2 of that point.
		destination = cameraTarget.position + WolfWalker.singleton.transform.TransformDirection(Vector3.right) * 3 + Vector3.up*0.5f +
					  WolfWalker.singleton.transform.TransformDirection(Vector3.forward)*3;

		while ((cameras.position - destination).magnitude > 0.2f)
		{
			cameras.position = Vector3.Slerp(cameras.position, destination, 2*Time.deltaTime);
			
			cameras.rotation = Quaternion.Slerp(cameras.rotation, Quaternion.LookRotation(WolfWalker.singleton.transform.position-cameras.position), 0.8f*Time.deltaTime);
			
			if (Input.GetKeyDown("space") || force)
			{
				break;
			}
			
			yield return null;
		}
        
		// The last stage settles 3 units in front of the pivot, within 0.1.
		destination = cameraTarget.position + Vector3.up*0.5f + WolfWalker.singleton.transform.TransformDirection(Vector3.forward)*3;
		
		while ((cameras.position - destination).magnitude > 0.1f)
		{
			cameras.position = Vector3.Slerp(cameras.position, destination, 1.4f*Time.deltaTime);
			
			cameras.rotation = Quaternion.Slerp(cameras.rotation, Quaternion.LookRotation(WolfWalker.singleton.transform.position-cameras.position), 0.8f*Time.deltaTime);
			
			if (Input.GetKeyDown("space") || force)
			{
				break;
			}
			
			yield return null;
		}

		cameraTarget.rotation = Quaternion.LookRotation(WolfWalker.singleton.transform.position-cameras.position);

		cameraTargetIsOn = true;

		flyingCamera = false;

		// An offline opening flyby does the camera-ready setup that a networked owner does in
		// Start, tells the mission dialog the flyby ended, and clears openingFlyby.
		if (!openingFlyby){
            ((CompassController)FindObjectOfType(typeof(CompassController))).ShowHideCompassCams(true);
		    uiCam.active = true;
		}
		else if (!GlobalState.DoNetworking){

            ((CompassController)FindObjectOfType(typeof(CompassController))).BringCompassCamsForward();
            ((Camera)uiCam.GetComponent(typeof(Camera))).depth = 50;
			
			((MissionFSM)FindObjectOfType(typeof(MissionFSM))).RegisterEvent(MissionEvent.NetworkWolfCamInitComplete);

			((Ep2MissionDialog)FindObjectOfType(typeof(Ep2MissionDialog))).FlyByFinished(true);

			openingFlyby = false;
		}

        // The minimap returns only while the territory-marking mission is active.
        if (minimap && ((Ep2Mission)MarkTerritoryMission.Main).MissionIsActive)
            minimap.ShowHideMap(true);

        // Tutorials and the hint are restored to the tutorial state seen at the start.
        dialogs.ShowTutorials(tutorialsWereOn);

        hint.ShowHint(tutorialsWereOn);
	}

	/// <summary>
	/// Moves the main camera itself, not the rig, onto obs: coarsely at 0.5 × frame time until 0.1
	/// away, then finely until 0.01, then it snaps. It leaves cameraTargetIsOn false.
	/// </summary>
	public virtual IEnumerator MoveCameraToObserver (Transform obs)
	{
		cameraTargetIsOn = false;
		
		Transform campos = Camera.main.transform;

		while ((campos.position - obs.position).magnitude > 0.1f)
		{
			campos.position = Vector3.Slerp(campos.position, obs.position, 0.5f*Time.deltaTime);
			
			campos.rotation = Quaternion.Slerp(campos.rotation, obs.rotation, 0.5f*Time.deltaTime);

			yield return null;
		}

		while ((campos.position - obs.position).magnitude > 0.01f)
		{
			campos.position = Vector3.Slerp(campos.position, obs.position, Time.deltaTime);
			
			campos.rotation = Quaternion.Slerp(campos.rotation, obs.rotation, Time.deltaTime);

			yield return null;
		}

		campos.position = obs.position;

		campos.rotation = obs.rotation;
	}

	public virtual void ToggleCameraParent(bool parentToWolf)
	{
		// Parenting to the wolf makes the rig inherit its movement; detaching leaves the rig to
		// LateUpdate.
		if (parentToWolf)
			cameras.parent = transform;
		else
			cameras.parent = null;
	}

	public virtual void OnLevelWasLoaded (int lvl)
	{
		// Unity calls this after each scene load.
		ResetCamera();
	}

    public virtual void ResetCamera ()
    {
        // Zeroes the main camera's pose relative to its parent, aligns the pivot with the wolf and
        // hands control back.
        Camera.main.transform.localPosition = Vector3.zero;
		Camera.main.transform.localEulerAngles = Vector3.zero;

		cameraTarget.rotation = transform.rotation;
		
		cameraHeight = 0;

		cameraTargetIsOn = true;
    }

    public virtual void TiltTarget (float speed)
    {
        // The added height lasts only until the next Update recomputes cameraHeight.
        cameraHeight = cameraHeight + speed;
    }
}
