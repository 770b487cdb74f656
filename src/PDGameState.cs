/// <summary>
/// Screen the game is showing; Home (the menu) is the default.
/// </summary>
public enum PDGameState
{
	Home,
	InGame,
	Store
}
