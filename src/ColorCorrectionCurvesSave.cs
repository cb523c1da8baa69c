/*
 * Holds a saved set of colour-correction settings: three colour-channel curves, a depth curve and
 * three depth-channel curves, plus a selective colour swap whose from and to colours both start as
 * white.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorCorrectionCurvesSave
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

public ColorCorrectionCurvesSave()
{
this.selectiveFromColor = Color.white;
this.selectiveToColor = Color.white;
}
}
