// Stands in for the Spine runtime (namespace Spine): skeleton skins and the animation state's tracks. There is no
// skeleton data here, so every named animation lasts DefaultDuration seconds and the empty animation none.
using System.Collections.Generic;

namespace Spine
{
	public class Skin
	{
		public string Name { get; private set; }
		public Skin(string name) { Name = name; }
	}

	public class Skeleton
	{
		public Skin Skin { get; set; }

		public void SetSkin(string skinName) { Skin = string.IsNullOrEmpty(skinName) ? null : new Skin(skinName); }
		public void SetToSetupPose() { }
		public void SetSlotsToSetupPose() { }
	}

	public class Animation
	{
		public float Duration { get; private set; }
		public Animation(float duration) { Duration = duration; }
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public float TrackTime { get; set; }
		public float AnimationEnd { get; set; }
	}

	public class AnimationState
	{
		public const float DefaultDuration = 1f;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		TrackEntry set(int trackIndex, Animation anim)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			return tracks[trackIndex] = new TrackEntry { Animation = anim, AnimationEnd = anim.Duration };
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return set(trackIndex, new Animation(DefaultDuration));
		}

		public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			return set(trackIndex, new Animation(0f));
		}


		public void ClearTracks() { tracks.Clear(); }
	}
}
