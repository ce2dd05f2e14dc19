/// <summary>
/// Names each UI panel, from the main menu to the finish panel.
/// </summary>
public enum PanelName
{
	Main_Menu_Panel,
	Main_Menu_Plus_Panel,
	Options_Panel,
	Credits_Panel,
	Mission_Panel,
	Intro_Panel,
	Ingame_Panel,
	Pause_Panel,
	Finish_Panel,
	Moving_Elements_Panel
}
