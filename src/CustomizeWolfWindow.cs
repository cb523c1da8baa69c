/*
 * Drives the wolf customization screen and applies each choice to the spinning model.
 * WindowFunction reads every control from the selected* fields into matching new* fields. When
 * anything changes, UpdateUI reconciles the new* values back into selected* and updates the
 * model's texture, colour and scale. ToggleGUI opens the window and reloads saved choices through
 * getPrefs when a name was stored. The play button filters the name, saves through setPrefs and
 * loads a level or hands over to the multiplayer screens.
 */
using UnityEngine;
using System;

public class CustomizeWolfWindow : MonoBehaviour {

	public GUISkin guiSkin;
	public int windowWidth = 500;
	public int screenMargin = 30;
	private Rect windowRect;
	public int windowHeight = 700;
    public int buttonVSpace= 7;
	public bool doGUIStuff;
	
	public Texture2D[] sizeIcons;
	/// <summary>
	/// Strength, stamina and speed together may sum to this much; each ranges 0..1, so at the
	/// default 1.5 the three start balanced at 0.5.
	/// </summary>
	public float totalBonus = 1.5f;
	
	private WolfPelts pelts;
	private Transform wolf;
	private Splash splash;
	public MultiplayerWindow multiplayer;
	public bool isMultiplayer;
	public bool forceToCreek = false;
	public object rulesGUI;
	
	private bool focus = false;
	public float spinSpeedScale = 1.0f;
	public bool spin = true;
	
	private int selectedPelt = 0;
	
	// Sex settings
	private string[] sexStrings = new string[] {"Male", "Female"};
	public float maleScale;
	public float femaleScale = 0.1f;
	
	// Bonus %
	private float statScale = 1.0f;
	
	private int selectedSex = 0;
	private int selectedSize = 1;
	private int newSize = 1;
	private Vector2 scrollPosition = Vector2.zero;
	private float selectedGray = 25.0f;
	private float newGray = 25.0f;
	private float newTint = 50.0f;
	private float selectedTint = 50.0f;
	
	private float newStrength = 0.5f;
	private float selectedStrength = 0.5f;
	private float newStamina = 0.5f;
	private float selectedStamina = 0.5f;
	private float newSpeed = 0.5f;
	private float selectedSpeed = 0.5f;
	private int newPelt = 0;
	private int newSex;
	private float newScale = 1.0f;
	
	private Color newGrayColor;
	private Color newTintColor;
	
	private string wolfName = System.String.Empty;
	private string btnText;
	private string saveString = String.Empty;
	
	public void Start() {
		Time.timeScale=1.0f;
		multiplayer = GameObject.Find("Logo").GetComponent(typeof(MultiplayerWindow)) as MultiplayerWindow;
		splash = GameObject.Find("Logo").GetComponent("Splash") as Splash;
		rulesGUI = GameObject.Find("rules").GetComponent("RulesGUI");
		pelts = GetComponentInChildren(typeof(WolfPelts)) as WolfPelts;
		
		
		// Screen size has changed??
		int maxHeight = Screen.height - 2*screenMargin;		// we can't fit the full window in this screen
		// Example: a 600-pixel-high screen with a 30 margin gives 540, which replaces the 700
		// default.
		if (maxHeight < windowHeight) windowHeight = maxHeight;	// so we shrink to fit
		
		// Example: a 1024-wide screen gives 0.8*512 - 30 = 379.6, truncated to 379.
		int maxWidth = (int)((0.8f * Screen.width/2) - screenMargin);		// width is limited to avoid the Center buttons
		if (maxWidth < windowWidth) windowWidth = maxWidth;			// so we shrink to fit
		
		windowRect = new Rect (
			screenMargin,
			(Screen.height - windowHeight) / 2, 
			windowWidth,
			windowHeight
		);
		
		wolf = transform.Find("Wolf");
		
	}
	
