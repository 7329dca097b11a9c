/*
 * Applies a configured Spine skin, animation, loop flag and time scale to a SkeletonAnimation on
 * track 0, optionally starting at a random point, and returns the new track entry.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class AnimationDefine : MonoBehaviour 
{
	public string animName;
	public string animSkin;

	public bool looping;

	public bool randomStart;

	public float timeScale = 1f;

	public TrackEntry applyTo(SkeletonAnimation animat)
	{
		if(animat.skeleton.Skin != null && animat.skeleton.Skin.Name != animSkin)
		{
			animat.skeleton.SetSkin(animSkin);
			animat.skeleton.SetToSetupPose();
		}

		animat.timeScale = timeScale;

		// An empty animation name clears all tracks and returns null.
		if(animName != string.Empty)
		{
			TrackEntry ret = animat.state.SetAnimation(0,animName,looping);

			if(randomStart)
				ret.TrackTime = Random.value * ret.AnimationEnd;

			return ret;
		}
		else
		{
			animat.state.ClearTracks();
		}

		return null;
	}
}
