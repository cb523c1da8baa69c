/// <summary>
/// Events the game reports to MissionFSM.RegisterEvent.
/// </summary>
public enum MissionEvent
{
	AimElk,
	UnaimElk,
	AimCarcass,
	UnaimCarcass,
	/// <summary>
	/// Clears the social and respawn flags and counts a death.
	/// </summary>
	Dead,
	CompassHelpI,
	CompassHelpII,
	EnterMap,
	ExitMap,
	EnterChat,
	ExitChat,
	ShowingSomething,
	DoneShowingSomething,
	OPEN_CHILD_WINDOW,
	CLOSE_CHILD_WINDOW,
	/// <summary>
	/// Sets the social flag until ITEM_FINISHED_SOCIAL_HELP, which also counts a stranger-wolf
	/// survival.
	/// </summary>
	ITEM_GOT_SOCIAL_HELP,
	ITEM_FINISHED_SOCIAL_HELP,
	SELF_TE_WIN,
	SELF_TE_LOSE,
	RECRUITED_MATE,
	MaritalStatusExtended,
	StrangerWolfAreaEntered,
	StrangerVocalized,
	StrangerWolfDeparted,
	WolfEnteredWoods,
	WolfLeftWoods,
	NetworkWolfCamInitComplete,
	/// <summary>
	/// Enables the scene's CreditsWindow.
	/// </summary>
	LoadCredits
}
