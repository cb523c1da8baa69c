/*
 * Shows a rest prompt and a rest countdown, driven entirely through static callbacks it installs
 * on PlayerRest. ActivateDialog and ActivateCountdownTimer pick the state and enable the
 * component, which gates Update and OnGUI; EndDialog and EndCountdown disable it again. While
 * either state shows, WindowManager's isLocked and otherIsOpen flags are set so other windows and
 * cursor handling stand aside. The countdown fills a blue bar in proportion to elapsed time and
 * calls PlayerRest.CountdownFinished when time runs out.
 */
using System;

[System.Serializable]
public class WantToSleepDialog : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin skin;
    public UnityEngine.Rect rect;
    private GUIState state;
    private float totalTime;
    private UnityEngine.GUIStyle pStyle;
    /// <summary>
    /// Centered countdown box; the bar inside is barWPercent by barHPercent percent of it, 175 by
    /// 30 pixels with the defaults.
    /// </summary>
    private UnityEngine.Rect cdRect;
    private float barWPercent;
    private float barHPercent;
    private UnityEngine.Rect barRect;
    private UnityEngine.Rect progressRect;
    private float timeLeft;
    public WantToSleepDialog()
    {
        rect = new UnityEngine.Rect(0, 0, 200, 100);
        cdRect = new UnityEngine.Rect(0, 0, 250, 150);
        barWPercent = 70;
        barHPercent = 20;
    }
    public virtual void Awake()
    {
        // Persists across scene loads so the callbacks stored on PlayerRest keep pointing at a
        // live object.
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        PlayerRest.ActivateRestDialog = new PlayerRest.GUIActivateCallback(this.ActivateDialog);
        PlayerRest.ActivateCountdownTimer = t => this.ActivateCountdownTimer(t);
        PlayerRest.DeactivateDialog = resetCreatures => this.EndDialog(resetCreatures);
        // Stays disabled, so neither Update nor OnGUI runs, until a callback activates it.
        this.enabled = false;
        // Pins the prompt 30 pixels from the top right; on a 1920-wide screen x is 1920 - 200 - 30
        // = 1690.
        rect.x = UnityEngine.Screen.width - rect.width - 30;
        rect.y = 30;
    }
    public virtual void ActivateDialog()
    {
        UnityEngine.Debug.Log("Dialog activated");
        state = GUIState.Dialog;
        this.enabled = true;
        // Unlocking must come before otherIsOpen is set, because UnlockCursor does nothing while
        // otherIsOpen is true.
        WindowManager.UnlockCursor();
        WindowManager.isLocked = true;
        WindowManager.otherIsOpen = true;
    }
    public virtual void EndDialog(object resetCreatures)
    {
        CreatureTrigger[] triggers;
        // The flag arrives as an object and is converted with Boo truthiness; when true, every
        // CreatureTrigger in the scene is reset and its pickup cancelled.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(resetCreatures))
        {
            triggers = (CreatureTrigger[])UnityEngine.Object.FindObjectsOfType(typeof(CreatureTrigger));
            int i = 0;
            int count;
            for (count = triggers.Length; i < count; ++i)
            {
                UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("destroying scent for ", triggers[i].transform.name));
                triggers[i].ResetTrigger();
                triggers[i].CancelPickUp();
            }
        }
        this.enabled = false;
        // otherIsOpen is cleared before RelockCursor for the same reason ActivateDialog unlocks
        // first: RelockCursor only acts when no other window is open.
        WindowManager.isLocked = false;
        WindowManager.otherIsOpen = false;
        WindowManager.RelockCursor();
    }
    public virtual void DialogGUI()
    {
        UnityEngine.GUI.Box(rect, string.Empty);
        UnityEngine.Rect contentRect = new UnityEngine.Rect(rect.x + 20, rect.y + 20, rect.width, rect.height);
        UnityEngine.GUILayout.BeginArea(contentRect);
        UnityEngine.GUILayout.Space(20);
        UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.Space(40);
        UnityEngine.GUILayout.Label("Do you want to rest?", new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.EndHorizontal();
        UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.Space(50);
        if (UnityEngine.GUILayout.Button("Cancel", new UnityEngine.GUILayoutOption[]
                { UnityEngine.GUILayout.Width(100) }))
        {
            // Cancelling passes false, so creature triggers are left as they are.
            PlayerRest.CancelRest();
            EndDialog(false);
        }
        UnityEngine.GUILayout.EndHorizontal();
        UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.Space(65);
        UnityEngine.GUILayout.Label("Sleep Until:", new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.EndHorizontal();
        UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
        bool dawnEnabled;
        // Each time button is greyed out when PlayerRest.TODIndex already equals that time of day;
        // choosing a time ends the dialog with creature reset.
        if (PlayerRest.TODIndex == (int)DayTime.dawn)
            dawnEnabled = false;
        else
            dawnEnabled = true;
        UnityEngine.GUI.enabled = dawnEnabled;
        if (UnityEngine.GUILayout.Button("Dawn", new UnityEngine.GUILayoutOption[]
                { UnityEngine.GUILayout.Width(100) }))
        {
            PlayerRest.RestTo((int)DayTime.dawn);
            EndDialog(true);
        }
        bool dayEnabled;
        if (PlayerRest.TODIndex == (int)DayTime.afternoon)
            dayEnabled = false;
        else
            dayEnabled = true;
        UnityEngine.GUI.enabled = dayEnabled;
        if (UnityEngine.GUILayout.Button("Day", new UnityEngine.GUILayoutOption[]
                { UnityEngine.GUILayout.Width(100) }))
        {
            PlayerRest.RestTo((int)DayTime.afternoon);
            EndDialog(true);
        }
        // GUI.enabled is global, so it is restored after each row to keep later controls
        // clickable.
        UnityEngine.GUI.enabled = true;
        UnityEngine.GUILayout.EndHorizontal();
        UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
        bool duskEnabled;
        if (PlayerRest.TODIndex == (int)DayTime.dusk)
            duskEnabled = false;
        else
            duskEnabled = true;
        UnityEngine.GUI.enabled = duskEnabled;
        if (UnityEngine.GUILayout.Button("Dusk", new UnityEngine.GUILayoutOption[]
                { UnityEngine.GUILayout.Width(100) }))
        {
            PlayerRest.RestTo((int)DayTime.dusk);
            EndDialog(true);
        }
        bool nightEnabled;
        if (PlayerRest.TODIndex == (int)DayTime.midnight)
            nightEnabled = false;
        else
            nightEnabled = true;
        UnityEngine.GUI.enabled = nightEnabled;
        if (UnityEngine.GUILayout.Button("Night", new UnityEngine.GUILayoutOption[]
                { UnityEngine.GUILayout.Width(100) }))
        {
            PlayerRest.RestTo((int)DayTime.midnight);
            EndDialog(true);
        }
        UnityEngine.GUI.enabled = true;
        UnityEngine.GUILayout.EndHorizontal();
        UnityEngine.GUILayout.EndArea();
    }
    public virtual void ActivateCountdownTimer(float t)
    {
        UnityEngine.Debug.Log("Countdown activated");
        timeLeft = t;
        totalTime = t;
        state = GUIState.Countdown;
        this.enabled = true;
        WindowManager.isLocked = true;
        WindowManager.otherIsOpen = true;
        // Centers the box on screen and the bar inside the box; with the defaults the bar sits
        // 37.5 pixels in from each side and 60 from top and bottom.
        cdRect.x = UnityEngine.Screen.width / 2 - cdRect.width / 2;
        cdRect.y = UnityEngine.Screen.height / 2 - cdRect.height / 2;
        barRect = new UnityEngine.Rect(0, 0, cdRect.width * barWPercent * 0.01f, cdRect.height * barHPercent * .01f);
        barRect.x = cdRect.x + cdRect.width / 2 - barRect.width / 2;
        barRect.y = cdRect.y + cdRect.height / 2 - barRect.height / 2;
        progressRect = barRect;
        // The progress fill starts at the bar's position with zero width and is widened by Update.
        progressRect.width = 0;
    }
    public virtual void CountdownGUI()
    {
        UnityEngine.GUI.Box(cdRect, string.Empty);
        UnityEngine.GUILayout.BeginArea(cdRect);
        UnityEngine.GUILayout.Space(10);
        UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.Label("Resting...", new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.EndHorizontal();
        UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.EndArea();
        // Draws the bar's backing box with the default skin, then restores the assigned skin for
        // the rest of the frame.
        UnityEngine.GUI.skin = null;
        UnityEngine.GUI.Box(barRect, string.Empty);
        UnityEngine.GUI.skin = skin;
        // Built once on first draw: a 1x1 blue texture stretched as the box background gives a
        // solid fill.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(pStyle, null))
        {
            pStyle = new UnityEngine.GUIStyle();
            pStyle.fixedWidth = 0;
            pStyle.fixedHeight = 0;
            pStyle.padding.left = 10;
            pStyle.padding.right = 10;
            UnityEngine.Texture2D fillTexture = new UnityEngine.Texture2D(1, 1);
            fillTexture.SetPixels(new UnityEngine.Color[]{ UnityEngine.Color.blue });
            fillTexture.Apply(false);
            pStyle.normal.background = fillTexture;
        }
        UnityEngine.GUI.Box(progressRect, string.Empty, pStyle);
    }
    public virtual void EndCountdown()
    {
        UnityEngine.Debug.Log("Ending countdown");
        // state is left at Countdown; disabling the component is what stops Update from calling
        // this again.
        this.enabled = false;
        WindowManager.isLocked = false;
        WindowManager.otherIsOpen = false;
        PlayerRest.CountdownFinished();
    }
    public virtual void Update()
    {
        // A countdown started with t of zero ends on the first Update, so totalTime is never zero
        // when the fraction is computed.
        if (state == GUIState.Countdown)
            if (!(timeLeft <= 0))
            {
                timeLeft -= UnityEngine.Time.deltaTime;
                if (!(timeLeft >= 0))
                    timeLeft = 0;
                // For t = 4, after one second timeLeft is 3, the fraction is 0.25 and the fill is
                // 43.75 of the 175-pixel bar.
                float elapsedFraction = (totalTime - timeLeft) / totalTime;
                progressRect.width = barRect.width;
                progressRect.width = progressRect.width * elapsedFraction;
            }
            else
                EndCountdown();
    }
    public virtual void OnGUI()
    {
        // Sets the assigned skin before drawing the active state's window.
        UnityEngine.GUI.skin = skin;
        switch (state)
        {
            case GUIState.Dialog:
                DialogGUI();
                break;
            case GUIState.Countdown:
                CountdownGUI();
                break;
        }
    }
}
