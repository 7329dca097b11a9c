// Indexes AnimatedCloud.anims.
public enum CloudState
{
	IN,
	OUT
}
