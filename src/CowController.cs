using UnityEngine;

[System.Serializable]
public class CowController : MonoBehaviour {
}
