/*
 * Shows a centered, scrollable help window whose body is the text of an assigned TextAsset. When
 * closed, it hands control back to the KeyboardLegendWindow on the same GameObject. The component
 * disables itself in Start, so OnGUI draws nothing until something enables it; closing disables it
 * again and enables the legend.
 */
using UnityEngine;

[System.Serializable]
public class HelpWindow : MonoBehaviour
{
    public GUISkin guiSkin;
    public TextAsset creditRoll;
    public int windowWidth = 200;
    public int windowHeight = 225;
    private Rect windowRect = new Rect(20, 20, 200, 500);
    public int buttonHeight = 26;
    public int buttonVSpace = 7;

    public bool doGUIStuff = false;

    public KeyboardLegendWindow legend;

    public virtual void Start()
    {
        legend = (KeyboardLegendWindow)GetComponent(typeof(KeyboardLegendWindow));

        // Centers the window with integer division. On a 1024x768 screen with the default 200x225
        // size, the window sits at (412, 271), replacing the initial windowRect.
        windowRect = new Rect((Screen.width  - windowWidth ) / 2,
                              (Screen.height - windowHeight) / 2,
                              windowWidth,
                              windowHeight);
        this.enabled = false;
    }

    private Vector2 scrollPosition = Vector2.zero;

    public virtual void OnGUI()
    {
        GUI.skin = guiSkin;

        windowRect = GUI.Window(
            4,                              // Window ID
            windowRect,                     // Window Rectangle
            WindowFunction,                 // Window function 
            "Controls & Interface Help" );  // Window Title

        // Both calls run on every GUI pass, so this window keeps keyboard focus and stays above
        // other IMGUI windows.
        GUI.FocusWindow(4);
        GUI.BringWindowToFront(4);

    }

    public virtual void WindowFunction(int windowID)
    {
        if (windowID != 4) return;
        GUILayout.Space(30);

        // Begin the ScrollView
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        GUILayout.Label(
            creditRoll.text,
            "small_text"
        );

        // End the ScrollView
        GUILayout.EndScrollView();

        GUILayout.Space(buttonVSpace);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Closes on a click or when Escape is released. Use() consumes the event so other GUI code
        // in the same pass does not react to it as well.
        if (GUILayout.Button("Close", GUILayout.Width(60)) || (Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.keyUp))
        {
            Event.current.Use();
            this.enabled = false;
            legend.enabled = true;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

    }

    public virtual void Main(){}
}
