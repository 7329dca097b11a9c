/// <summary>
/// Anything that resets itself through one parameterless clear call.
/// </summary>
public interface Clearable {
	void clear();
}
