using System;
using System.IO;
using System.Text;
using ByteDance.Union;
using UnityEngine;

// An example of the SDK wrapper (src/ByteDance/Union) called as a game script would: loads a reward video
// ad and a banner ad, inquires and confirms the redemption code given on the command line, steps frames
// until the four answers have come through the wrapper's events and prints each as its event gave it.
// Usage: SdkWrapper CODE
static class SdkWrapper
{
	static int answers;

	static int Main(string[] args)
	{
		if (args.Length != 1) { Console.WriteLine("usage: SdkWrapper CODE"); return 2; }
		Console.OutputEncoding = Encoding.UTF8;
		// the wrapper loads no resources or scenes: one scratch folder serves for all three
		string dir = Path.Combine(Path.GetTempPath(), "alvatix-sdkwrapper");
		Host.Init(dir, dir, dir);

		AbsMediationAdService.Mediation_RewardVideoAd_OnError = (code, message) => Answer("reward video ad: error " + code + " " + message);
		AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdLoad = ad => Answer("reward video ad: loaded");
		AbsMediationAdService.Mediation_BannerAd_OnError = (code, message) => Answer("banner ad: error " + code + " " + message);
		AbsMediationAdService.Mediation_Banner_OnBannerAdLoad = ad => Answer("banner ad: loaded");
		AbsRedemptonService.Redemption_Inquire_OnSuccess = result => Answer("inquire " + args[0] + ": " + result);
		AbsRedemptonService.Redemption_Inquire_OnFail = (code, message) => Answer("inquire " + args[0] + ": fail " + code + " " + message);
		AbsRedemptonService.Redemption_Confirm_OnSuccess = result => Answer("confirm " + args[0] + ": " + result);
		AbsRedemptonService.Redemption_Confirm_OnFail = (code, message) => Answer("confirm " + args[0] + ": fail " + code + " " + message);

		var ads = new AndroidMediationAdService();
		ads.LoadRewardVideoAd(new LGMediationRewardVideoAdDTO { android_AdId = "reward" });
		ads.LoadBannerAd(new LGMediationBannerAdDTO { android_AdId = "banner" });
		var redemption = new AndroidRedemptionService();
		redemption.InquireRedeemCode(args[0]);
		redemption.ConfirmRedeemCode(args[0]);

		// the answers come in the Update of a later frame; 10 s of frames is far more than they take
		for (int i = 0; i < 600 && answers < 4; i++) Host.Step();
		if (answers < 4) Console.WriteLine("only " + answers + " of 4 answers");
		return answers < 4 ? 1 : 0;
	}

	static void Answer(string line)
	{
		answers++;
		Console.WriteLine(line);
	}
}