	/// <summary>
	/// Saved values are loaded only when a name exists under "Wolf Name"; otherwise the fields keep
	/// their current values. Clearing saveString drops the "Save Wolf &amp; " prefix from the play
	/// button until something changes.
	/// </summary>
	public void ToggleGUI() {
		//toggle -- turning it on?
		if (!doGUIStuff) {
			//only load if there are existing prefs
			if (PlayerPrefs.GetString("Wolf Name", System.String.Empty) != System.String.Empty) getPrefs();
			saveString=System.String.Empty;
			focus=true;
		} else {
			focus=false;
		}
		doGUIStuff = !doGUIStuff;
		
	}
	

	// WOLFQUEST ENHANCEMENT SPIN THE WOLF
	public void FixedUpdate() {
		// Rotate takes degrees, so the model turns spinSpeedScale degrees per second around its
		// vertical axis.
		if (spin) transform.Rotate(Vector3.up * Time.fixedDeltaTime * spinSpeedScale);
	}
	
	public void OnGUI() {
		
		GUI.skin = guiSkin;
		if (doGUIStuff) {
			windowRect = GUI.Window (3, windowRect, WindowFunction, "Customize Your Wolf");
			GUI.FocusWindow(3);
			GUI.BringWindowToFront(3);
		}
		
	}
	
