/*
 * Drives a tutorial speech bubble. doInit must run first: it caches the bubble, its text and six
 * finger arrows from the parent, and hooks the Button click to doNext. doAnimShow sets the text,
 * plays the Image animation, shows the bubble 0.7 seconds later and starts a countdown in
 * iShowTimes. While the countdown runs, clicks are ignored, and Update counts it down and reads
 * and changes the manager's iHelpNum.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
	public class HelpShowCs : MonoBehaviour {

		bool bInit;
		Text text;
		Transform paopao;
		public Transform m_trans;
		Transform finger1,finger2,finger3,finger4,finger5,finger6;
		bool bShowEnd=false;
		MainGameManager mainGameManager;
		int iDir=1;
		int iShowTimes=0;
		// Use this for initialization
		void Start () {
		}
		public void doInit(MainGameManager mainGame)
		{
			// The guard means repeated calls keep the first manager and the first cached lookups.
			if (!bInit) {
				mainGameManager = mainGame;

				m_trans = transform;
				text=transform.Find ("paopao/Text").GetComponent<Text> ();
				paopao=transform.Find ("paopao");
				finger1=transform.parent.Find ("Finger");
				finger2=transform.parent.Find ("Finger1");
				finger3=transform.parent.Find ("Finger2");
				finger4=transform.parent.Find ("Finger3");
				finger5=transform.parent.Find ("Finger4");
				finger6=transform.parent.Find ("Finger5");
				// Only the first three arrows are hidden here; the other three keep their scene
				// state until hideFinger runs.
				finger1.gameObject.SetActive(false);
				finger2.gameObject.SetActive(false);
				finger3.gameObject.SetActive(false);
				EventTriggerListener.Get(m_trans.Find ("Button").gameObject).onClick=doNext;
				bInit = true;
			}
		}
		//改变文字
		public void chgTxt(string txt)
		{
			text.text = txt;
		}
		public void doNext(GameObject go)
		{
			// Clicks do nothing while the doAnimShow countdown is running, and they do nothing on
			// help step 3.
			if (iShowTimes > 0 || mainGameManager.iHelpNum == 3)
			{
				return;	
			}
			mainGameManager.doChgHelp();
		}
		//展示教程文字
		public void doAnimShow(string txt)
		{
			iDir = 1;
			chgTxt(txt);
			m_trans.gameObject.SetActive (true);
			bShowEnd = false;
			paopao.gameObject.SetActive (false);//先隐藏 显示slide动画 再显示泡泡
			if (mainGameManager.iHelpNum == 1)
			{
				// The countdown is in Update calls, not seconds. Step 1 gets 210 so that Update
				// moves to step 2 when it reaches 60, which is 150 frames in.
				iShowTimes = 210;
			}
			else
			{
				iShowTimes = 100;
			}
			m_trans.Find ("Button").gameObject.SetActive (true);
			m_trans.Find ("Image").GetComponent<Animation> ().Play ();
			paopao.gameObject.gameObject.SetActive (false);
			Invoke ("ShowPaopao", 0.7f);
		}
		//显示某个手指箭头
		public void showFinger(int iSort)
		{
			if (iSort == 1) {
				finger1.gameObject.SetActive(true);
			} else if (iSort == 2) {
				finger2.gameObject.SetActive(true);
			} else if (iSort == 3) {
				finger3.gameObject.SetActive(true);
			} else if (iSort == 4) {
				finger4.gameObject.SetActive(true);
			} else if (iSort == 5) {
				finger5.gameObject.SetActive(true);
			} else if (iSort == 6) {
				finger6.gameObject.SetActive(true);
			}
		}
		//隐藏箭头
		public void hideFinger()
		{
			finger1.gameObject.SetActive(false);
			finger2.gameObject.SetActive(false);
			finger3.gameObject.SetActive(false);
			finger4.gameObject.SetActive(false);
			finger5.gameObject.SetActive(false);
			finger6.gameObject.SetActive(false);
		}
		private void ShowPaopao()
		{
			paopao.gameObject.SetActive (true);
		}
		void Update()
		{
			if (iShowTimes > 0) {
				iShowTimes--;
				if (mainGameManager.iHelpNum == 1 && iShowTimes == 60)
				{
					mainGameManager.iHelpNum=2;
					mainGameManager.checkHelpNum();
				}
				if (iShowTimes==0) {
					// When the countdown ends on these steps, the Button is hidden, so the player
					// cannot advance by clicking.
					if (mainGameManager.iHelpNum == 3 || mainGameManager.iHelpNum == 9 || mainGameManager.iHelpNum == 19 || mainGameManager.iHelpNum == 25)
					{
						m_trans.Find ("Button").gameObject.SetActive (false);
					}
				}
			}

		}
	}
}
