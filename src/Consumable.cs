/// <summary>
/// Implemented by things a Player consumes, given Environment and CellDirection.
/// </summary>
public interface Consumable {
	void consume(Player pl, Environment env, CellDirection dir);
}
