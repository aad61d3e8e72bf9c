// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): prints the placement it shows and
// reports every video as watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static readonly HashSet<string> loaded = new HashSet<string>();

		public static void Load(string placementId) => loaded.Add(placementId);

		public static bool IsReady(string placementId) => loaded.Contains(placementId);

		public static void Show(string placementId, ShowOptions options = null)
		{
			loaded.Remove(placementId);
			Console.WriteLine("[Ads] " + placementId + " shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
