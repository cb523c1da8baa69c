/*
 * Keeps a rain effect centred on the main camera and turns its particle emitters, renderers and
 * audio on or off together. Start applies the inspector's isWeather and intensity. After that,
 * SetWeather either schedules StartPrecip three seconds later or shuts precipitation off at once.
 * Because SetPrecip also sets enabled, Update moves the effect only while it is on.
 */
using UnityEngine;

[System.Serializable]
public class WeatherHelper : MonoBehaviour {
	Transform camPos;
	Transform rainPos;
	Transform splashPos;
	public ParticleEmitter[] emitters;
	public ParticleRenderer[] renderers;
	public bool isWeather=false;
	public bool weatherEnabled = true;
	public float intensity = 1;
	public int baseMaxParticles = 1000;
	
	// Use this for initialization
	public void Awake() {
		 camPos = Camera.main.transform;
		 rainPos = gameObject.transform;
		// find actual spots
		if(GameObject.Find("FX_Rain")) {
			splashPos = GameObject.Find("FX_Spit").transform;
			WeatherManager.Splash=splashPos;  // HACK
		}
		GameObject.Find("NetworkController").AddComponent(typeof(WeatherManager));
	}
	public void Start() {
		SetPrecip(isWeather, intensity);
		
	}
	
	
	// Update is called once per frame
	public void Update () {
		// follow wolf
			Vector3 pos = rainPos.position;
			pos.x = camPos.position.x;
			pos.y = camPos.position.y;
			pos.z = camPos.position.z;
			rainPos.position = pos;
			if(splashPos) {
				Vector3 splash = splashPos.position;
				// The splash object keeps its own x and z and follows only the camera's height,
				// one unit below it.
				splash.y = camPos.position.y - 1;
				splashPos.position = splash;
			}
		}

	public void SetIntensity(float theIntensity) {
		// Out-of-range values are clamped, so 0 becomes 0.25 and 2 becomes 1.
		theIntensity = Mathf.Clamp(theIntensity, 0.25f, 1f);
		intensity=theIntensity;
		
	}
	public void SetWeather(bool flag) {
		if(flag) {
			if(!this.enabled) Invoke("StartPrecip",3);
			
		} else {
			SetPrecip(false, intensity);
		}
	}
	
	public void SetPrecip(bool flag, float theIntensity) {
		if(!weatherEnabled && flag) return; // never set this on.  Must have been an error
		isWeather=flag;
		SetIntensity(theIntensity);
		enabled=flag;
		
		foreach(ParticleRenderer pr in renderers) pr.enabled=flag;
		foreach(ParticleEmitter emitter in emitters) {
			// Min and max emission are set equal, so intensity 0.5 with 1000 base particles gives
			// a steady 500.
			emitter.maxEmission = intensity * baseMaxParticles;
			emitter.minEmission = intensity * baseMaxParticles;
			emitter.enabled=flag;
		}
		if(flag) {
			if(audio) audio.Play();
		} else {
			if(audio) audio.Stop();
		}
	}
	
	public void StartPrecip() {
		SetPrecip(true, intensity);
	}
}
