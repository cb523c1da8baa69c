/*
 * Drives the minimap for territory marking. Start hands the mission its Init routine plus the
 * Disable and Display callbacks, and fits the map camera into the border graphic. Init centers
 * that orthographic camera over the den's territory and sets up the wedges. Update pushes the
 * territory quality percentage into the meters, the wedges and the text, and moves the marker
 * after the player. ShowHideMap is the one place that switches the camera, border, text and marker
 * together.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Sets up the map on the territory marking mission
/// </summary>
public class TerritoryQuality : MonoBehaviour
{
    public int frameBottomPaddingPixels = 10;
    public GUITexture mapBorder;
    WolfMeters meters;
    private TerritoryWedges wedges;
    private DenTerritory denTerritory;
    public Camera mapCam;
    public GameObject mapCamGO;
    public bool isVisible;
    public GUIText qualityDisplay;
    public Transform mapMarker;
    Transform player;

    public void Start()
    {
        MarkTerritoryMission.Main.RegisterBehaviour(this, "Init");
        MarkTerritoryMission.DisableFunction = Disable;
        MarkTerritoryMission.Display = Display;

        meters = (WolfMeters)FindObjectOfType(typeof(WolfMeters));
        wedges = (TerritoryWedges)FindObjectOfType(typeof(TerritoryWedges));
        Rect mapRect = mapBorder.GetScreenRect();
        // The camera viewport is the border's screen rect with its smaller-y edge raised by
        // frameBottomPaddingPixels and its left edge moved in by one pixel.
        mapRect.yMin += frameBottomPaddingPixels;
        mapRect.xMin += 1;
        mapCam.pixelRect = mapRect;
        Disable();
        // While the component is disabled, Update does not run and ShowHideMap takes its early
        // branch, hiding every map piece whatever value is passed.
        enabled = false;
    }

    public void Disable()
    {
        ShowHideMap(false);
    }

    public void Display(bool permanent)
    {
        // Cancelling first makes repeated calls restart the 5 second hide timer; a permanent
        // display stays until Disable is called.
        CancelInvoke("Disable");
        ShowHideMap(true);
        if (!permanent)
            Invoke("Disable", 5);
    }

    /// <summary>
    /// Initialize when den is marked
    /// </summary>
    public IEnumerator Init()
    {
        if (FindDenMission.DenSelected)
        {
            var dt = PuppyManager.Den.Territory;
            denTerritory = dt;
            wedges.SetWedges(dt.Center, dt.LeftBorderVector, dt.Radius);
            ShowHideMap(isVisible);
            // The camera sits over the territory center, 10 units back in z and at height 500,
            // with an orthographic half-height 10 more than the radius, e.g. a radius of 60 gives
            // 70.
            mapCam.transform.position = dt.Center;
            var v = mapCam.transform.position;
            v.z -= 10;
            mapCam.transform.position = v;

            v = mapCam.transform.position;
            v.y = 500;
            mapCam.transform.position = v;

            mapCam.orthographicSize = dt.Radius + 10;

            while (!WolfWalker.singleton) yield return null;
            mapMarker = transform.Find("TerritoryMinimapMarker").transform;
            player = WolfWalker.singleton.gameObject.transform;
            if (mapMarker)
            {
                
                var v2 = mapMarker.position;
                // Puts the marker 150 units above the player's height; Update later moves only its
                // x, z and yaw.
                v2.y = player.position.y + 150;
                mapMarker.position = v2;
            }
        }
        else
        {
            Debug.LogWarning("Den is not selected on mapCam Init");
        }
    }

    /// <summary>
    /// Turns on or off all relevant objects for map display, through
    /// directly switching game objects and turning components on or off
    /// </summary>
    public void ShowHideMap(bool visible)
    {
        isVisible = visible;
        if (!enabled)
        {
            mapCamGO.active = false;
            mapBorder.enabled = false;
            qualityDisplay.enabled = false;
            if (mapMarker)
            {
                ((Renderer)mapMarker.GetComponentInChildren(typeof(Renderer))).enabled = false;
            }
            return;
        }

        if (WolfWalker.singleton)
        {
            if (visible)
                player = WolfWalker.singleton.gameObject.transform;
        }

        mapCamGO.active = visible;

        mapBorder.enabled = visible;
        qualityDisplay.enabled = visible;
        if (mapMarker)
        {
            ((Renderer)mapMarker.GetComponentInChildren(typeof(Renderer))).enabled = visible;
        }
    }

    /// <summary>
    /// Passes a transform to the player to the minimap marker,
    /// to ensure it follows its movement
    /// </summary>
    public void ReconnectPlayerToWorldMap(Transform newPlayer)
    {
        // Also clears WindowManager.otherIsOpen; a null newPlayer keeps the current transform.
        WindowManager.otherIsOpen = false;
        if (newPlayer) player = newPlayer;
        Debug.Log("Reconnect Completed");
    }

    public void Update()
    {
        // The percentage becomes a fraction for the meter, e.g. 45 becomes 0.45.
        meters.SetTerritory(MarkTerritoryMission.Territory.TotalTerritoryQualityPercentage / 100f);

        // denTerritory is set only by Init, so wedge qualities are not pushed before a den is
        // marked.
        if (wedges != null && !RuntimeServices.EqualityOperator(denTerritory, null))
            wedges.SetQualities(denTerritory.WedgeQualities);
        // Whole-number percentage, e.g. 72.6 shows as 73%.
        qualityDisplay.text = MarkTerritoryMission.Territory.TotalTerritoryQualityPercentage.ToString("0") + "%";
        if (mapMarker != null && player != null)
        {
            // Transform.position returns a copy, so each axis is changed on a local vector and
            // assigned back; the marker follows the player's x, z and yaw but keeps its own
            // height.
            var v = mapMarker.position;
            v.x = player.position.x;
            mapMarker.position = v;

            v = mapMarker.position;
            v.z = player.position.z;
            mapMarker.position = v;

            v = mapMarker.eulerAngles;
            v.y = player.eulerAngles.y;
            mapMarker.eulerAngles = v;
        }
    }

    public void Main()
    {
    }
}
