// Stands in for Cross Platform Native Plugins (VoxelBusters.NativePlugins): rate-my-app asks its delegate, then
// logs the native review popup it would show.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public interface IRateMyAppDelegate
	{
		bool CanShowRateMyAppDialog();
		void OnBeforeShowingRateMyAppDialog();
	}

	public class RateMyApp
	{
		IRateMyAppDelegate del;

		public IRateMyAppDelegate Delegate { set { del = value; } }

		public void AskForReview()
		{
			if (del != null && !del.CanShowRateMyAppDialog()) return;
			if (del != null) del.OnBeforeShowingRateMyAppDialog();
			Debug.Log("NativePopup: rate this app");
		}
	}

	public class Utility
	{
		public RateMyApp RateMyApp { get; } = new RateMyApp();
	}

	public static class NPBinding
	{
		public static Utility Utility { get; } = new Utility();
	}
}
