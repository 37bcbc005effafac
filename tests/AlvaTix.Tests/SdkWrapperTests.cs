/*
 * Drives the Android ad-mediation and redemption services with no real SDK behind them and checks
 * that their answers come back only through the static error and success callbacks. Each test sets
 * those callbacks to append a tag and code to a shared list, makes its calls, then steps the host
 * until enough answers arrive.
 */
using System.Collections.Generic;
using System.IO;
using ByteDance.Union;
using UnityEngine;
using Xunit;

namespace AlvaTix.Tests
{
	// The wrapper's public calls run through the Android stand-in and answer through its events.
	public class SdkWrapperTests
	{
		/// <summary>
		/// Points all three host directories at one temp folder and hands back the empty list that
		/// the test's callbacks fill.
		/// </summary>
		static List<string> Start()
		{
			string dir = Path.Combine(Path.GetTempPath(), "alvatix-sdk");
			Host.Init(dir, dir, dir);
			return new List<string>();
		}

		static void StepUntil(List<string> got, int count)
		{
			// Steps at most 30 times and stops as soon as enough answers are in, so a missing
			// answer fails the assertion after it instead of hanging.
			for (int i = 0; i < 30 && got.Count < count; i++) Host.Step();
		}

		[Fact]
		public void AdLoadsAnswerNoAdThroughTheEvents()
		{
			List<string> got = Start();
			AbsMediationAdService.Mediation_RewardVideoAd_OnError = (c, m) => got.Add("reward " + c);
			AbsMediationAdService.Mediation_FullScreenVideoAd_OnError = (c, m) => got.Add("full " + c);
			AbsMediationAdService.Mediation_SplashAd_OnError = (c, m) => got.Add("splash " + c);
			AbsMediationAdService.Mediation_BannerAd_OnError = (c, m) => got.Add("banner " + c);
			var service = new AndroidMediationAdService();
			service.LoadRewardVideoAd(new LGMediationRewardVideoAdDTO { android_AdId = "r" });
			service.LoadFullScreenVideoAd(new LGMediationFullScreenVideoAdDTO { android_AdId = "f" });
			service.LoadSplashAd(new LGMediationSplashAdDTO { android_AdId = "s" });
			service.LoadBannerAd(new LGMediationBannerAdDTO { android_AdId = "b" });
			// Nothing is answered during the load calls themselves; answers arrive only once the
			// host is stepped.
			Assert.Empty(got);
			StepUntil(got, 4);
			// Sorted because the four answers may arrive in any order.
			got.Sort();
			Assert.Equal(new[] { "banner 20001", "full 20001", "reward 20001", "splash 20001" }, got);
		}

		[Fact]
		public void RedemptionCodesAreRefusedThroughTheEvents()
		{
			List<string> got = Start();
			AbsRedemptonService.Redemption_Inquire_OnFail = (c, m) => got.Add("inquire " + c);
			AbsRedemptonService.Redemption_Confirm_OnFail = (c, m) => got.Add("confirm " + c);
			// Success handlers are set too, so an unexpected success adds an "ok" entry and fails
			// the comparison.
			AbsRedemptonService.Redemption_Inquire_OnSuccess = s => got.Add("inquire ok");
			AbsRedemptonService.Redemption_Confirm_OnSuccess = s => got.Add("confirm ok");
			var service = new AndroidRedemptionService();
			service.InquireRedeemCode("ABC123");
			service.ConfirmRedeemCode("ABC123");
			StepUntil(got, 2);
			got.Sort();
			Assert.Equal(new[] { "confirm 1001", "inquire 1001" }, got);
		}
	}
}
