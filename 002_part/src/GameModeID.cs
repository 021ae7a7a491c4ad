namespace Definitions
{
	/// <summary>
	/// Game mode IDs as MyUIManager.GameModeID holds them: 0 stage mode, 1 blitz mode. No menu
	/// sets PVP.
	/// </summary>
	public class GameModeID
	{
		public const int PVP = 2;
	}
}
