// Compared by value with GameEngine.houseFeatures; 0 = part always shown.
public enum HouseFeature
{
	NONE,
	FEATURE_1,
	FEATURE_2,
	FEATURE_3
}
