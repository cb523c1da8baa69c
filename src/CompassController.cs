/*
 * Drives a compass HUD drawn by two cameras, one for mission landmarks and one for locating a
 * mate. Start sizes both cameras from the overlay texture and creates one landmark object per
 * entry in Missions.fixedMissions under CompassRotate.main. It textures each landmark by mission
 * type and publishes its landmark methods as delegates on FinalJourneyMission. landmarks,
 * landmarkRenderers and fixedMissions share indices, which GetMissionNum relies on. Once
 * SetTrackByObject supplies a transform, LateUpdate turns the landmarks and the mate icon toward
 * their targets and fades landmarks with distance.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;

[System.Serializable]
public class CompassController : MonoBehaviour {
	
	public Texture2D[] iconTextures;
	public GameObject landmarkPrefab; //shown on the compass
	
	public GUITexture activeMissionIcon; //active mission icon in the middle of the compass
	public GUITexture iconBG;
	
	public GUITexture compassOverlay; //fullscreen gui texture that overlays graphics with alpha where we want to render our compass cam
	public int compassTopPaddingPixels = 20; //top padding for compass cam. should avoid hud stuff, or whatever.
	public Camera compassCam;
	public Camera mateLocatorCam;
	public GameObject mateIconPrefab;
	private GameObject mateIcon;
	private Transform mateTransform;
	
	/// <summary>
	/// Added to the pointer lights' yaw in Start and to every landmark and mate rotation in
	/// LateUpdate.
	/// </summary>
	public int rotationOffset = -45; //offset for map from world axes. don't ask why....
	
	public GameObject compassLight; //pointer light thing
	public GameObject mateLocLight;
	
	public static CompassController main;
	
	private Transform trackByObject;
	private Missions missions;
	/// <summary>
	/// landmarks holds the created GameObjects and landmarkRenderers their first child Renderer,
	/// both in fixedMissions order.
	/// </summary>
	private ArrayList landmarks;
	private ArrayList landmarkRenderers;
	
	public void	 Start ()
	{
		if(!main) main = this;
		
		//setup compass
		Rect csRect = compassOverlay.GetScreenRect();
		// The compass camera covers the overlay minus the top padding, in Unity's bottom-up pixel
		// coordinates.
		csRect.yMax -= compassTopPaddingPixels;
		compassCam.pixelRect = csRect;
		
		//setup mateCam
		csRect = compassOverlay.GetScreenRect();
		// The mate camera sits directly below the compass camera area, 16 pixels taller than it.
		csRect.yMax -= compassTopPaddingPixels + compassCam.pixelRect.height;
		// For an overlay spanning y 500 to 700 with 20 padding, the compass camera spans 500 to
		// 680 (height 180). The mate camera gets yMax 700 - 200 = 500 and yMin 500 - 196 = 304.
		csRect.yMin -= compassCam.pixelRect.height+16;
		mateLocatorCam.pixelRect = csRect;
		
		//hide current mission icon assets
		iconBG.enabled = false;
		activeMissionIcon.enabled = false;
			
		//get missions
		missions = (Missions)FindObjectOfType(typeof(Missions));
		
		//create landmarks
		landmarks = new ArrayList();
		landmarkRenderers = new ArrayList();
		GameObject go = null;
		Renderer renderer = null;
		// Every fixedMissions entry gets a landmark, even when no icon is found, so the indices
		// stay aligned.
		for(int i = 0; i < missions.fixedMissions.Length; i++)
		{
			//transform
			go = (GameObject)Instantiate(landmarkPrefab);
			go.transform.parent = CompassRotate.main.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			renderer = (Renderer)go.GetComponentInChildren(typeof(Renderer));
			landmarkRenderers.Add(renderer);
			
			//grab mission
			MissionZone mz = (MissionZone)missions.fixedMissions[i].GetComponentInChildren(typeof(MissionZone));
			if(mz) { //if not null
				go.name = mz.myMissionType.ToString ();
				renderer.material.mainTexture =
					getIconTextureFromMissionType(mz.myMissionType);
			} else {
				// A mission without a MissionZone is recognised only by this object name; under
				// networking it gets the None icon.
				if(missions.fixedMissions[i].name == "Cattle Entry Sphere") {
					go.name = "CattleRanch";
					if(!GlobalState.DoNetworking)
						renderer.material.mainTexture =
							getIconTextureFromMissionType(FixedMissionType.CattleRanch);
					else
						renderer.material.mainTexture =
							getIconTextureFromMissionType(FixedMissionType.None);
				}
				else {
					go.name = "Unknown (probably deactivated before Start())";
					if(Application.isEditor) Debug.LogWarning("Possibly unintentionally deactivated GO (can't get landmark from it)",
						missions.fixedMissions[i]);
				}
			}
			landmarks.Add(go);
		}
		
		//mateicon
		mateIcon = (GameObject)Instantiate(mateIconPrefab);
		mateIcon.transform.parent = CompassRotate.main.transform;
		mateIcon.transform.localPosition = Vector3.zero;
		mateIcon.transform.localScale = Vector3.one;
		
		//set pointer
		float angle = compassLight.transform.localEulerAngles.y + rotationOffset;
		compassLight.transform.localEulerAngles = new Vector3(compassLight.transform.localEulerAngles.x,
			angle, compassLight.transform.localEulerAngles.z);
		angle = mateLocLight.transform.localEulerAngles.y + rotationOffset;
		mateLocLight.transform.localEulerAngles = new Vector3(mateLocLight.transform.localEulerAngles.x,
			angle, mateLocLight.transform.localEulerAngles.z);
		
		//assign function pointers
		FinalJourneyMission.HideLandmark = HideLandmark;
		FinalJourneyMission.ShowLandmark = ShowLandmark;
		FinalJourneyMission.HideActiveMissionIcon = HideActiveMissionIcon;
		FinalJourneyMission.LandmarkForMission = LandmarkForMission;
		FinalJourneyMission.DestroyLandmark = DestroyLandmark;
	}
	
	public void  ShowHideCompassCams (bool show)
	{
		if(show)
		{
			//show the cams
		compassCam.enabled = true;
		// The mate camera is toggled only after RegisterMate has supplied a transform.
		if(mateTransform) mateLocatorCam.enabled = true;
		} else {
			//hide em
			compassCam.enabled = false;
			if(mateTransform) mateLocatorCam.enabled = false;
		}
	}
	
	public void LateUpdate ()
	{
		// Nothing turns until SetTrackByObject has been called.
		if(!trackByObject) return;
		Vector3 relativeToTrackBy = Vector3.zero;
		// Once a mission is gone its landmark is destroyed. Unity then compares the destroyed
		// renderer equal to null, so the destroy happens once per landmark.
		for(int i = 0; i < missions.fixedMissions.Length; i++)
		{
			if(missions.fixedMissions[i] != null && i < landmarkRenderers.Count && (Renderer)landmarkRenderers[i] != null)
			{
				//don't look!!!! T^T
				relativeToTrackBy = missions.fixedMissions[i].transform.position - trackByObject.position;
				// Alpha falls linearly with distance and bottoms out at 1000 units: 0 gives 1, 500
				// gives 0.7, and 1000 or more gives 0.4.
				Color col = new Color(1,1,1,
					1-Mathf.Clamp(relativeToTrackBy.magnitude, 0, 1000)*.0006f); //makes closer top be more visible. sweeet.
				Renderer rend = (Renderer)landmarkRenderers[i];
				rend.material.color = col;
				
				relativeToTrackBy.y = 0; //2D
				relativeToTrackBy.x = -relativeToTrackBy.x; //inverts direction for locator
				// A zero offset is skipped because LookRotation has no direction to face.
				if(relativeToTrackBy != Vector3.zero)
				{
					Quaternion rotation = Quaternion.LookRotation(relativeToTrackBy)*
						Quaternion.Euler(0, rotationOffset, 0); 
					GameObject landmark = (GameObject)landmarks[i];
					landmark.transform.localRotation = rotation;
				}
			}
			else if(i < landmarkRenderers.Count && (Renderer)landmarkRenderers[i] != null)
				DestroyLandmark(landmarkRenderers[i]);
		}
		if(mateTransform)
		{
			relativeToTrackBy = mateTransform.position - trackByObject.position;
			relativeToTrackBy.y = 0; //2D
			relativeToTrackBy.x = -relativeToTrackBy.x; //inverts direction for locator
			if(relativeToTrackBy != Vector3.zero)
			{
				Quaternion rotation = Quaternion.LookRotation(relativeToTrackBy)*
					Quaternion.Euler(0, rotationOffset, 0); 
				mateIcon.transform.localRotation = rotation;
			}
		}
	}
	
	public void  RegisterMate (Transform theTransform)
	{
		mateTransform = theTransform;
		mateLocatorCam.enabled = true;
	}
	
	public bool  HasMate ()
	{
		// Relies on Unity's object-to-bool conversion, so a destroyed mate transform counts as no
		// mate.
		return mateTransform? true : false;
	}
	
	public void  BringCompassCamsForward ()
	{
		// Needs a GameObject named "Main Camera". The compass renders 10 depth above it and the
		// mate camera one below the compass.
		float depth = ((Camera)GameObject.Find("Main Camera").GetComponent(typeof(Camera))).depth + 10;
		compassCam.depth = depth;
		mateLocatorCam.depth = depth-1;
		if(mateTransform)
			mateLocatorCam.enabled = true;
		else
			mateLocatorCam.enabled = false;
	}
	
	public void  SendCompassCamsBack ()
	{
		compassCam.depth = 0;
		mateLocatorCam.depth = 0;
	}
	
	public Texture2D getIconTextureFromMissionType (FixedMissionType missionType)
	{
		// iconTextures needs at least six entries. Index 0 serves unlisted types and None, and
		// indices 1 to 5 cover the listed mission types.
		Texture2D iconTexture = iconTextures[0];
		switch(missionType)
		{
		case FixedMissionType.CattleRanch:
			iconTexture = iconTextures[5];
		break;

		case FixedMissionType.ElkHunt:
			iconTexture = iconTextures[1];
		break;
		
		case FixedMissionType.TerritoryChallenge:
			iconTexture = iconTextures[2];
		break;
		
		case FixedMissionType.DenDefense:
			iconTexture = iconTextures[3];
		break;
		
		case FixedMissionType.Rendezvous:
			iconTexture = iconTextures[4];
		break;
		
		default:
			iconTexture = iconTextures[0];
		break;
		}
		return iconTexture;
	}
	
	public void  SetActiveMissionIcon (GameObject mission)
	{
		FixedMissionType missionType = FixedMissionType.None;
		
		// A mission is typed by its MissionZone, or treated as a cattle ranch when it has a
		// TriggerCattleRanch; otherwise nothing is shown.
		MissionZone zone = (MissionZone)mission.GetComponentInChildren(typeof(MissionZone));
		TriggerCattleRanch tcr = null;
		if(zone)
			missionType = zone.myMissionType;
		else {
			tcr = (TriggerCattleRanch)mission.GetComponent(typeof(TriggerCattleRanch));
			if(tcr) missionType = FixedMissionType.CattleRanch;
		}
			
		
		if(missionType != FixedMissionType.None)
		{
			iconBG.enabled = true;
			activeMissionIcon.enabled = true;
			activeMissionIcon.texture = getIconTextureFromMissionType(missionType);
			
			// The active mission's landmark is hidden while its icon sits in the centre, and
			// HideActiveMissionIcon shows it again.
			HideLandmark(landmarks[GetMissionNum(mission)]);
		}
	}
	
	public GameObject  LandmarkForMission (GameObject mission)
	{
		return (GameObject)landmarks[GetMissionNum(mission)];
	}
	
	public void  HideActiveMissionIcon (GameObject mission)
	{
		if(activeMissionIcon.enabled)
		{
			activeMissionIcon.enabled = false;
			iconBG.enabled = false;
			
			ShowLandmark(landmarks[GetMissionNum(mission)]);
		}
	}
	
	/// <summary>
	/// Matches by object name against fixedMissions and falls back to 0, so an unmatched mission
	/// maps onto the first landmark.
	/// </summary>
	public int  GetMissionNum (GameObject mission)
	{
		//find index for landmarks arraylist
		for(int i = 0; i < missions.fixedMissions.Length; i++)
		{
			if(missions.fixedMissions[i] != null && mission.name == missions.fixedMissions[i].name)
				return i;
		}
		return 0;
	}
	
	//watch and rotate mission landmarks to point in the right direction
	public void  SetTrackByObject (GameObject go) {
		trackByObject = go.transform;
	}
	
	/// <summary>
	/// The marker may be a landmark GameObject or its Renderer; RuntimeServices reads its
	/// gameObject property by name, so either works.
	/// </summary>
	public void  DestroyLandmark (object marker)
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.GetProperty(marker, "gameObject"));
	}
	
	/// <summary>
	/// The Renderer is found through a late-bound GetComponentInChildren call and only disabled,
	/// leaving the object in place for ShowLandmark.
	/// </summary>
	public void  HideLandmark (object marker)
	{
		Renderer rend = (Renderer) RuntimeServices.Invoke(marker, "GetComponentInChildren", new object[] {typeof(Renderer)});
		RuntimeServices.SetProperty(rend, "enabled", false);
	}
	
	public void  ShowLandmark (object marker)
	{
		Renderer rend = (Renderer) RuntimeServices.Invoke(marker, "GetComponentInChildren", new object[] {typeof(Renderer)});
		RuntimeServices.SetProperty(rend, "enabled", true);
	}
}
