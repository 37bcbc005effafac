// Stand-in for the 4399 AdUnion ad SDK (platform 2): no ad is to be had, so every show answers "no ad" on a later frame.
using System;
using UnityEngine;

namespace AdUnion
{
	public class AdUnionVideo
	{
		// The code the game's callback (TopPanelManager.AdCallBack) takes as "no ad".
		public const int NoAd = 3;

		private readonly string posId;
		private readonly Action<int> callback;

		public AdUnionVideo(string posId, Action<int> callback)
		{
			this.posId = posId;
			this.callback = callback;
		}

		public void show()
		{
			Debug.Log("AdUnion: no ad for " + posId);
			AndroidFrameQueue.Post(() => callback(NoAd));
		}
	}

	public class AdUnionContext
	{
	}
}
