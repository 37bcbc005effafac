// Stand-in for the Java side of the Android player: the Java classes src/ names (UnityPlayer's activity with its login, share and payment calls, the LightGame SDK's services and DTOs), answering as a phone with no ad, no payment and no valid gift code would.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
	// The Java classes there are, by their Java name.
	internal static class JavaVM
	{
		private static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();

		static JavaVM()
		{
			Add(new UnityPlayerClass());
			Add(new LGSDKClass());
			Add(new DtoClass("com.ss.union.sdk.ad_mediation.dto.LGMediationAdRewardVideoAdDTO"));
			Add(new DtoClass("com.ss.union.sdk.ad_mediation.dto.LGMediationAdFullScreenVideoAdDTO"));
			Add(new DtoClass("com.ss.union.sdk.ad_mediation.dto.LGMediationAdNativeBannerAdDTO"));
			Add(new DtoClass("com.ss.union.sdk.ad_mediation.dto.LGMediationAdSplashAdDTO"));
			Add(new DtoClass("com.ss.union.sdk.ad_mediation.dto.LGMediationAdBaseConfigAdDTO$ExpectedImageSize", "width", "height"));
		}

		private static void Add(JavaClass javaClass)
		{
			classes[javaClass.name] = javaClass;
		}

		public static JavaClass FindClass(string name)
		{
			JavaClass javaClass;
			if (!classes.TryGetValue(name, out javaClass))
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
			return javaClass;
		}
	}

	internal class JavaClass
	{
		public readonly string name;

		public JavaClass(string name)
		{
			this.name = name;
		}

		public virtual JavaObject New(object[] args)
		{
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + name + " takes " + args.Length + " arguments");
		}

		public virtual object CallStatic(string method, object[] args)
		{
			throw new AndroidJavaException("java.lang.NoSuchMethodError: static " + name + "." + method);
		}

		public virtual object GetStatic(string field)
		{
			throw new AndroidJavaException("java.lang.NoSuchFieldError: static " + name + "." + field);
		}
	}

	internal class JavaObject
	{
		public readonly JavaClass javaClass;
		public readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public JavaObject(JavaClass javaClass)
		{
			this.javaClass = javaClass;
		}

		public virtual object Call(string method, object[] args)
		{
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + javaClass.name + "." + method);
		}

		public override string ToString()
		{
			return javaClass.name + "@" + GetHashCode().ToString("x");
		}
	}

	// A plain Java data class: its constructor fills the named fields in order, Set fills any.
	internal class DtoClass : JavaClass
	{
		private readonly string[] constructorFields;

		public DtoClass(string name, params string[] constructorFields) : base(name)
		{
			this.constructorFields = constructorFields;
		}

		public override JavaObject New(object[] args)
		{
			if (args.Length != constructorFields.Length)
				return base.New(args);
			DtoObject obj = new DtoObject(this);
			for (int i = 0; i < args.Length; i++)
				obj.fields[constructorFields[i]] = args[i];
			return obj;
		}
	}

	internal class DtoObject : JavaObject
	{
		public DtoObject(JavaClass javaClass) : base(javaClass)
		{
		}

		public override object Call(string method, object[] args)
		{
			if (method == "setCurrentIsExpressAd" && args.Length == 0)
			{
				fields["isExpressAd"] = true;
				return null;
			}
			return base.Call(method, args);
		}
	}

	// com.unity3d.player.UnityPlayer: its static currentActivity is the game's activity.
	internal class UnityPlayerClass : JavaClass
	{
		private readonly GameActivity activity;

		public UnityPlayerClass() : base("com.unity3d.player.UnityPlayer")
		{
			activity = new GameActivity(new JavaClass("com.unity3d.player.UnityPlayerActivity"));
		}

		public override object GetStatic(string field)
		{
			return field == "currentActivity" ? activity : base.GetStatic(field);
		}
	}

	// The game's activity: the platform calls the game makes through it.
	internal class GameActivity : JavaObject
	{
		public GameActivity(JavaClass javaClass) : base(javaClass)
		{
		}

		public override object Call(string method, object[] args)
		{
			switch (method)
			{
				case "checkIsLogin":
					// No platform account is signed in.
					return "";
				case "getDebugInfo":
					return "0";
				case "doLogin":
					Debug.Log("Android: doLogin (no platform login screen here)");
					return null;
				case "doWxShareImage":
					Debug.Log("Android: doWxShareImage (no share sheet here)");
					return null;
				case "doRechang":
				case "doWxPay":
				case "doAliPay":
					AndroidBilling.Pay(method, args);
					return null;
				case "runOnUiThread":
					((AndroidJavaRunnable)args[0])();
					return null;
			}
			return base.Call(method, args);
		}
	}

	// The payment channels behind doRechang, doWxPay and doAliPay: a payment is not completed,
	// and the game hears HomeManager.doPayError on the next frame, as from UnitySendMessage.
	public static class AndroidBilling
	{
		// The text the game shows when a payment did not go through.
		public const string UnpaidReason = "支付未完成";

		private static bool payNext;

		// A test's own call: the next payment request (only that one) is paid, and the game hears
		// HomeManager.doPaySuccess instead. Nothing else makes a payment succeed.
		public static void PayNextForTest()
		{
			payNext = true;
		}

		internal static void Pay(string method, object[] args)
		{
			bool paid = payNext;
			payNext = false;
			// The order as the game gave it; doPaySuccess of the Android build reads its own state, not this text.
			string order = string.Join("|", args);
			Debug.Log("Android: " + method + "(" + order + ") " + (paid ? "paid" : "not paid"));
			AndroidFrameQueue.Post(() =>
			{
				GameObject home = GameObject.Find("HomeManager");
				if (home == null)
				{
					Debug.LogError("SendMessage: object HomeManager not found!");
					return;
				}
				if (paid)
					home.SendMessage("doPaySuccess", order);
				else
					home.SendMessage("doPayError", UnpaidReason);
			});
		}
	}

	// com.ss.union.game.sdk.LGSDK: the LightGame SDK's service getters.
	internal class LGSDKClass : JavaClass
	{
		private readonly JavaObject mediationAdService = new MediationAdService(new JavaClass("com.ss.union.sdk.ad_mediation.LGMediationAdService"));
		private readonly JavaObject redemptionService = new RedemptionService(new JavaClass("com.ss.union.sdk.redeemcode.LGRedemptionService"));

		public LGSDKClass() : base("com.ss.union.game.sdk.LGSDK")
		{
		}

		public override object CallStatic(string method, object[] args)
		{
			if (method == "getMediationAdService")
				return mediationAdService;
			if (method == "getRedemptionService")
				return redemptionService;
			return base.CallStatic(method, args);
		}
	}

	// No ad is to be had: every load answers onError(code, message) to its listener, later.
	internal class MediationAdService : JavaObject
	{
		public const int NoAdCode = 20001;
		public const string NoAdMessage = "暂无广告";

		public MediationAdService(JavaClass javaClass) : base(javaClass)
		{
		}

		public override object Call(string method, object[] args)
		{
			switch (method)
			{
				case "loadRewardVideoAd":
				case "loadFullScreenVideoAd":
				case "loadSplashAd":
				case "loadBannerAd":
					// (activity, dto, listener)
					AndroidJavaProxy listener = (AndroidJavaProxy)args[2];
					AndroidFrameQueue.Post(() => listener.Invoke("onError", new object[] { NoAdCode, NoAdMessage }));
					return null;
			}
			return base.Call(method, args);
		}
	}

	// No gift code is known: inquiries and confirmations answer onFail(code, message), later.
	internal class RedemptionService : JavaObject
	{
		public const int UnknownCode = 1001;
		public const string UnknownMessage = "兑换码无效";

		public RedemptionService(JavaClass javaClass) : base(javaClass)
		{
		}

		public override object Call(string method, object[] args)
		{
			switch (method)
			{
				case "inquireRedeemCode":
				case "confirmRedeemCode":
					// (code, callback)
					AndroidJavaProxy callback = (AndroidJavaProxy)args[1];
					AndroidFrameQueue.Post(() => callback.Invoke("onFail", new object[] { UnknownCode, UnknownMessage }));
					return null;
			}
			return base.Call(method, args);
		}
	}

	// Where the Java side's answers wait: each runs in the Update of a frame after the one it was
	// posted in (a hidden object kept across scene loads, made again after the host resets the
	// engine). The ad stand-ins of the Plugins assembly use it too.
	internal sealed class AndroidFrameQueue : MonoBehaviour
	{
		private static AndroidFrameQueue runner;
		private static int endedFrames;
		private static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		internal static void Post(Action action)
		{
			if (runner == null)
			{
				// A new engine: what the old one had queued goes with it.
				queue.Clear();
				GameObject go = new GameObject("AndroidFrameQueue");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<AndroidFrameQueue>();
			}
			queue.Add(new KeyValuePair<int, Action>(endedFrames, action));
		}

		private void Update()
		{
			List<KeyValuePair<int, Action>> due = queue.FindAll(entry => entry.Key < endedFrames);
			queue.RemoveAll(entry => entry.Key < endedFrames);
			foreach (KeyValuePair<int, Action> entry in due)
				entry.Value();
		}

		private void LateUpdate()
		{
			endedFrames++;
		}
	}
}
