// Stand-in for the LightGame SDK's init settings that LoginManager builds (LightGameConfig and its Builder, LoginMode, PrivacyTime) and its log (Log.D); LightGameSDK itself is in src/ByteDance/Union, beside the callback interfaces it takes.
using UnityEngine;

namespace ByteDance.Union
{
	public static class Log
	{
		public static void D(string message)
		{
			Debug.Log("LGSDK: " + message);
		}
	}

	public class PrivacyTime
	{
		private readonly int year;
		private readonly int month;
		private readonly int day;

		public PrivacyTime(int year, int month, int day)
		{
			this.year = year;
			this.month = month;
			this.day = day;
		}

		public override string ToString()
		{
			return year + "-" + month + "-" + day;
		}
	}

	public class LightGameConfig
	{
		public enum LoginMode
		{
			NO_USE_LOGIN
		}

		private string appId;
		private string appName;
		private string appCompanyName;
		private PrivacyTime privacyPolicyTime;
		private PrivacyTime userAgreementTime;
		private string appCompanyRegisterAddress;
		private string channel;
		private bool isDebug;
		private LoginMode loginMode;
		private bool enableFloatBall;
		private bool showDefaultLogo;
		private bool requestNickSystem;

		public override string ToString()
		{
			return "app " + appId + " " + appName + " of " + appCompanyName + ", " + appCompanyRegisterAddress
				+ "; privacy policy " + privacyPolicyTime + ", user agreement " + userAgreementTime
				+ "; channel " + channel + ", debug " + isDebug + ", login " + loginMode
				+ ", float ball " + enableFloatBall + ", default logo " + showDefaultLogo + ", nick system " + requestNickSystem;
		}

		public class Builder
		{
			private readonly LightGameConfig config = new LightGameConfig();

			public Builder AppID(string appId)
			{
				config.appId = appId;
				return this;
			}

			public Builder AppName(string appName)
			{
				config.appName = appName;
				return this;
			}

			public Builder AppCompanyName(string companyName)
			{
				config.appCompanyName = companyName;
				return this;
			}

			public Builder AppPrivacyTime(PrivacyTime privacyPolicyTime, PrivacyTime userAgreementTime)
			{
				config.privacyPolicyTime = privacyPolicyTime;
				config.userAgreementTime = userAgreementTime;
				return this;
			}

			public Builder AppCompanyRegisterAddress(string address)
			{
				config.appCompanyRegisterAddress = address;
				return this;
			}

			public Builder Channel(string channel)
			{
				config.channel = channel;
				return this;
			}

			public Builder Debug(bool isDebug)
			{
				config.isDebug = isDebug;
				return this;
			}

			public Builder LoginMode(LightGameConfig.LoginMode mode)
			{
				config.loginMode = mode;
				return this;
			}

			public Builder EnableFloatBall(bool enable)
			{
				config.enableFloatBall = enable;
				return this;
			}

			public Builder ShowDefaultLogo(bool show)
			{
				config.showDefaultLogo = show;
				return this;
			}

			public Builder RequestNickSystem(bool request)
			{
				config.requestNickSystem = request;
				return this;
			}

			public LightGameConfig Build()
			{
				return config;
			}
		}
	}
}
