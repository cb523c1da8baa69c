/*
 * Turns global fog on or off to match this component's enabled flag while its camera renders, then
 * restores the earlier fog setting afterwards.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Rendering/Fog Layer")]
[RequireComponent(typeof(Camera))]
public class FogLayer : MonoBehaviour
{
private bool revertFogState;

public FogLayer()
{
}

public  void  OnPreRender()
{
this.revertFogState = RenderSettings.fog;
RenderSettings.fog = this.enabled;
}

public  void  OnPostRender()
{
RenderSettings.fog = this.revertFogState;
}
}
