/*
 * A disappear effect that plays its particle system and the configured environment sound when
 * consumed; clearing does nothing.
 */
using UnityEngine;

public class ParticledDissapear : DissapearObject {

    public ParticleSystem pSystem;
    public EnvironmentEffect effect;

    public override void consume(Player pl, Environment env, CellDirection dir)
    {
        pSystem.Play();
        SoundEngine.getInstance().playEnvironmentEffect(effect);
    }

	public override void clear()
    {
        // Nothing here
    }
}
