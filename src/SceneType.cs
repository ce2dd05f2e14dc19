/// <summary>
/// The three scene kinds: main menu, game and night game.
/// </summary>
public enum SceneType
{
	Main_Menu,
	Game,
	Game_Night
}
