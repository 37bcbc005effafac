/*
 * Manages the UI panel around a match. Awake finds the HomeManager at the scene root. doStart
 * shows the loading bar and resets skill slots, markers, map children, score boxes and the camera
 * distance. Then doLoadGame or doLoadGameReconnect runs a coroutine that instantiates a game
 * prefab chosen from HomeManager state, reports progress to the bar, sets up the pool over later
 * frames and starts MainGameManager with HomeManager's player data. doStart must run before
 * updatePro, because doStart caches the bar Image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

namespace AlvaTix
{

	public class UIPanelMgr : MonoBehaviour {

		HomeManager mainGameManager;
		public float iOldPro;
		Image loading;
		int iLoadPro = 0;
		void Awake()
		{
			// The leading slash makes Find look up a root object named HomeManager, not a child of
			// this panel.
			mainGameManager = transform.Find ("/HomeManager").GetComponent<HomeManager>();
		}
		void Update(){
		}
		//重新开始
		public void doStart()
		{
			loading = transform.Find ("Loading/bar_bg/bar").GetComponent<Image> ();
			transform.Find ("Loading").gameObject.SetActive (true);
			transform.Find ("fhLayer").gameObject.SetActive (false);
			transform.Find ("wenzibg").gameObject.SetActive (false);
			transform.Find ("Help1").gameObject.SetActive (false);

			Transform iconTrans;
			// Each of the four skill slots is shown with its button disabled and its Icon child
			// destroyed; slot 4 is then hidden again below.
			for (int i = 0; i < 4; i++) {
				transform.Find ("Skill" + (i + 1)).gameObject.SetActive (true);
				iconTrans = transform.Find ("Skill" + (i + 1) + "/Icon");
				transform.Find ("Skill" + (i + 1)).GetComponent<Button> ().enabled=false;
				if (iconTrans != null) {
					Destroy (iconTrans.gameObject);
				}
			}
			transform.Find ("Skill"+4).gameObject.SetActive (false);


			transform.Find ("UI/sell").gameObject.SetActive (false);
			transform.Find ("SkillNo").gameObject.SetActive (false);
			transform.Find ("UI/bullet").gameObject.SetActive (false);
			transform.Find ("Liansha").gameObject.SetActive (false);

			transform.Find ("JuexingTest").gameObject.SetActive (false);
			
			//PlayerUI移除
			for(int i=transform.childCount;i>0;i--)
			{
				Transform trans=transform.GetChild(i-1);
				if(trans.name.Equals("Role/PlayerUI"))
				{
					Destroy(trans.gameObject);				}
				else if(trans.name.Equals("Role/RemindQicheng"))
				{
					Destroy(trans.gameObject);
				}
			}

			// The sell icons are numbered 50 to 54, five in all.
			for(int i=50;i<55;i++)
			{
				transform.Find ("UI/sell/icon"+i).gameObject.SetActive (false);
			}
			Transform tfMap = transform.Find ("Map");
			// Only Map children whose name contains "Map" are kept; every other child is
			// destroyed.
			for (int i = tfMap.childCount - 1; i >= 0; i--) {
				if (tfMap.GetChild (i).name.IndexOf ("Map") == -1) {
					Destroy (tfMap.GetChild (i).gameObject);
				}
			}
			transform.Find ("SkillChose").gameObject.SetActive (false);
			transform.Find ("SkillSelected/remind").gameObject.SetActive (false);
			for (int i = 0; i < 5; i++) {
				transform.Find ("SkillSelected/icon"+(i+1)+"/icon").gameObject.SetActive (false);
			}
			// The three score boxes are restacked 60 units apart at x 22.4: y 60, 0 and -60.
			transform.Find ("Score/kuang1").transform.localPosition = new Vector3 (22.4f, 60f);
			transform.Find ("Score/kuang2").transform.localPosition = new Vector3 (22.4f, 0f);
			transform.Find ("Score/kuang3").transform.localPosition = new Vector3 (22.4f, -60f);

			//单屏
			CameFollow camTemp = GameObject.Find ("Main Camera").GetComponent<CameFollow> ();
			// Setting both toDist and dist to 45 puts the camera at that distance at once, without
			// easing to it.
			camTemp.toDist = 45f;
			camTemp.dist = 45f;
		}
	
		/// <summary>
		/// Progress never moves backwards. For example, if iOldPro is 0.3, updatePro(0.15) keeps
		/// the bar at 0.3.
		/// </summary>
		public void updatePro(float fAmout)
		{
			if (fAmout > iOldPro) {
				iOldPro = fAmout;
			}
			loading.fillAmount = iOldPro;
		}
		/// <summary>
		/// bHelp picks tempMainGame1. Otherwise iNowMapNum 0, 1 or 2 picks a prefab, and any other
		/// value leaves gamePanel as it was.
		/// </summary>
		IEnumerator LoadGame()
		{
			if(mainGameManager.bHelp)
			{
				mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGame1,Vector3.zero,mainGameManager.tempMainGame1.transform.rotation);
			}
			else
			{
				if(mainGameManager.iNowMapNum == 0)
				{
					mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGame,Vector3.zero,mainGameManager.tempMainGame.transform.rotation);
				}
				else if(mainGameManager.iNowMapNum == 1)
				{
					// The rotation comes from tempMainGame even though tempMainGamexx1 is
					// instantiated.
					mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGamexx1,Vector3.zero,mainGameManager.tempMainGame.transform.rotation);
				}
				else if(mainGameManager.iNowMapNum == 2)
				{
					mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGamexx2,Vector3.zero,mainGameManager.tempMainGame.transform.rotation);
				}
			}
			mainGameManager.gamePanel.transform.parent=transform.parent;
			mainGameManager.gamePanel.name="MainGame";
			iLoadPro++;
			updatePro (0.15f);
			// Each yield ends the frame here, so the bar update is drawn before the pool setup and
			// the game start that follow.
			yield return null;
			AppFacade.panelMgr.initPool (mainGameManager.gamePanel.transform);
			yield return null;
			MainGameManager tMain = mainGameManager.gamePanel.GetComponent<MainGameManager> ();
			tMain.iMyTeam = mainGameManager.iMyTeam;
			// The panel is activated before initGameWithPlayer, so the game starts on an active
			// object.
			mainGameManager.gamePanel.gameObject.SetActive (true);
			tMain.initGameWithPlayer (mainGameManager.playerList, mainGameManager.iRandomKey, mainGameManager.iGameSort,mainGameManager.iNowMapNum,mainGameManager.warNetWorkManager, bLocalGame);
			// The main camera's AudioListener is turned off once the game is running.
			Camera.main.GetComponent<AudioListener> ().enabled = false;
			AppDelegate.sharedApplication ().bInGame = true;

			AppFacade.musicMgr.PlayBacksound(MusicManager.BGM,true);
		}
		/// <summary>
		/// Runs the same steps as LoadGame and reads the same HomeManager state.
		/// </summary>
		IEnumerator LoadGameByReconnect()
		{
			if(mainGameManager.bHelp)
			{
				mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGame1,Vector3.zero,mainGameManager.tempMainGame1.transform.rotation);
			}
			else
			{
				if(mainGameManager.iNowMapNum == 0)
				{
					mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGame,Vector3.zero,mainGameManager.tempMainGame.transform.rotation);
				}
				else if(mainGameManager.iNowMapNum == 1)
				{
					mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGamexx1,Vector3.zero,mainGameManager.tempMainGame.transform.rotation);
				}
				else if(mainGameManager.iNowMapNum == 2)
				{
					mainGameManager.gamePanel=Instantiate(mainGameManager.tempMainGamexx2,Vector3.zero,mainGameManager.tempMainGame.transform.rotation);
				}
			}
			mainGameManager.gamePanel.transform.parent=transform.parent;
			mainGameManager.gamePanel.name="MainGame";
			iLoadPro++;
			updatePro (0.15f);
			yield return null;
			AppFacade.panelMgr.initPool (mainGameManager.gamePanel.transform);
			yield return null;
			MainGameManager tMain = mainGameManager.gamePanel.GetComponent<MainGameManager> ();
			tMain.iMyTeam = mainGameManager.iMyTeam;
			mainGameManager.gamePanel.gameObject.SetActive (true);
			tMain.initGameWithPlayer (mainGameManager.playerList, mainGameManager.iRandomKey, mainGameManager.iGameSort,mainGameManager.iNowMapNum,mainGameManager.warNetWorkManager, bLocalGame);
			Camera.main.GetComponent<AudioListener> ().enabled = false;
			AppDelegate.sharedApplication ().bInGame = true;

			AppFacade.musicMgr.PlayBacksound(MusicManager.BGM,true);
		}
		private bool bLocalGame;
		public void doLoadGame(bool bLocal = false)
		{
			// bLocalGame is stored before the coroutine starts because the coroutine passes it on
			// to initGameWithPlayer.
			bLocalGame = bLocal;
			StartCoroutine ("LoadGame");
		}
		public void doLoadGameReconnect(bool bLocal = false)
		{
			bLocalGame = bLocal;
			StartCoroutine ("LoadGameByReconnect");
		}
		/// <summary>
		/// Repeats part of doStart's cleanup: skill icons, PlayerUI children and map children not
		/// named Map, without touching the other panels.
		/// </summary>
		public void doDesPanelMgr()
		{
			Transform iconTrans;
			for (int i = 0; i < 4; i++) {
				transform.Find ("Skill" + (i + 1)).gameObject.SetActive (true);
				iconTrans = transform.Find ("Skill" + (i + 1) + "/Icon");
				transform.Find ("Skill" + (i + 1)).GetComponent<Button> ().enabled=false;
				if (iconTrans != null) {
					Destroy (iconTrans.gameObject);
				}
			}

			//PlayerUI移除
			for(int i=transform.childCount;i>0;i--)
			{
				Transform trans=transform.GetChild(i-1);
				if(trans.name.Equals("Role/PlayerUI"))
				{
					Destroy(trans.gameObject);				}
			}

			Transform tfMap = transform.Find ("Map");
			for (int i = tfMap.childCount - 1; i >= 0; i--) {
				if (tfMap.GetChild (i).name.IndexOf ("Map") == -1) {
					Destroy (tfMap.GetChild (i).gameObject);
				}
			}
		}
	}
}
