// Indexes BuildHouseScreen.buttons and UpgradeButton.stateButtons (0 also shows with SELECTED).
public enum ButtonState
{
	AVAILABLE,
	SELECTED,
	LOCKED,
	BOUGHT
}
