/// <summary>
/// Why a rewarded video was started (the value goes to AnalyticsManager.reportVideo).
/// </summary>
public enum VideoType
{
	CONTINUE = 0,
	MONEY = 1
}
