using UnityEngine;

[System.Serializable]
public class CalfController : MonoBehaviour {
}
