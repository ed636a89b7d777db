// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready; a shown ad reports Finished
// at the end of the next frame, so the game waits on it as it would on a real one.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady() => true;

		public static void Show(ShowOptions options)
		{
			Console.WriteLine("[ads] showing a video ad");
			Host.AfterFrame(() => {
				Console.WriteLine("[ads] the ad finished");
				options.resultCallback?.Invoke(ShowResult.Finished);
			});
		}
	}
}
