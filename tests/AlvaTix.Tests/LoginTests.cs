extern alias server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AlvaTix.Tests
{
	/// <summary>
	/// The login scene: start-up and update check, resource update, notice, guest / quick / account login,
	/// register and logout.
	/// </summary>
	public class LoginTests
	{
		const string Toast = "Canvas/Info_Remind/info_con";

		// A new device gets the first-run settings, passes the update check, connects and is offered Login and Youke.
		[Fact]
		public void StartUpOnNewDeviceOffersLoginAndGuest()
		{
			using (var g = new Game())
			{
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
				Assert.True(g.Shown("Canvas/Login"));
				Assert.False(g.Shown("Canvas/Start") || g.Shown("Canvas/Zhuxiao") || g.Shown("Canvas/GameApplyDialog"));
				Assert.Equal(new[] { 1, 1, 1, 1, 0, 0, 0, 1 }, Array.ConvertAll(new[] { "First3", "Set1", "Set2", "Set3", "Set4", "Set5", "Set6", "Set7" }, PlayerPrefs.GetInt));
			}
		}

		// The version page's refusals and a web server that does not answer each end in their dialog; agree quits,
		// except on a new version, where it opens the download page.
		[Theory]
		[InlineData(2, 0, false, "当前服务器维护中,请稍后再试。", true)]
		[InlineData(3, 0, false, "测试已结束,当前服务器已关闭。", true)]
		[InlineData(0, 0, false, "当前有新的版本,点击更新。", false)]
		[InlineData(1, 1, false, "当前有新的版本,点击更新。", false)]
		[InlineData(1, 0, true, "检查更新失败,点击确定重试。", true)]
		public void UpdateCheckRefusalShowsDialog(int canConnect, int force, bool webDown, string text, bool quits)
		{
			using (var g = new Game(o => { o.CanConnect = canConnect; o.ForceUpdate = force; }))
			{
				if (webDown) g.Server.Web.Stop();
				g.Until(() => g.Shown("Canvas/GameApplyDialog"), what: "the dialog");
				Assert.Equal(text, g.Text("Canvas/GameApplyDialog/name"));
				g.Click("Canvas/GameApplyDialog/agree");
				Assert.Equal(quits, Host.QuitRequested);
				Assert.False(g.Shown("Canvas/Youke") || g.Shown("Canvas/Start"));
			}
		}

		// A newer resource version downloads the listed files; the next start fetches only those whose MD5 differs.
		[Fact]
		public void ResourceUpdateDownloadsListedFilesAndSkipsMatchingOnes()
		{
			string dir = Path.Combine(Path.GetTempPath(), "alvatix-upd-" + Guid.NewGuid().ToString("N"));
			string served = Path.Combine(dir, "tower", "res1", "5");
			Directory.CreateDirectory(Path.Combine(served, "sub"));
			File.WriteAllText(Path.Combine(served, "a.txt"), "one");
			File.WriteAllText(Path.Combine(served, "sub", "b.txt"), "two");
			File.WriteAllText(Path.Combine(served, "update_xml.txt"), "name,md5,kb\na.txt," + Md5("one") + ",1\nsub/b.txt," + Md5("two") + ",1\n");
			Action<server::AlvaTix.Server.ServerOptions> cfg = o => { o.ResourceVersion = 5; o.UpdateDir = dir; };
			try
			{
				var g = new Game(cfg);
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
				Assert.Equal("one", File.ReadAllText(Path.Combine(g.Data, "res", "a.txt")));
				Assert.Equal("two", File.ReadAllText(Path.Combine(g.Data, "res", "sub", "b.txt")));
				Assert.Equal(5, PlayerPrefs.GetInt("_VERSION"));

				// a.txt changes on the server under the same MD5 (so a download would show), b.txt is spoilt here
				File.WriteAllText(Path.Combine(served, "a.txt"), "new");
				File.WriteAllText(Path.Combine(g.Data, "res", "sub", "b.txt"), "bad");
				g = Restart(g, cfg);
				using (g)
				{
					g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons after the second start");
					Assert.Equal("one", File.ReadAllText(Path.Combine(g.Data, "res", "a.txt")));
					Assert.Equal("two", File.ReadAllText(Path.Combine(g.Data, "res", "sub", "b.txt")));
				}
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		// The first connection shows the server notice; web/close hides it.
		[Fact]
		public void NoticeShownOnFirstConnectAndClosed()
		{
			using (var g = new Game())
			{
				g.Until(() => g.Shown("Canvas/web") && g.Text("Canvas/web/Text") != "", what: "the notice");
				Assert.Equal(g.Server.State.Notice, g.Text("Canvas/web/Text"));
				g.Click("Canvas/web/close");
				Assert.False(g.Shown("Canvas/web"));
			}
		}

		// Youke logs the device in (a new guest account) and loads the lobby.
		[Fact]
		public void GuestLoginCreatesDeviceAccountAndLoadsLobby()
		{
			using (var g = new Game())
			{
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
				int before = g.Server.State.Accounts.Count;
				g.Click("Canvas/Youke");
				g.Until(() => LobbyAsked(g), what: "the lobby");
				Assert.Equal(before + 1, g.Server.State.Accounts.Count);
				Assert.NotNull(g.Server.Lobby.FindSession(DeviceAccount(g).PlayerId));
				Assert.Equal(1, PlayerPrefs.GetInt("BLOGINED"));
			}
		}

		// After a guest login the next start offers Start and Zhuxiao; Start logs the same device in again.
		[Fact]
		public void QuickStartLogsInStoredDevice()
		{
			var g = new Game();
			g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
			g.Click("Canvas/Youke");
			g.Until(() => LobbyAsked(g), what: "the lobby");
			using (g = Restart(g))
			{
				g.Until(() => g.Shown("Canvas/Start"), what: "the Start button");
				Assert.True(g.Shown("Canvas/Zhuxiao"));
				Assert.False(g.Shown("Canvas/Login") || g.Shown("Canvas/Youke"));
				g.Click("Canvas/Start");
				g.Until(() => LobbyAsked(g), what: "the lobby");
				Assert.NotNull(g.Server.Lobby.FindSession(DeviceAccount(g).PlayerId));
			}
		}

		// Start with a stored account logs that account in (60005); if the server refuses it, the account is
		// forgotten and Login / Youke come back.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void QuickStartWithStoredAccount(bool passwordChanged)
		{
			Game g = new Game();
			LogInAccount(g, "tester01", "secret01");
			using (g = Restart(g))
			{
				if (passwordChanged) g.Server.State.FindByAccountName("tester01").Password = "changed1";
				g.Until(() => g.Shown("Canvas/Start"), what: "the Start button");
				g.Click("Canvas/Start");
				if (!passwordChanged)
				{
					g.Until(() => LobbyAsked(g), what: "the lobby");
					Assert.NotNull(g.Server.Lobby.FindSession(10001));
					return;
				}
				g.Until(() => g.Text(Toast) == "登录验证错误,请稍后重试", what: "the refusal");
				Assert.True(g.Shown("Canvas/Login") && g.Shown("Canvas/Youke"));
				Assert.False(g.Shown("Canvas/Start") || LobbyAsked(g));
				Assert.Equal("", PlayerPrefs.GetString("USEERNAME"));
				Assert.Equal(0, PlayerPrefs.GetInt("B_BY_ACCTOUNT"));
			}
		}

		// A client whose version the server no longer takes is told so and sent back to a fresh login scene.
		[Fact]
		public void StaleVersionReturnsToLoginScene()
		{
			using (var g = new Game(o => o.AppVersion = 14))
			{
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons");
				g.Click("Canvas/Youke");
				g.Until(() => g.Text(Toast) == "版本号异常", what: "the version error after the reload");
				g.Until(() => g.Shown("Canvas/Youke"), what: "the login buttons again");
				Assert.False(LobbyAsked(g));
			}
		}

		// Login opens the panel, its login tab with the right account and password enters the lobby and stores the account.
		[Fact]
		public void AccountLoginStoresAccountAndLoadsLobby()
		{
			using (var g = new Game())
			{
				LogInAccount(g, "tester01", "secret01");
				Assert.NotNull(g.Server.Lobby.FindSession(10001));
				Assert.Equal("tester01", PlayerPrefs.GetString("USEERNAME"));
				Assert.Equal(1, PlayerPrefs.GetInt("B_BY_ACCTOUNT"));
			}
		}

		// Too short an account or password is refused before sending; a wrong password by the server.
		[Theory]
		[InlineData("test1", "secret01", "账号长度为6-10")]
		[InlineData("tester01", "secr1", "密码长度为6-10")]
		[InlineData("tester01", "wrong001", "账号或密码错误")]
		public void AccountLoginRefusals(string account, string password, string toast)
		{
			using (var g = new Game())
			{
				OpenPanel(g);
				g.Click("Canvas/RegPanel/Toggle/Toggle1");
				g.Type("Canvas/RegPanel/Login/Account", account);
				g.Type("Canvas/RegPanel/Login/Password", password);
				g.Click("Canvas/RegPanel/Sure");
				g.Until(() => g.Text(Toast) == toast, what: toast);
				g.Wait(0.3);
				Assert.True(g.Shown("Canvas/RegPanel"));
				Assert.False(LobbyAsked(g));
			}
		}

		// A new device opens the register tab; a valid form creates the account and enters the lobby.
		[Fact]
		public void RegisterCreatesAccountAndLoadsLobby()
		{
			using (var g = new Game())
			{
				OpenPanel(g);
				Assert.True(g.Shown("Canvas/RegPanel/Zhuce"));
				Assert.False(g.Shown("Canvas/RegPanel/Login"));
				FillRegister(g, "newuser1", "pass1234", "pass1234", "李四", "44030419851231002x");
				g.Click("Canvas/RegPanel/Sure");
				g.Until(() => LobbyAsked(g), what: "the lobby");
				Assert.Equal("注册成功", g.Text(Toast));
				var a = g.Server.State.FindByAccountName("newuser1");
				Assert.Equal(("pass1234", "44030419851231002x", "李四"), (a.Password, a.IdCard, a.RealName));
				Assert.NotNull(g.Server.Lobby.FindSession(a.PlayerId));
				Assert.Equal("newuser1", PlayerPrefs.GetString("USEERNAME"));
			}
		}

		// The form's checks in order (passwords, name, ID card: check digit, province, date), then a taken name.
		[Theory]
		[InlineData("newuser1", "pass1234", "pass4321", "李四", "44030419851231002x", "两次输入密码不同")]
		[InlineData("newuser1", "pass1234", "pass1234", "", "44030419851231002x", "姓名格式错误")]
		[InlineData("newuser1", "pass1234", "pass1234", "李四", "440304198512310021", "身份证验证错误")]
		[InlineData("newuser1", "pass1234", "pass1234", "李四", "990304198512310026", "身份证验证错误")]
		[InlineData("newuser1", "pass1234", "pass1234", "李四", "440304198502300020", "身份证验证错误")]
		[InlineData("tester01", "pass1234", "pass1234", "李四", "44030419851231002x", "用户名已存在")]
		public void RegisterRefusals(string account, string password, string again, string name, string idCard, string toast)
		{
			using (var g = new Game())
			{
				OpenPanel(g);
				FillRegister(g, account, password, again, name, idCard);
				g.Click("Canvas/RegPanel/Sure");
				g.Until(() => g.Text(Toast) == toast, what: toast);
				g.Wait(0.3);
				Assert.True(g.Shown("Canvas/RegPanel"));
				Assert.Equal(account == "tester01" ? 1 : 0, g.Server.State.Accounts.FindAll(a => a.AccountName == account).Count);
				Assert.False(LobbyAsked(g));
			}
		}

		// Zhuxiao forgets the stored account; Youke then logs the device in, not the account.
		[Fact]
		public void LogoutForgetsStoredAccount()
		{
			Game g = new Game();
			LogInAccount(g, "tester01", "secret01");
			using (g = Restart(g))
			{
				g.Until(() => g.Shown("Canvas/Zhuxiao"), what: "the Zhuxiao button");
				g.Click("Canvas/Zhuxiao");
				Assert.True(g.Shown("Canvas/Login") && g.Shown("Canvas/Youke"));
				Assert.False(g.Shown("Canvas/Start") || g.Shown("Canvas/Zhuxiao"));
				Assert.Equal("", PlayerPrefs.GetString("USEERNAME"));
				g.Click("Canvas/Youke");
				g.Until(() => LobbyAsked(g), what: "the lobby");
				Assert.Null(g.Server.Lobby.FindSession(10001));
				Assert.NotNull(g.Server.Lobby.FindSession(DeviceAccount(g).PlayerId));
			}
		}

		// ---------- helpers ----------

		// Scene 1 became active, or the login scene asked for it.
		static bool LobbyAsked(Game g)
		{
			if (SceneManager.GetActiveScene().buildIndex == 1) return true;
			GameObject canvas = g.Find("Canvas");
			LoginManager lm = canvas == null ? null : canvas.GetComponent<LoginManager>();
			return lm != null && lm.async != null;
		}

		static server::AlvaTix.Server.Account DeviceAccount(Game g)
		{
			return g.Server.State.FindByDevice(SystemInfo.deviceUniqueIdentifier);
		}

		static void OpenPanel(Game g)
		{
			g.Until(() => g.Shown("Canvas/Login"), what: "the Login button");
			g.Click("Canvas/Login");
			Assert.True(g.Shown("Canvas/RegPanel"));
		}

		static void LogInAccount(Game g, string account, string password)
		{
			OpenPanel(g);
			g.Click("Canvas/RegPanel/Toggle/Toggle1");
			g.Type("Canvas/RegPanel/Login/Account", account);
			g.Type("Canvas/RegPanel/Login/Password", password);
			g.Click("Canvas/RegPanel/Sure");
			g.Until(() => LobbyAsked(g), what: "the lobby");
		}

		static void FillRegister(Game g, string account, string password, string again, string name, string idCard)
		{
			g.Type("Canvas/RegPanel/Zhuce/Account", account);
			g.Type("Canvas/RegPanel/Zhuce/Password", password);
			g.Type("Canvas/RegPanel/Zhuce/PasswordAgain", again);
			g.Type("Canvas/RegPanel/Zhuce/Name", name);
			g.Type("Canvas/RegPanel/Zhuce/shenfen", idCard);
		}

		// A second start on the same device: a new game (and server) whose data folder holds the old one's files.
		static Game Restart(Game old, Action<server::AlvaTix.Server.ServerOptions> configure = null)
		{
			var g = new Game(configure);
			foreach (string f in Directory.GetFiles(old.Data, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(g.Data, Path.GetRelativePath(old.Data, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to, true);
			}
			old.Dispose();
			return g;
		}

		static string Md5(string text)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}
}
