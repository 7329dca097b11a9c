/// <summary>
/// A gold nugget worth goldValue coins; it is taken (hidden) when its cell is entered.
/// </summary>
public class GoldItem : InnerItem
{
	public int goldValue = 1;

	public int getGoldValue()
	{
		return goldValue;
	}

	public override void consume(Player pl, Environment env, CellDirection dir)
	{
		base.consume(pl, env, dir);
		setHidden(true);
	}
}
