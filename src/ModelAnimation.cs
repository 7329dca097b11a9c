// Indexes AnimatedModel.anims.
public enum ModelAnimation
{
	/// <summary>
	/// Values run 0 to 6 in declaration order; DIE is the default 0.
	/// </summary>
	DIE,
	IDLE,
	SPIDERNET,
	PANIC,
	DIG,
	SLIDE,
	FALLING
}
