// Stand-in for the Pangle-style ad SDK under ByteDance.Union that src/AlvaTix/MyVideoAdHelper uses: no ad is to be had, so every load answers OnError on a later frame, unless a test's own call asks for one ad.
using UnityEngine;

namespace ByteDance.Union
{
	public static class SDK
	{
		public const int NoAdCode = 20001;
		public const string NoAdMessage = "no ad";

		private static bool playNextAd;

		public static AdNative CreateAdNative()
		{
			return new AdNative();
		}

		public static void RequestPermissionIfNecessary()
		{
			// Nothing to ask: this machine grants the stand-in whatever it would need.
		}

		// A test's own call: the next reward video load (only that one) succeeds, and showing its
		// ad plays it to the end: shown, completed with the reward verified, closed, each on a
		// later frame. Nothing else makes an ad load.
		public static void PlayNextAdForTest()
		{
			playNextAd = true;
		}

		internal static bool TakeNextAd()
		{
			bool play = playNextAd;
			playNextAd = false;
			return play;
		}
	}

	public class AdNative
	{
		internal AdNative()
		{
		}

		public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
		{
			if (SDK.TakeNextAd())
			{
				RewardVideoAd ad = new RewardVideoAd(adSlot);
				AndroidFrameQueue.Post(() =>
				{
					listener.OnRewardVideoAdLoad(ad);
					listener.OnRewardVideoCached();
				});
			}
			else
			{
				AndroidFrameQueue.Post(() => listener.OnError(SDK.NoAdCode, SDK.NoAdMessage));
			}
		}
	}

	public enum AdOrientation
	{
		Horizontal = 2
	}

	public class AdSlot
	{
		internal string codeId;
		internal string rewardName;
		internal int rewardAmount;

		public class Builder
		{
			private readonly AdSlot slot = new AdSlot();

			public Builder SetCodeId(string codeId)
			{
				slot.codeId = codeId;
				return this;
			}

			public Builder SetSupportDeepLink(bool support)
			{
				return this;
			}

			public Builder SetImageAcceptedSize(int width, int height)
			{
				return this;
			}

			public Builder SetExpressViewAcceptedSize(float width, float height)
			{
				return this;
			}

			public Builder SetRewardName(string name)
			{
				slot.rewardName = name;
				return this;
			}

			public Builder SetRewardAmount(int amount)
			{
				slot.rewardAmount = amount;
				return this;
			}

			public Builder SetUserID(string userId)
			{
				return this;
			}

			public Builder SetMediaExtra(string extra)
			{
				return this;
			}

			public Builder SetOrientation(AdOrientation orientation)
			{
				return this;
			}

			public AdSlot Build()
			{
				return slot;
			}
		}
	}

	public class RewardVideoAd
	{
		private readonly AdSlot slot;
		private IRewardAdInteractionListener listener;
		private bool shown;

		internal RewardVideoAd(AdSlot slot)
		{
			this.slot = slot;
		}

		public bool IsDownloaded { get; set; }

		public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
		{
			this.listener = listener;
		}

		// Plays once: shown, then completed with the reward verified, then closed, a frame apart.
		public void ShowRewardVideoAd()
		{
			if (shown)
			{
				Debug.LogError("RewardVideoAd " + slot.codeId + " was already shown");
				return;
			}
			shown = true;
			AndroidFrameQueue.Post(() =>
			{
				listener.OnAdShow();
				AndroidFrameQueue.Post(() =>
				{
					listener.OnVideoComplete();
					listener.OnRewardVerify(true, slot.rewardAmount, slot.rewardName);
					AndroidFrameQueue.Post(() => listener.OnAdClose());
				});
			});
		}
	}

	// The express kind of reward ad; the stand-in never loads one.
	public class ExpressRewardVideoAd : RewardVideoAd
	{
		internal ExpressRewardVideoAd(AdSlot slot) : base(slot)
		{
		}
	}

	public interface IRewardVideoAdListener
	{
		void OnError(int code, string message);

		void OnRewardVideoAdLoad(RewardVideoAd ad);

		void OnRewardVideoCached();
	}

	public interface IRewardAdInteractionListener
	{
		void OnAdShow();

		void OnAdClose();

		void OnVideoComplete();

		void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
	}
}
