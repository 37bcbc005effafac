/*
 * Lists the player's collected cards. Start sends a CARD_COLLECT request, and the reply is parsed
 * into a CardCollect and passed to updateCards, which rebuilds one scroll-view item per card and
 * sizes the content for rows of seven. A loading indicator covers the time between request and
 * reply. The back button closes the panel, and the other button opens the card panel and destroys
 * this one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class CardsCollectManager : MonoBehaviour
    {
        TopPanelManager manager;
        AppDelegate app;
        private void Awake()
        {
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();
            // The delegate added here is removed in OnDestroy, so replies arriving after the panel
            // is gone are not handled by it.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            EventTriggerListener.Get(transform.Find("back_btn").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("toCard_btn").gameObject).onClick = doButton;
        }

        void Start()
        {
            sendCardCollectTouSer();
        }

        // Update is called once per frame
        void Update()
        {

        }
        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int iAction = bitStream.MsgId;
                switch (iAction)
                {

                    case MessageIdentifiers.MessageHeader.CARD_COLLECT:
                        {
                            // Clears the loading indicator from sendCardCollectTouSer before
                            // parsing the reply.
                            manager.doDeLoading();
                            CardCollect cards = new CardCollect();
                            cards.Analysis(bitStream);
                            updateCards(cards);
                            AppFacade.netMgr.popMsg(iAction);
                        }
                        break;
                }
            }
        }
        //界面按钮监听
        void doButton(GameObject go)
        {
            if (go.name.Equals("back_btn"))
            {
                Destroy(gameObject);
            }
            else if(go.name.Equals("toCard_btn"))
            {
                var getCardPanel = AppFacade.Instance.GetManager<PanelManager>("PanelManager").InitUIPrefebByName("Panel_GetCardPanel", this.transform.parent);
                int childCount = this.transform.parent.childCount;
                // Placed at childCount - 4 under the shared parent, the same position the build
                // upgrade panel uses when it opens the card panel.
                getCardPanel.transform.SetSiblingIndex(childCount - 4);
                getCardPanel.name = "GetCardPanel";
                getCardPanel.GetComponent<GetCardManager>().UpdateMoneyAndDiamond();
                manager.pushPanel(getCardPanel);
                Destroy(this.gameObject);
            }
        }
        //发送卡牌集合请求
        public void sendCardCollectTouSer()
        {
            Debug.Log("发送了11000");
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(MessageIdentifiers.MessageHeader.CARD_COLLECT);
            AppFacade._netWorkManager.Send(bitStream);
        }
        public void updateCards(CardCollect cards)
        {
            PanelManager panelManager = AppFacade.Instance.GetManager<PanelManager>("PanelManager");
            // Old items are removed before new ones are added. Destroy takes effect only at the
            // end of the frame, so childCount stays unchanged while this loop runs.
            for (int i = 0; i < transform.Find("sc/Viewport/Content").childCount; i++)
            {
                Destroy(transform.Find("sc/Viewport/Content").GetChild(i).gameObject);
            }
            // The reminder is shown when the reply holds no cards.
            if (cards.iNum == 0)
            {
                transform.Find("remind").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("remind").gameObject.SetActive(false);
            }
            for (int i = 0; i < cards.iNum; i++)
            {
                CardCollectItem item = cards.arrList[i];
                GameObject cardItem = panelManager.InitUIPrefebByName("Item_card_item", transform.Find("sc/Viewport/Content"));
                Sprite sCards = Resources.Load("images/UI/UIDesign/kapai_" + item.iCardId, typeof(Sprite)) as Sprite;
                cardItem.transform.GetComponent<Image>().sprite = sCards;
                cardItem.transform.Find("num").GetComponent<Text>().text = item.iCardNum.ToString();
                // Id 10000 gets a fixed label; every other id is looked up through EvolveCs for
                // its build name.
                if (item.iCardId == 10000)
                {
                    cardItem.transform.Find("name").GetComponent<Text>().text = "特殊卡";
                }
                else
                {
                    EvolveCs evolveCs = EvolveCs.getEvolveCsByIdSelf(item.iCardId);
                    cardItem.transform.Find("name").GetComponent<Text>().text = evolveCs.buildName;
                }
                if (item.iCardNum == 0) cardItem.SetActive(true);
            }
            // Rows hold seven items. 15 cards give 15 / 7 + 1 = 3 rows and a content height of 3 *
            // 166 = 498, while 14 cards give exactly 2 rows.
            int row = cards.iNum % 7 == 0 ? cards.iNum / 7 : cards.iNum / 7 + 1;
            transform.Find("sc/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, row * 166);
            if (transform.Find("sc/Viewport/Content").childCount == 0)
            {
                transform.Find("remind").gameObject.SetActive(true);
            }
        }
    }
}
