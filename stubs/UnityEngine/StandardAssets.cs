// Plain stand-in for the Unity engine (which is not rebuilt here): stands in for Unity's Standard Assets scripts MouseLook, ColorCorrectionCurves and Water (outside code), fields the game uses only.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
}

public class ColorCorrectionCurves : MonoBehaviour
{
	public AnimationCurve redChannel;
	public AnimationCurve greenChannel;
	public AnimationCurve blueChannel;
	public AnimationCurve zCurve;
	public AnimationCurve depthRedChannel;
	public AnimationCurve depthGreenChannel;
	public AnimationCurve depthBlueChannel;
	public bool selectiveCc;
	public Color selectiveFromColor;
	public Color selectiveToColor;
}

public class Water : MonoBehaviour
{
	public enum WaterMode { Simple = 0, Reflective = 1, Refractive = 2 }

	public WaterMode m_WaterMode;
}
