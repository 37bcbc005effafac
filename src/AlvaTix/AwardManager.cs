/*
 * Fills a level-reward panel from two tables indexed by the player's level, and destroys itself on
 * confirm.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
	public class AwardManager : MonoBehaviour
	{
		/// <summary>
		/// Has 21 entries indexed directly by lv, so lv must be in 0–20.
		/// </summary>
		private int[] arrCoinAward = new[]
		{
			500, 550, 600, 800, 900, 1000, 1000, 1200, 1400, 1600, 1800, 2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400,
			3600, 3800
		};

		private int[] arrDiamondAward = new[]
		{
			0, 0, 0, 0, 0, 0, 50, 60, 70, 80, 90, 100, 115, 130, 145, 170, 190, 210, 240, 270, 300
		};

		private void Awake()
		{
			EventTriggerListener.Get(transform.Find("queren").gameObject).onClick = doButton;
		}

		// Use this for initialization
		void Start()
		{
			// Runs once at start, so later level changes are not shown until the panel is
			// recreated.
			UpdateInfo();
		}

		// Update is called once per frame
		void Update()
		{

		}

		private void doButton(GameObject go)
		{
			if (go.name.Equals("queren"))
			{
				// Destroys the panel directly rather than through a panel manager.
				Destroy(gameObject);
			}
		}

		private void UpdateInfo()
		{
			var lv = AppDelegate.sharedApplication().homeManager.roleInfo.lv;
			transform.Find("sc/Viewport/Content/item1/num").GetComponent<Text>().text = arrCoinAward[lv].ToString();

			// A diamond value of 0 (lv 0–5) hides item2.
			if (arrDiamondAward[lv] == 0)
			{
				transform.Find("sc/Viewport/Content/item2").gameObject.SetActive(false);
			}
			else
			{
				transform.Find("sc/Viewport/Content/item2/num").GetComponent<Text>().text =
					arrDiamondAward[lv].ToString();
			}

			// item3 appears from lv 9 upward, that is, when lv + 1 is at least 10.
			if ((lv + 1) >= 10)
			{
				transform.Find("sc/Viewport/Content/item3").gameObject.SetActive(true);
			}
			else
			{
				transform.Find("sc/Viewport/Content/item3").gameObject.SetActive(false);

			}
		}
	}
}
