using UnityEngine;

/// <summary>
/// Entering its cell lights the fuse; it blows up fuseTime later, or at once when its cell is
/// destroyed, and GameEngine.onExplode passes the blast on to the boss.
/// </summary>
public class DynamiteItem : InnerItem
{
	public EnvironmentEffect explosionEffect = EnvironmentEffect.DYNAMITE;
	public float fuseTime = 2f;

	public override void consume(Player pl, Environment env, CellDirection dir)
	{
		base.consume(pl, env, dir);
		if(!active && !destroyed)
		{
			active = true;
			Invoke("explode", fuseTime);
		}
	}

	public override void setDestroyed(Player pl, Environment env, CellDirection dir)
	{
		if(active)
			explode();
	}

	protected void explode()
	{
		if(destroyed)
			return;
		CancelInvoke("explode");
		GameEngine.instance.onExplode(this);
		handleDestroyed();
	}

	public override void clear()
	{
		CancelInvoke("explode");
		base.clear();
	}
}
