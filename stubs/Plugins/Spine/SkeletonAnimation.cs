// Stands in for spine-unity's SkeletonRenderer and SkeletonAnimation: a component holding a skeleton and an
// animation state.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		public string initialSkinName;
		public Skeleton skeleton = new Skeleton();

		public virtual void ClearState() { skeleton.SetToSetupPose(); }
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public AnimationState state = new AnimationState();
		public float timeScale = 1f;

		public override void ClearState()
		{
			base.ClearState();
			state.ClearTracks();
		}
	}
}
