using System;
using UnityEngine;

/// <summary>
/// Takes all its behavior from CowController, adding no members.
/// </summary>
[Serializable]
public class RanchCow:CowController{
}
