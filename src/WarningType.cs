// Indexes WarningScreen.warnings.
public enum WarningType
{
	/// <summary>
	/// Reordering or inserting values shifts which warning each one picks.
	/// </summary>
	ACTIVATE_TNT,
	LOW_BATTERY,
	NEW_OUTFIT,
	BOSS_DEFEATED
}
