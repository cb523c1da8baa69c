/*
 * Editor-only helper: each release of the Jump button, while no window, chat or social interaction
 * is active, sends the player a Teleport message with the next target transform.
 */
using UnityEngine;

public class Teleports : MonoBehaviour
{
    public GameObject triggerCreature;
    public Transform[] teleports;
    private int teleportIndex;

    public void Start()
    {
        if (!Application.isEditor)
            Destroy(gameObject);
    }

    public void Update()
    {
        if (!triggerCreature)
            triggerCreature = GameObject.FindWithTag("Player");
        if (Input.GetButtonUp("Jump") && triggerCreature && !WindowManager.isLocked && !ChatWindow.chatActive &&
            !MissionFSM.main.GetSocialActive())
        {
            triggerCreature.BroadcastMessage("Teleport", teleports[teleportIndex]);
            teleportIndex++;
            // With three targets the index runs 0, 1, 2 and then wraps back to 0.
            if (teleportIndex > teleports.Length - 1) teleportIndex = 0;
        }
    }

    public void Main()
    {
    }
}
