/*
 * Takes all its behavior from CalfController, adding no members.
 */
using System;
using UnityEngine;

[Serializable]
public class RanchCalf:CalfController{
}
