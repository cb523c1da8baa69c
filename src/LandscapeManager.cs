using UnityEngine;
using System.Collections;

[System.Serializable]
public class LandscapeManager : MonoBehaviour {
	//terrain hiding stuff
	//render settings and fog
	private WaterManager waterMgr;
	
	//public variables for terrain hiding mechanisms
	public Terrain theTerrain; //set to one of the below, so other classes can grab it cleanly
	public GameObject sunLight;
	
	//private variables for terrain hiding mechanism
	private bool flyingCamera = false;

	public Terrain fullTerrain;
	public Terrain reducedTerrain;
	public bool useReducedTerrain = false;

	public virtual void Awake() {
		// Registers SetFastWater as a callback on FinalJourneyMission.
		FinalJourneyMission.SetFastWater = SetFastWater;
		waterMgr = (WaterManager) FindObjectOfType(typeof(WaterManager));
		// This must run before any use of theTerrain, because it sets which terrain theTerrain
		// points to.
		if (useReducedTerrain)
			UseLowQualityTerrain(true);
		else
			UseLowQualityTerrain (DetermineSlowGraphicsCards.isSlow());
		// Starts in flyby mode, so the coroutines below wait until SetFlybyStatus(false) is
		// called.
		flyingCamera = true;
	}
	
	public virtual void Start(){
		//the main camera
		Camera.main.farClipPlane = 1000;
		
		//the terrain
		theTerrain.treeDistance = 1200;
		theTerrain.treeBillboardDistance = 0;
		theTerrain.detailObjectDistance = 0;
		theTerrain.basemapDistance = 200; 
		theTerrain.heightmapPixelError = 30;
		theTerrain.treeMaximumFullLODCount = 0;
	}
	
	public virtual IEnumerator SetTerrainQuality(float drawDistance, float fogLevel, float treeDrawDistance, float treeBillboardDistance, float treeFadeLength,float detailDrawDistance, float splatDrawDistance, int pixelError, int maxTreeCount) {
		// Quality settings are held back while the flyby camera runs.
		while (flyingCamera)
			yield return null;
		//the main camera and render settings
		Camera.main.farClipPlane = drawDistance;
		RenderSettings.fogDensity = fogLevel;
		
		//the terrain
		theTerrain.treeDistance = treeDrawDistance;
		theTerrain.treeBillboardDistance = treeBillboardDistance;
		theTerrain.treeCrossFadeLength = treeFadeLength;
		theTerrain.detailObjectDistance = detailDrawDistance;
		theTerrain.basemapDistance = splatDrawDistance; 
		theTerrain.heightmapPixelError = pixelError;
		theTerrain.treeMaximumFullLODCount = maxTreeCount;
	}
	
	public virtual void UseLowQualityTerrain(bool flag) {
		if (flag) {
			fullTerrain.gameObject.active = false; //for illustration
			reducedTerrain.gameObject.active = true;
		   //for anything else that needs to use the terrain in this low quality mode--waterManager is setup this way
			theTerrain = reducedTerrain;
		}
		else {
			fullTerrain.gameObject.active = true; //for illustration
			reducedTerrain.gameObject.active = false;
		   //for anything else that needs to use the terrain in this low quality mode--waterManager is setup this way
			theTerrain = fullTerrain;		
		}
	}
	
	public virtual IEnumerator SetWaterMode(int mode, bool moving, bool render, bool isFancy) //params for waterManager and modes, etc.
	{
		// During the flyby, water is forced to mode 0, not moving but rendered, until the
		// requested mode can be applied.
		if (flyingCamera)
			waterMgr.SetWaterMode (0, false, true, !isFancy);
		while (flyingCamera)
			yield return null;
		// The isFancy flag is inverted when passed to the water manager.
		waterMgr.SetWaterMode(mode, moving, render, !isFancy);
	}

	
	public virtual void SetWater(bool isFancy) {
	}
	
	public virtual void SetFastWater(bool isFast) {
		if (!waterMgr)
			return;
		waterMgr.SetSpeed (isFast);
	}
	
	public virtual void SetFlybyStatus(bool flag) {
		flyingCamera = flag;
		if (!flag) {
			// Start straight out.  The waterMgr will decide about quality
			waterMgr.Activate();
		}
	}
	
	public virtual void SetShadows(bool flag) {
		Light sunLightObj = (Light)sunLight.GetComponent(typeof(Light));
		// Slow graphics cards never get shadows, whatever the flag says.
		if (flag && ! DetermineSlowGraphicsCards.isSlow()) {
			theTerrain.castShadows = true;
			sunLightObj.shadows = LightShadows.Soft; //for the sun
			sunLightObj.renderMode = LightRenderMode.ForcePixel;
		}
		else {
			theTerrain.castShadows = false;
			sunLightObj.shadows = LightShadows.None; //for the sun
			sunLightObj.renderMode = LightRenderMode.ForceVertex;
		}
			
	}
	
}
