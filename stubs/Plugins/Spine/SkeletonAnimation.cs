// Stands in for spine-unity's SkeletonRenderer and SkeletonAnimation: a component holding a skeleton and an
// animation state whose tracks advance each frame by the scaled frame time times timeScale.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		public string initialSkinName;
		public Skeleton skeleton = new Skeleton();

		protected virtual void Awake()
		{
			if (skeleton.Skin == null && !string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
				skeleton.SetSkin(initialSkinName);
		}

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

		protected virtual void Update() { state.Update(Time.deltaTime * timeScale); }
	}
}
