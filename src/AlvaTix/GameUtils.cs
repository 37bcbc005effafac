/*
 * Static helpers that connect game code to native platform code and handle common chores: Unix
 * time stamps, the device identifier, layer changes, screenshot capture followed by a native
 * share, and config text loading that tries the bundle loader before falling back to Resources.
 * Payment helpers pass requests to Android activity methods or to iOS in-app purchase, and each
 * request they send also sets AppDelegate's bDoReChange flag, which LoadingCs reads. The patch
 * loader and getSerVersion share the version number stored in PlayerPrefs under "_VERSION".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using IFix.Core;
using System.IO;

namespace AlvaTix {
	//调用原生方法封装类
	public class GameUtils
	{
		/// <summary>
		/// Single instance handed out by sharedUtils, created on its first call and reused after
		/// that.
		/// </summary>
		private static GameUtils utils;
		#region 调用Ios方法
		/// <summary>
		/// These externs resolve against "__Internal", the natively linked iOS player code, so they
		/// can only be called in iOS builds.
		/// </summary>
		[DllImport ("__Internal")]  
		private static extern string getIosUUID();

		[DllImport ("__Internal")]  
		private static extern string getIosVersion();
		
		[DllImport ("__Internal")]  
		private static extern string getIosOldVersion();

		[DllImport ("__Internal")]  
		private static extern void doIosWxShare();
		
		[DllImport ("__Internal")]  
		private static extern string getIosDebugInfo();

		[DllImport ("__Internal")]  
		private static extern void DoIAPBuy(string s,int i);

		[DllImport ("__Internal")]  
		private static extern void destoryIAP();

		[DllImport ("__Internal")]  
		private static extern void receiveBugSuccess();

		// 重登成功
		public static void doIosReChangeSuccess(){
		}
		#endregion
		public static void doDebug(string str){
		}

		//——获取当前系统的时间
		public static long getUnitTimeS(){
			// Seconds since the Unix epoch in UTC; Convert.ToInt64 rounds to the nearest value
			// with ties going to even, so 12.5 becomes 12 and 13.5 becomes 14.
			return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);

		}


		//——获取当前系统的时间 毫秒
		public static long getUnitTimeMS(){
			// Same as getUnitTimeS but counts milliseconds.
			return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
		}


		public static string getUUID(){
			// On Android with platform sort 2 the identifier comes from the "SUID" PlayerPrefs
			// key; every other case uses Unity's device identifier.
			if(Application.platform == RuntimePlatform.Android){
				if (Contans.I_PLATFORM_SORT == 2) {
					return PlayerPrefs.GetString ("SUID");
				} else {
					return SystemInfo.deviceUniqueIdentifier;
				}
			}
			return SystemInfo.deviceUniqueIdentifier;
		}
			
		//---修改  GameObjec的 layer
		public static void chgGameObjectLayer(GameObject go, int iLayer){
			// Walks the children depth first, but the layer of go itself is not changed.
			for(int ia = 0; ia < go.transform.childCount; ia++){
				GameObject child = go.transform.GetChild(ia).gameObject;
				child.layer = iLayer;
				if(child.transform.childCount > 0){	// 如果有 子类
					chgGameObjectLayer(child, iLayer);}

			}

		}
			
		public static void chgEffectScale(Transform go, float scaleFactor){

		}
			
		/// <summary>
		/// Runs as a coroutine. It captures an iWidth by iHeight area centred on the screen; for
		/// example, a 1920x1080 screen with an 800x600 capture gives the rect (560, 240, 800, 600).
		/// Odd differences are floored by integer division.
		/// </summary>
		public static IEnumerator CaptureCamera(int iWidth,int iHeight){
			// ReadPixels needs rendering for the frame to be complete, so the coroutine waits for
			// the end of the frame first.
			yield return new WaitForEndOfFrame();
			//获取Rect区域
			Rect rect = new Rect ((UnityEngine.Screen.width - iWidth)/2, (UnityEngine.Screen.height - iHeight)/2, iWidth, iHeight);
			Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

			yield return new WaitForEndOfFrame();

			//读取pixels并返回y轴颠倒后的颜色数组
			screenShot.ReadPixels(rect,0,0);
			screenShot.Apply();

			// Yielding the texture only makes the coroutine resume on a later frame.
			yield return screenShot;

			byte[] bytes = screenShot.EncodeToPNG();
			string sPath = Application.persistentDataPath + "/Screenshot.png";
			//如果存在截图文件
			if (File.Exists (sPath)) {
				File.Delete (sPath);
			}

			FileStream fileStream = new FileStream(sPath,FileMode.OpenOrCreate);
			fileStream.Write(bytes,0,bytes.Length);
			bytes = null;
			fileStream.Close();

			// The share is requested only after the PNG has been written and the stream closed.
			GameUtils.doWxShare ();

		}

		// 调用安卓分享
		public static void doWxShare (){
			// Uses the Android bridge, so this works only on Android.
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
			jc.GetStatic<AndroidJavaObject> ("currentActivity").Call ("doWxShareImage");
		}
		public static void setDebugStates(){
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
			string sInfo = jc.GetStatic<AndroidJavaObject> ("currentActivity").Call<string>("getDebugInfo");
			// An answer of exactly "1" turns debug on; any other string turns it off.
			if(sInfo.Equals("1")){
				Contans.B_DEBUG = true;
			}else{
				Contans.B_DEBUG = false;
			}
		}
		public static void setPlatformStates(){
		}
		public static string getTestVersion(){
			return null;
		}
		public static string getTestOldVersion(){
			return null;
		}
		/// <summary>
		/// Builds "mo", then a random number from 0 to 9999, then the seconds count, with no
		/// padding. For example, random 42 with 1700000000 seconds gives "mo421700000000".
		/// </summary>
		public static string get4399Order(){
			//获取当前时间戳
			TimeSpan ts = DateTime.Now - new DateTime (1970, 1, 1, 0, 0, 0, 0);
			//时间戳加上一段随机数，确保不会重复
			return "mo"+UnityEngine.Random.Range(0,10000)+Convert.ToInt64(ts.TotalSeconds).ToString();
		}
		public static void doPay4399(string ext){
			// The message sent to the native side is order id, player id and ext joined by dashes.
			string msg = get4399Order()+"-"+AppDelegate.sharedApplication ().homeManager.roleInfo.playerId+"-"+ext;
			int imServiceId = 0;
			string subject = "";//订单标题
			// reChangeNum chooses the amount and subject. 0 uses the current mall item's rmb and
			// diamond count. Values of 3 or less, including negatives, use 30. 4 uses 12, 5 uses
			// 10, 6 uses 30 and 7 uses 20. Values above 7 send 0 with an empty subject.
			if(AppDelegate.sharedApplication().reChangeNum == 0){
				imServiceId = AppDelegate.sharedApplication ().mallCs.rmb;
				subject = AppDelegate.sharedApplication ().mallCs.diamond+"钻石";
				Debug.LogError("当前钻石"+msg+"/"+imServiceId+"/"+subject);
			}else if(AppDelegate.sharedApplication().reChangeNum <= 3){  // 重生礼包
				imServiceId = 30;
				subject = "角色礼包";
			}else if(AppDelegate.sharedApplication().reChangeNum <= 4){// 新手礼包
				imServiceId = 12;
				subject = "新手礼包";
			}else if(AppDelegate.sharedApplication().reChangeNum == 5){// 周期卡
				imServiceId = 10;
				subject = "周卡";
			}else if(AppDelegate.sharedApplication().reChangeNum == 6){// 月卡
				imServiceId = 30;
				subject = "月卡";
			}else if(AppDelegate.sharedApplication().reChangeNum == 7){// 新英雄特惠
				imServiceId = 20;
				subject = "新英雄特惠";
			}
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
			jc.GetStatic<AndroidJavaObject> ("currentActivity").Call ("doRechang",imServiceId,msg,subject);
			// The flag is set once the request has been handed to Android; LoadingCs then allows
			// ten seconds instead of five.
			AppDelegate.sharedApplication().bDoReChange = true;
		}
		public static void doPay(int iSort, string sUid, string iPrice, string ext){
			// 1 calls doWxPay and any other value calls doAliPay; both branches set the recharge
			// flag.
			if (iSort == 1) {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
				jc.GetStatic<AndroidJavaObject> ("currentActivity").Call ("doWxPay",sUid, iPrice, ext);
				AppDelegate.sharedApplication().bDoReChange = true;
			} else {
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
				jc.GetStatic<AndroidJavaObject> ("currentActivity").Call ("doAliPay",sUid, iPrice, ext);
				AppDelegate.sharedApplication().bDoReChange = true;
			}
		}

		public static void doIOSPay(string iDiamondId){
			// On other platforms nothing happens and the flag stays unchanged.
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				GameUtils.DoIAPBuy (iDiamondId, 1);
				AppDelegate.sharedApplication ().bDoReChange = true;
			}
		}
		/// <summary>
		/// Converts the int standard date.
		/// </summary>
		/// <returns>The int standard date.</returns>
		/// <param name="d">D.</param>
		public static string ConvertIntStandardDate(double d){
			DateTime start=DateTime.MinValue;
			// Treats d as Unix seconds. The epoch is converted to local time before the seconds
			// are added.
			start= TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(d);
			return start.ToString("MM月dd日HH时mm分");
		}
		/// <summary>
		/// Loads the xml.
		/// </summary>
		/// <returns>The xml.</returns>
		/// <param name="name">Name.</param>
		public static string LoadXml(string name){
			string sbData = null;
			// The bundle copy is tried first under name plus ".xml". If there is no loader or it
			// returns null, "XML/name" is loaded from Resources without an extension.
			if (AppDelegate.sharedApplication ().bundleLoader != null) {
				sbData = AppDelegate.sharedApplication ().bundleLoader.LoadXml (name + ".xml");
			}
			if (sbData != null) {
				return sbData;
			} else {
				return (Resources.Load ("XML/" + name) as TextAsset).text;
			}
		}
		public static string LoadCsv(string name){
			string sbData = null;
			if (AppDelegate.sharedApplication ().bundleLoader != null) {
				// Asks the bundle for a ".txt" file; the Resources fallback looks in the "Csv"
				// folder.
				sbData = AppDelegate.sharedApplication ().bundleLoader.LoadXml (name + ".txt");
			}
			if (sbData != null) {
				return sbData;
			} else {
				return (Resources.Load ("Csv/" + name) as TextAsset).text;
			}
		}
		public static string LoadYAML(string name){
			string sbData = null;
			if (AppDelegate.sharedApplication ().bundleLoader != null) {
				// Same pattern as LoadXml, using ".yaml" and the "YAML" folder.
				sbData = AppDelegate.sharedApplication ().bundleLoader.LoadXml (name + ".yaml");
			}
			if (sbData != null) {
				return sbData;
			} else {
				return (Resources.Load ("YAML/" + name) as TextAsset).text;
			}
		}
		public static void loadPathInfo(){
			// The patch file name carries the stored version; for example, version 12 gives
			// "Assembly-CSharp_12.patch.bytes" under PATH_FILE.
			string sPath = Application.persistentDataPath + "/" + Contans.PATH_FILE + "/Assembly-CSharp_" + GameUtils.getSerVersion () + ".patch.bytes";
			if (File.Exists (sPath)) {
				//加载 文件
				Debug.LogError("加载了热更新代码"+sPath);
				PatchManager.Load (new FileStream (sPath, FileMode.Open));
				Debug.LogError("加载了热更新代码完成");
			} else {
				Debug.LogError("没有找到热更新代码"+GameUtils.getSerVersion ());
			}
		}
		public void doSendHtmlPost(){
		}
		public static ushort getSerVersion(){
			// PlayerPrefs returns 0 when the key is missing, and the unchecked cast wraps values
			// outside 0–65535, so 65537 becomes 1.
			return (ushort)PlayerPrefs.GetInt("_VERSION");
		}
		public static void cleanXmlCache(){
			// Drops the cached static tables of these config classes.
			BuildInfo.arrBuildInfo = null;
			EvolveCs.arrEvolveCs = null;
			GoldMallCs.arrGoldMallCs = null; 
			Other_Skill_Add.arrOtherSkillAdd = null;
			MallCs.arrMallCs = null;
			MissionCs.arrMissionCs = null;
			RandomName.arrName = null;
			RoleCs.roleCs = null;
			SkillItem.arrTable = null;
		}
		public static Transform getChInTrans(Transform ts,string name){
			// Checks only direct children, not deeper descendants, and returns the first exact
			// name match or null.
			for(int iChei = 0 ; iChei < ts.childCount; iChei++){
				Transform child = ts.GetChild (iChei);
				if (child.name.Equals (name)) {
					return child;
				}
			}
			return null;
		}
		/// <summary>
		/// Shareds the utils.
		/// </summary>
		/// <returns>封装原生方法的类 </returns>
		public static GameUtils sharedUtils(){
			if (utils == null) {
				utils = new GameUtils ();
			}
			return utils;
		}
	}
}
