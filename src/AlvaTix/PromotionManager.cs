/*
 * Handles the promotion panel's buttons. Each button either closes the panel or replaces it with
 * another panel. The side buttons open the hero panel on hero 12 with skin 1 or 3. The recharge
 * button opens the store panel. Each new panel is created under the same parent, moved below the
 * last four siblings, and pushed on the TopPanelManager stack.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;
using System;


namespace AlvaTix
{
	public class PromotionManager : MonoBehaviour
	{
		private TopPanelManager manager;
		void Awake()
		{
			// The shared TopPanelManager is found by object name and used to push and pop panels.
			manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
			EventTriggerListener.Get(transform.Find("back_btn").gameObject).onClick = doButton;

			EventTriggerListener.Get(transform.Find("sc/Viewport/Content/ShanDangPanel/left_btn").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("sc/Viewport/Content/ShanDangPanel/right_btn").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("sc/Viewport/Content/ShanDangPanel/chongzhi_btn").gameObject).onClick = doButton;
		}

		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}

		void doButton(GameObject go)
		{

			if (go.name.Equals("left_btn"))
			{
				LoadHeroPanel(12, 1);
			}
			else if (go.name.Equals("right_btn"))
			{
				LoadHeroPanel(12, 3);
			}
			else if (go.name.Equals("back_btn"))
			{
				manager.popPanel(this.gameObject);
			}

			else if (go.name.Equals("chongzhi_btn"))
			{
				//打开礼包，这里直接打开付费界面
				PanelManager panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
				GameObject Store = panelManager.InitUIPrefebByName("Panel_StorePanel", this.transform.parent);

				int count = this.transform.parent.childCount;
				// The new panel is already counted in childCount, so this puts it in front of the
				// last four siblings, which stay drawn above it.
				Store.transform.SetSiblingIndex(count -4);

				Store.name = "StorePanel";
				// The store is filled before it is pushed, and this panel is then popped in its
				// place.
				Store.GetComponent<StoreManager>().InitStoreInfo();

				manager.pushPanel(Store);
                manager.popPanel(this.gameObject);
            }
        }

        /// <summary>
        /// 打开相应英雄页面
        /// </summary>
        /// <param name="heroId"></param>
        /// <param name="skinNum"></param>
        private void LoadHeroPanel(byte heroId, byte skinNum)
		{
			PanelManager panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
			GameObject Store = panelManager.InitUIPrefebByName("Panel_HeroPanel", this.transform.parent);
			int count = this.transform.parent.childCount;
			Store.transform.SetSiblingIndex(count - 4);
			Store.name = "HeroPanel";
			Store.GetComponent<HeroManager>().ChangeChooseHeroAndSkin(heroId, skinNum);

			manager.pushPanel(Store);
            // Here this panel is destroyed directly instead of being popped through the manager as
            // the other buttons do.
            Destroy(this.gameObject);
        }
    }
}
