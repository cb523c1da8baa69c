/*
 * Decides once, in Awake, whether to run with lower detail. The graphics device name and vendor
 * are lowercased, and the device is marked slow if the probe shader is unsupported or the name
 * contains any entry from a per-vendor list. The result picks which of two terrains is active and
 * is exposed through the static isSlow.
 */
using UnityEngine;

public class DetermineSlowGraphicsCards : MonoBehaviour {
	
	public static DetermineSlowGraphicsCards singleton;
	
	public Shader shaderDetectFragmentPrograms;

	private bool lowerDetail = false;

	private string[] slowNvidiaCards = new string[] {
		"asus v9520",
		"asus v9560",
		"geforce fx 51",
		"geforce fx 52",
		"geforce fx 55",
		"geforce fx 56",
		"geforce fx 57",
		"geforce fx go",
		"geforce pcx 53",
		"geforce pcx 57",
		"nv34map"
	};

	private string[] slowIntelCards = new string[] {
		" 915",
		" 945",
		" 965",
		" broadwater",
		" gma 900",
		" gma 950",
		" gma x3100",
		" 82815",
		" 82845",
		" 82865",
		" 82915",
		" 82945",
		" 82965",
		" 946g",
		" g33/",
		" g965",
		" q35 ",
		" q965/"
	};

	private string[] slowATICards = new string[] {
		"radeon x300",
		"radeon x550",
		"radeon xpress",
		"xpress 1100",
		"xpress 1150",
		"xpress 1200",
		"abit rx300",
		"asus eax300",
		"extreme ax300",
		"extreme ax550",
		"xpress 200",
		"firegl v1100",
		"firegl v3100",
		"diamond x300",
		"diamond x550",
		"rx300 se",
		"xtasy x300",
		"xtasy x550"
	};
	
	public Terrain terrainRegular;
	public Terrain terrain4Splat;
	
	/// <summary>
	/// Reads the singleton set in Awake, so it must be called only after this component has woken.
	/// </summary>
	public static bool isSlow() {
		return singleton.lowerDetail;
	}
	
	public void Awake() {
		singleton=this;
		// Test for Fragment programs
		if (!shaderDetectFragmentPrograms) Debug.Log("No fragment program set");

		lowerDetail = false;
		
		// A missing shader skips this test rather than counting as slow.
		if (shaderDetectFragmentPrograms && !shaderDetectFragmentPrograms.isSupported) {
			Debug.Log("Old graphics card detected");
			lowerDetail = true;
		}
		
		// Test for good graphics card
		var deviceName = SystemInfo.graphicsDeviceName.ToLower();
		var deviceVendor = SystemInfo.graphicsDeviceVendor.ToLower();

		// The vendor checks are independent ifs, so more than one list may be searched for a
		// single device.
		if (deviceVendor.Contains("intel") ) {
			if (StringContainsAny(deviceName, slowIntelCards)) {
				Debug.Log("Slow Intel card detected");
				lowerDetail = true;
			}
		}
		if (deviceVendor.Contains("nvidia") ) {
			if (StringContainsAny(deviceName, slowNvidiaCards)) {
				Debug.Log("Slow NVIDIA card detected");
				lowerDetail = true;
			}
		}
		if (deviceVendor.Contains("ati") ) {
			if (StringContainsAny(deviceName, slowATICards)) {
				Debug.Log("Slow ATI card detected");
				lowerDetail = true;
			}
		}	
		
		// Apply
		if (lowerDetail) {
			// Terrains are swapped only when both are assigned; otherwise the flag is set but the
			// scene is left unchanged.
			if (terrainRegular && terrain4Splat) {		
				terrainRegular.active = false;
				terrain4Splat.active = true;
			}
			print ("Old or slow graphics card detected");
		}
		else {
			print ("Modern graphics card detected");
			if (terrainRegular && terrain4Splat) {			
				terrainRegular.active = true;
				terrain4Splat.active = false;
			}
		}
	}
	
	/// <summary>
	/// Plain substring test that stops at the first match. An empty array returns false.
	/// </summary>
	private static bool StringContainsAny(string str, string[] arr) {
		foreach (string containedStr in arr) {
			if ( str.Contains(containedStr) ) {
				return true;
			}
		}
		return false;
	}
}
