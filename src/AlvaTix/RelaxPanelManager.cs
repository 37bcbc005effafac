/*
 * Shows the casual mode selection panel. Start plays a staggered jump-in animation on the three
 * mode cards. One doButton handler, chosen by the clicked object's name, handles back, the two
 * mode start buttons, and the opening and closing of their description panels. A mode start stores
 * the game type in AppDelegate, then either calls homeManager.checkInGame or opens the hero panel
 * and pushes it onto the top panel's stack.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace AlvaTix
{
	public class RelaxPanelManager : MonoBehaviour
	{
		private TopPanelManager manager;
		/// <summary>
		/// Read once when the component instance is created, before Awake. Later changes to
		/// AppDelegate's homeManager are not seen through this field.
		/// </summary>
		private HomeManager homeManager = AppDelegate.sharedApplication ().homeManager;
		void Awake ()
		{
			manager = GameObject.Find ("TopPanel").GetComponent<TopPanelManager> ();
			EventTriggerListener.Get (transform.Find ("back").gameObject).onClick = doButton;
			//打开二级菜单
			EventTriggerListener.Get (transform.Find ("Mode1/Taotai_Start").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/Qiangqi_Start").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode3/Wolf_Start").gameObject).onClick = doButton;
			//打开模式说明详情
			EventTriggerListener.Get (transform.Find ("Mode1/Taotai_Start/des_btn1").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Mode2/Qiangqi_Start/des_btn2").gameObject).onClick = doButton;
			//关闭详情界面
			EventTriggerListener.Get (transform.Find ("Taotai_des/queding1").gameObject).onClick = doButton;
			EventTriggerListener.Get (transform.Find ("Qiangqi_des/queding2").gameObject).onClick = doButton;


		}

		void Start ()
		{
			PlayJumpToAnim ();
		}

		#region  播放模式选择界面动画
		public void PlayJumpToAnim ()
		{
			PlayAnim ("Mode1", "JumpToInit");
			PlayAnim ("Mode2", "JumpToInit");
			PlayAnim ("Mode3", "JumpToInit");
			// Each card is first reset to JumpToInit, and Invoke starts the JumpTo states 0.06,
			// 0.09 and 0.12 seconds later for a cascading entry. Invoke finds the methods by name,
			// so renaming PlayJumpTo1 to PlayJumpTo3 stops the animation without any error.
			Invoke ("PlayJumpTo1", 0.06f);
			Invoke ("PlayJumpTo2", 0.09f);
			Invoke ("PlayJumpTo3", 0.12f);
		}

		private void PlayAnim (string path, string animName)
		{
			transform.Find (path).GetComponent<Animator> ().Play (animName);
		}

		private void PlayJumpTo1 ()
		{
			PlayAnim ("Mode1", "JumpTo");
		}

		private void PlayJumpTo2 ()
		{
			PlayAnim ("Mode2", "JumpTo");
		}

		private void PlayJumpTo3 ()
		{
			PlayAnim ("Mode3", "JumpTo");
		}
		#endregion

		// Update is called once per frame
		void Update ()
		{

		}

		void doButton (GameObject go)
		{
			if (go.name.Equals ("back")) {
				manager.popPanel (this.gameObject);
				// Going back also replays the home screen's jump animation.
				AppDelegate.sharedApplication ().homeManager.PlayJumpToAnim ();
                
			} else if (go.name.Equals ("Taotai_Start")) {
				// The game type is stored before the bHelp check, so it is set even when bHelp
				// stops the start.
				AppDelegate.sharedApplication ().gametype = 2;
				if (homeManager.bHelp) {
					return;
				}
				//选单机，判断一下是不是跳到防沉迷界面
				if (!homeManager.bDanji) {
					// When bDanji is false, the start goes through homeManager.checkInGame instead
					// of opening the hero panel here.
					homeManager.checkInGame ();
				}
				//选yy游戏，跳转到英雄选择界面
				else {
					PanelManager uiPanel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager");
					GameObject hero = uiPanel.InitUIPrefebByName ("Panel_HeroPanel", GameObject.Find ("Canvas").transform);
					int j = GameObject.Find ("Canvas").transform.childCount;
					// The new panel is the last child. childCount minus 4 moves it to just before
					// the last three children, so with 10 children it goes to index 6.
					hero.transform.SetSiblingIndex (j - 4);
					hero.name = "HeroPanel";
					hero.GetComponent<HeroManager> ().initByStartGame ();
					manager.pushPanel (hero);
				}

			} else if (go.name.Equals ("Qiangqi_Start")) {
				// Follows the same flow as Taotai_Start, with game type 3.
				AppDelegate.sharedApplication ().gametype = 3;
				if (homeManager.bHelp) {
					return;
				}
				//选单机，判断一下是不是跳到防沉迷界面
				if (!homeManager.bDanji) {
					homeManager.checkInGame ();
				}else {
					PanelManager uiPanel = AppFacade.Instance.GetManager<PanelManager> ("PanelManager");
					GameObject hero = uiPanel.InitUIPrefebByName ("Panel_HeroPanel", GameObject.Find ("Canvas").transform);
					int j = GameObject.Find ("Canvas").transform.childCount;
					hero.transform.SetSiblingIndex (j - 4);
					hero.name = "HeroPanel";
					hero.GetComponent<HeroManager> ().initByStartGame ();
					manager.pushPanel (hero);
				}
			} else if (go.name.Equals ("Wolf_Start")) {

			} else if (go.name.Equals ("des_btn1")) {
				// Description panels are only shown and hidden, never created or destroyed.
				transform.Find ("Taotai_des").gameObject.SetActive (true);
			} else if (go.name.Equals ("des_btn2")) {
				transform.Find ("Qiangqi_des").gameObject.SetActive (true);
			} else if (go.name.Equals ("queding1")) {
				transform.Find ("Taotai_des").gameObject.SetActive (false);
			} else if (go.name.Equals ("queding2")) {
				transform.Find ("Qiangqi_des").gameObject.SetActive (false);
			}
		}
	}

}
