/*
 * Exposes a grayscale flag, a local-wolf flag and a camera root through static accessors that all
 * go through one stored instance.
 */
using UnityEngine;

[System.Serializable]
public class LevelData : MonoBehaviour {

	public static LevelData singleton;
	
	
	private bool grayscaleCapable;
	public Transform cameras;
	private bool localWolfExists =false;
	
	public void Awake(){
		// Each Awake overwrites this, so with several instances the last to wake wins.
		singleton = this;
	}
	
	public static bool getGrayscaleCapable(){
		return singleton.grayscaleCapable;
	}
	
	public static void SetGrayscaleCapable(bool flag){
		singleton.grayscaleCapable = flag;
	}
	
	public static Transform getCameras(){
		return singleton.cameras;
	}
	
	public static void SetLocalWolfStatus(bool flag){
		singleton.localWolfExists = flag;
	}
	
	public static bool getLocalWolfStatus(){
		return singleton.localWolfExists;
	}
}