	public void WindowFunction (int windowID) {
		if (windowID != 3) {
			return;
		}
		// Reset so the check at the end of this method sees only changes made by this window's
		// controls in this pass.
		GUI.changed = false;
		
		// WOLF NAME
		GUILayout.Space(30);
		GUILayout.BeginHorizontal();
		
		if (isMultiplayer) GUILayout.Label("Wolf Name: [YOUR FORUM NAME]");
		else {
			GUILayout.Label("Wolf Name:");
			GUILayout.Space(10);
			GUI.SetNextControlName ("NameText");										//can't have 2 textfields with same name, so...
			wolfName = GUILayout.TextField(wolfName, 8, GUILayout.Width(90));
			
			// Focus is requested once per opening and only when the name is empty, so it does not
			// pull focus back while the player types.
			if (focus && wolfName == System.String.Empty) {
				GUI.FocusControl("NameText");
				focus = false;
			}
			
		}
		GUILayout.FlexibleSpace();		
		GUILayout.EndHorizontal();
		
		// WOLF PELT
		GUILayout.Space(15);
		GUILayout.BeginHorizontal();
		// Button height is the usable width divided by the thumbnail count, using integer
		// division. For example, a width of 500 with padding 10 and 4 thumbnails gives 120-pixel
		// buttons.
		newPelt = GUILayout.Toolbar (selectedPelt, pelts.GetThumbs(), "pelt_icon", GUILayout.Height((windowWidth - 2*guiSkin.window.padding.left)/pelts.GetThumbs().Length),
								 GUILayout.Width(windowWidth - 2*guiSkin.window.padding.left));
		GUILayout.EndHorizontal();
		
		// PELT COLOR
		GUILayout.FlexibleSpace();
		
		// Gray pelt colors
		var greyRampStyle = "grayramp_horizontalslider";
		var greySliderThumbStyle = "ramp_horizontalsliderthumb";
		var hRampStyle = "tintramp_horizontalslider";
		var hSliderThumbStyle = "ramp_horizontalsliderthumb";
		GUILayout.BeginHorizontal(GUILayout.ExpandHeight(true), GUILayout.MaxHeight(60), GUILayout.MinHeight(25));
		newGray = GUILayout.HorizontalSlider (selectedGray, 1, 99, greyRampStyle, greySliderThumbStyle);
		GUILayout.Space(buttonVSpace);
		// Tint pelt colors
		newTint = GUILayout.HorizontalSlider (selectedTint, 1, 99, hRampStyle, hSliderThumbStyle);
		GUILayout.EndHorizontal();
		
		// WOLF STATS
		GUILayout.FlexibleSpace();
		GUILayout.Label("Stat Bonus", "centered_label");

		// Add - Remove options
		GUILayout.BeginHorizontal(GUILayout.ExpandHeight(true), GUILayout.MaxHeight(180), GUILayout.MinHeight(50));
		GUILayout.FlexibleSpace();		
		GUILayout.BeginVertical();
		// The range is 1 to 0, so the slider runs from 1 to 0; the label subtracts 0.5, showing
		// the neutral 0.5 as 0.0.
		newStrength = GUILayout.VerticalSlider (selectedStrength, 1, 0F);
		GUILayout.Label("Strength\n" + String.Format("{0:0.0}", selectedStrength - 0.5f), "centered_label");
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();		
		GUILayout.BeginVertical();
		newStamina = GUILayout.VerticalSlider (selectedStamina, 1, 0F);
		GUILayout.Label("Stamina\n" + String.Format("{0:0.0}", selectedStamina - 0.5f), "centered_label");
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		newSpeed = GUILayout.VerticalSlider (selectedSpeed, 1, 0F);
		GUILayout.Label("Speed\n" + String.Format("{0:0.0}", selectedSpeed - 0.5f), "centered_label");
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		//now a Reset Button too
		if (GUILayout.Button("Reset Bonus")) {
			selectedStrength = 0.5f;
			selectedStamina = 0.5f;
			selectedSpeed = 0.5f;
			newStrength = newStamina = newSpeed = 0.5f;
		}
		GUILayout.FlexibleSpace();
		// Sex options
		if (!isMultiplayer) {
			newSex = GUILayout.Toolbar (selectedSex, sexStrings, GUILayout.Width(160));
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(buttonVSpace);
		// BOTTOM BUTTONS
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Escape on key-up works the same as the button: it closes this window and brings the
		// splash screen back.
		if (GUILayout.Button("Go Back") || Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp)
		{
			Event.current.Use();
			ToggleGUI();
			splash.ToggleGUI(true);
		}
		
		// Start Game
		GUILayout.FlexibleSpace();		
		if (isMultiplayer) btnText = saveString + "Join Game";else btnText = saveString + "Play Game";
		if (GUILayout.Button(btnText) || Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp)  
		{
			Event.current.Use(); // don't pass the enter-press THROUGH to anything
			// Called first so the pelt colour and stats that setPrefs saves match the current
			// controls.
			UpdateUI();
			if (isMultiplayer) wolfName = "*NONAME*";
			// In multiplayer the name is always the placeholder. In single player an empty name
			// becomes the placeholder and this press stops there, so a later press continues with
			// it.
			if (wolfName == System.String.Empty) wolfName="*NONAME*";
			else { bool goAhead=true;
				//censor a little bit here...
				if (!isMultiplayer && Lexicon.FilterNamesInSP ) {
					// If filtering changes the name, the filtered text goes into the field and
					// this press does not start the game, so the player sees the result first.
					if (wolfName != Lexicon.FilteredName(wolfName)) {
						wolfName=Lexicon.FilteredName(wolfName);
						goAhead=false;
					}
				}
				if (goAhead) { 
					setPrefs();
					ToggleGUI();
					if (!isMultiplayer) { 
						(FindObjectOfType(typeof(QuestAlert)) as QuestAlert).StartCoroutine((FindObjectOfType(typeof(QuestAlert)) as QuestAlert).ShowAlert(4));						// quest alert for wolf anatomy
						Debug.Log("load target = "+LoadSaveGame.loadTarget);
						// Only the first episode honours loadTarget, and only when forceToCreek is
						// off; every other case loads the second episode.
						if (LoadSaveGame.loadTarget == WQEpisode.WE_1  && !forceToCreek) {
							NetworkController.mainGameLevel=(int)LoadSaveGame.loadTarget;
							Loader.LoadLevel(NetworkController.mainGameLevel);
						} else {
							Loader.LoadLevel((int)WQEpisode.WE_2);
						}
					} else {
						((Component)rulesGUI).SendMessage("ShowRules");
						multiplayer.ToggleGUI();
					}
				}
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		
		
			if (GUI.changed)
		{
			//any change at all sets the label to show a "save" button
			saveString="Save Wolf & ";
			UpdateUI();
		}
		
	} // EOF WindowFunction
	
	
	
	/// <summary>
	/// Merges the new* control values into the selected* state and applies them to the model. Stats
	/// are rebalanced so speed plus stamina stays within totalBonus minus strength.
	/// </summary>
	public void UpdateUI() {
		// WOLF TEXTURE
		if (selectedPelt != newPelt) {
			pelts.SetPeltTexture(newPelt, wolf);
			selectedPelt = newPelt;
		} 
		
		// Gray Color
		if (selectedGray != newGray) {
			selectedGray = newGray;
		}
		// Tint Color
		if (selectedTint != newTint) {
			selectedTint = newTint;
		}
		
		// Apply Pelt Color :: 2D texture method
		newTintColor = guiSkin.customStyles[8].normal.background.GetPixel ((int)selectedTint, 1);
		newGrayColor = guiSkin.customStyles[1].normal.background.GetPixel ((int)selectedGray, 1);
		newTintColor *= newGrayColor;
		pelts.SetPeltColor(newTintColor, wolf);
		
		// WOLF SEX
		float newSexBasedScale = (selectedSex == 1) ? femaleScale : maleScale;
		bool sexChanged = false;
		if (!isMultiplayer) {  //can't do gender in multiplayer
			if (selectedSex != newSex) {
				switch (newSex) {
					case 0 : newSexBasedScale = maleScale; break;
					case 1 : newSexBasedScale = femaleScale; break;
				}
				selectedSex = newSex;
				sexChanged=true;
			} else sexChanged=false;
		}
		// Strength from 0 to 1 maps to a scale of 0.9 to 1.1, and the sex offset is then
		// subtracted. For example, strength 1 with the default femaleScale 0.1 gives 1.0, while
		// maleScale is 0 unless set in the Inspector.
		newScale = (newStrength - 0.5f)*0.2f+1;
		if (!isMultiplayer) newScale -= newSexBasedScale;
		transform.localScale = new Vector3 (newScale, newScale, newScale);
		
		
		// Max stat total
		float maxTotal = totalBonus - newStrength;
		
		// Switching to female also enters this branch, even with strength unchanged, where
		// bonusChanged can be 0.
		if (selectedStrength != newStrength || (!isMultiplayer && sexChanged != false && selectedSex!=0 )) {
			//handle 0 and 1 cases specially
			newStrength=Mathf.Clamp(newStrength, 0, 1);
			float bonusChanged = newStrength - selectedStrength;
			// The strength change is taken from the other two stats, half from each, or wholly
			// from one when the other is at a bound. Example: strength going from 0.5 to 0.7 gives
			// 0.2, so speed and stamina each drop 0.1 to 0.4; their sum of 0.8 fits maxTotal 0.8
			// and is accepted.
			if (newStamina >=1 || newStamina <=0) newSpeed -= bonusChanged;
			else newSpeed -= bonusChanged/2;
			if (newSpeed >= 1 || newSpeed <=0 ) newStamina -= bonusChanged;
			else newStamina -= bonusChanged/2;
			
			// If the pair would exceed the limit, the earlier speed and stamina are kept, but
			// strength below is still accepted.
			if ((newSpeed+newStamina)<=maxTotal) {
				selectedStamina = newStamina;
				selectedSpeed = newSpeed;
			}
			selectedStrength = newStrength;
			selectedSpeed=Mathf.Clamp(selectedSpeed, 0, 1);
			selectedStamina=Mathf.Clamp(selectedStamina, 0, 1);
			
		}
		else if (selectedStamina != newStamina) {
			// When speed is pinned at a bound, stamina is confined so the speed derived next also
			// stays in 0..1.
			if (newSpeed >= 1) selectedStamina = Mathf.Clamp(newStamina, maxTotal -1, 1);
			else if (newSpeed <= 0) selectedStamina = Mathf.Clamp(newStamina, 0, maxTotal);
			else selectedStamina = newStamina;
			
			// Speed takes whatever stamina leaves. For example, with maxTotal 1.0 and stamina at
			// 0.7, speed becomes 0.3.
			selectedSpeed = maxTotal - selectedStamina;
			
		} else if (selectedSpeed != newSpeed) {
			if (newStamina >= 1) selectedSpeed = Mathf.Clamp(newSpeed, maxTotal -1, 1);
			else if (newStamina <= 0) selectedSpeed = Mathf.Clamp(newSpeed, 0, maxTotal);
			else selectedSpeed = newSpeed;
			
			selectedStamina = maxTotal - selectedSpeed;
		}
		
		// Final clamp keeps both stats in 0..1 whichever branch ran.
		selectedSpeed=Mathf.Clamp(selectedSpeed, 0, 1);
		selectedStamina=Mathf.Clamp(selectedStamina, 0, 1);
		
	} // EOF
	
	
	
	/// <summary>
	/// Stats are stored clamped to 0..1. Tint and gray are truncated to ints, and the pelt colour
	/// is the one computed by the last UpdateUI.
	/// </summary>
	public void setPrefs () {
		
		// Set wolf name
		PlayerPrefs.SetString("Wolf Name", wolfName);
		NetworkController.localWolfName = wolfName;
		// Set wolf sex
		if (!isMultiplayer) PlayerPrefs.SetInt("Wolf Sex", selectedSex);
		
		// Set pelt colors
		PlayerPrefs.SetInt("Wolf Tint", (int)selectedTint);
		PlayerPrefs.SetInt("Wolf Gray", (int)selectedGray);
		PlayerPrefs.SetFloat("Wolf Pelt R", newTintColor.r);
		PlayerPrefs.SetFloat("Wolf Pelt G", newTintColor.g);
		PlayerPrefs.SetFloat("Wolf Pelt B", newTintColor.b);
		PlayerPrefs.SetInt("Wolf Pelt Number", selectedPelt);
		
		// Set wolf stats
		PlayerPrefs.SetFloat("Wolf Speed", Mathf.Clamp(selectedSpeed,0,1));
		PlayerPrefs.SetFloat("Wolf Strength", Mathf.Clamp(selectedStrength,0,1));
		PlayerPrefs.SetFloat("Wolf Stamina", Mathf.Clamp(selectedStamina,0,1));
		
		// Set wolf size
		PlayerPrefs.SetFloat("Wolf Size", newScale);
		
 	} // EOF setPrefs 
 	/// <summary>
 	/// Restores the saved state and applies it directly to the model, then copies each selected*
 	/// value into its new* field. This way the first UpdateUI sees no pending change.
 	/// </summary>
 	public void getPrefs () {		
		Color peltColor = new Color();
		if (!isMultiplayer) wolfName = Lexicon.FilteredName(PlayerPrefs.GetString("Wolf Name"));														//2179-wolf-name-censor
		NetworkController.localWolfName = wolfName;
		if (!isMultiplayer) selectedSex	= PlayerPrefs.GetInt("Wolf Sex");
		
		peltColor.r = PlayerPrefs.GetFloat("Wolf Pelt R");
		peltColor.g = PlayerPrefs.GetFloat("Wolf Pelt G");
		peltColor.b = PlayerPrefs.GetFloat("Wolf Pelt B");
		selectedPelt 	= PlayerPrefs.GetInt("Wolf Pelt Number");
		
		selectedSpeed 	= PlayerPrefs.GetFloat("Wolf Speed");
		selectedStrength	= PlayerPrefs.GetFloat("Wolf Strength");
		selectedStamina	= PlayerPrefs.GetFloat("Wolf Stamina");
		
		selectedTint  = PlayerPrefs.GetInt("Wolf Tint");
		selectedGray  = PlayerPrefs.GetInt("Wolf Gray");		
		
		float newSexBasedScale = 0;
		if (!isMultiplayer) {																   //can't set sex value for people in MP
			switch (selectedSex) {
				case 0 : newSexBasedScale = maleScale; break;
				case 1 : newSexBasedScale = femaleScale; break;
			}
		}
		// Same scale formula as UpdateUI, here using the stored strength and sex.
		newScale = (selectedStrength - 0.5f)*0.2f+1;
		if (!isMultiplayer) newScale -= newSexBasedScale;
		transform.localScale = new Vector3 (newScale, newScale, newScale);
		
		pelts.SetPeltTexture(selectedPelt, wolf);
		pelts.SetPeltColor(peltColor, wolf);
		
		newPelt = selectedPelt;
		newSpeed = selectedSpeed;
		newStamina = selectedStamina;
		newStrength = selectedStrength;
		newTint = selectedTint;
		newGray = selectedGray;

	} // EOF getPrefs
	
}
