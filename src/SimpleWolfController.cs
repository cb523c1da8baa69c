/*
 * WolfController subclass that adds only an empty Main method.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SimpleWolfController : WolfController
{
public override void Main ()
{
}
}
