/// <summary>
/// Caches the map, options and keyboard legend windows once at start and toggles each from its own
/// input button every frame, so those objects must exist when Start runs.
/// </summary>
[System.Serializable]
public class UIKeyListener : UnityEngine.MonoBehaviour
{
    private WorldMap map;
    private OptionsMenu options;
    private KeyboardLegendWindow legend;
    public UIKeyListener()
    {
    }
    public virtual void Start()
    {
        map = (WorldMap)UnityEngine.Object.FindObjectOfType(typeof(WorldMap));
        options = (OptionsMenu)UnityEngine.Object.FindObjectOfType(typeof(OptionsMenu));
        legend = (KeyboardLegendWindow)UnityEngine.Object.FindObjectOfType(typeof(KeyboardLegendWindow));
    }
    public virtual void Update()
    {
        if (UnityEngine.Input.GetButtonDown("Map Toggle"))
            map.ToggleGUI();
        // The Options button is ignored while options.doGUIStuff is set.
        if (UnityEngine.Input.GetButtonDown("Options") && !options.doGUIStuff)
            options.ToggleGUI();
        if (UnityEngine.Input.GetButtonDown("Help"))
            legend.ToggleGUI();
    }
}
