/// <summary>
/// Game states as GameManager.GetCurState reports them; the rebirth menu is up while the stage is
/// in its died state.
/// </summary>
[System.Serializable]
public class GameState
{
	public const int REBIRTH = Constants.STATE_STAGE_DIED;
}
