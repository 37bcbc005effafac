/*
 * Shows a small panel with a back button and two buttons that each replace it with the hero panel
 * for hero 12, on skin 1 (left) or skin 3 (right). Awake caches the manager from the scene object
 * named TopPanel and routes all three buttons to doButton, which branches on the clicked object's
 * name.
 */
using System;
using DG.Tweening;
using AlvaTix;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
namespace AlvaTix
{
public class ShanDangManager : MonoBehaviour {

    private TopPanelManager manager;
    // Use this for initialization
    void Awake()
    {
        manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();

        EventTriggerListener.Get(transform.Find("back_btn").gameObject).onClick = doButton;
        EventTriggerListener.Get(transform.Find("left_btn").gameObject).onClick = doButton;
        EventTriggerListener.Get(transform.Find("right_btn").gameObject).onClick = doButton;
    }

        void Start()
        {
        }

        void Update()
        {

        }

    private void doButton(GameObject go)
    {
        if (go.name.Equals("back_btn"))
        {
                Destroy(gameObject);
        }else if (go.name.Equals("left_btn"))
        {
                LoadHeroPanel(12,1);
        }else if (go.name.Equals("right_btn"))
        {
                LoadHeroPanel(12,3);
            }
        }

        private void LoadHeroPanel(byte heroId , byte skinNum) {
            GameObject panel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_HeroPanel", this.transform.parent);
            int children = this.transform.parent.childCount;
            // The new panel goes at childCount minus 4, so the last four siblings stay drawn above
            // it. For example, with 10 children (the new panel included) it lands at index 6. It
            // is then pushed onto the panel stack and this panel is destroyed.
            panel.transform.SetSiblingIndex(children - 4);
            panel.name = "HeroPanel";
            panel.GetComponent<HeroManager>().ChangeChooseHeroAndSkin(heroId, skinNum);
            manager.pushPanel(panel);
            Destroy(this.gameObject);
        }
    }
}
