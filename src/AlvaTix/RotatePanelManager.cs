/*
 * Drives a prize wheel panel with 14 slots and three lights that circle a ring of 12 positions.
 * Awake wires the buttons and toggles, and Start requests the gift table (message 51007) and loads
 * the free-spin cooldown. Pressing start, or the auto loop, checks the cost, copies the selected
 * type and multiplier into the up* fields, sends 51008 and sets bStartRotateGift. From then on
 * FixedUpdate steps the highlight through a speed schedule until it lands on the slot taken from
 * the 51008 reply, then invokes ShowResult. The get* fields follow the toggles while the up*
 * fields keep the values of the request in flight, so the reply is handled with what was actually
 * sent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace AlvaTix
{
    /// <summary>
    /// 幸运大转盘界面
    /// </summary>
	public class RotatePanelManager : MonoBehaviour
	{
        private Vector2 rotaryCenter = new Vector2(-210f, 0f);

        /// <summary>
        /// Radius in local units for placing the 14 slot toggles in UpdateGiftTrans; lightRadius
        /// does the same for the 12 light positions.
        /// </summary>
        public uint giftRadius;
        public uint lightRadius;

        /// <summary>
        /// Price of one spin, multiplied by the multiplier: coin at multiplier 5 costs 5000,
        /// diamond at 10 costs 1000.
        /// </summary>
        private uint coinCost = 1000;//金币-钻石成本
        private uint diamondCost = 100;

        private byte getGiftType = 1;//获取奖品类型1勾玉 2金币 3钻石
        private byte getGiftMultple = 1;//获取倍率1,5,10
        /// <summary>
        /// Copies of getGiftType and getGiftMultple taken when a spin is requested; the reply
        /// handler and ShowResult read these, so changing the toggles mid-spin does not change how
        /// the result is applied.
        /// </summary>
        private byte upGiftType = 0;
        private byte upGiftMultple = 1;

        /// <summary>
        /// Slot numbers are 1-based, 1 to 14; currentToggleNum is the highlighted slot and
        /// targetToggleNum is where to stop, with 0 meaning no valid reply yet.
        /// </summary>
        private byte currentToggleNum = 1;
        private byte targetToggleNum = 1;
        /// <summary>
        /// Filled from the 51007 reply; GetGiftId reads indices 0 to 6 of it.
        /// </summary>
        private byte[] arrGetGiftId = new byte[10];

        private bool bStartRotateGift = false;
        private bool bAuto = false;//是否开启自动抽取
        /// <summary>
        /// Cooldown counted in FixedUpdate steps; the label divides it by 50, treating 50 steps as
        /// one second.
        /// </summary>
        public uint rotaryCDFrame = 1;
        private uint startRotateGiftFrame = 0;
        /// <summary>
        /// Counts down fixed steps until the highlight moves to the next slot; UpdateGiftToggle
        /// reloads it with changeSpeed, so a larger speed value means a slower wheel.
        /// </summary>
        private UInt16 giftChangeFrame = 1;//启动小馒头指针的切换时间计数
        private UInt16 lightChangeFrame = 1;
        private byte changeSpeed = 0;
        /// <summary>
        /// Set once the wheel enters its final slow phase; FixedUpdate only checks for the stop
        /// slot while this is set.
        /// </summary>
        private bool bEndPlan = false;

        /// <summary>
        /// Indices into the 12 light positions; Start sets them to 2, 1 and 0 so the three lights
        /// stay adjacent and move as one group.
        /// </summary>
        private byte lightNum1 = 0;//亮灯的角度号码
        private byte lightNum2 = 0;
        private byte lightNum3 = 0;

        /// <summary>
        /// Index i holds the rotary ID shown on slot i+1 going clockwise; UpdateGiftInfo uses it to
        /// fill the slots, and the 51008 handler searches it to find the stop slot.
        /// </summary>
        private byte[] arrGigtIdOrder = new byte[] { 1, 14, 2, 13, 3, 12, 4, 11, 5, 10, 6, 9, 7, 8 };//实际按顺时针顺序的奖品ID

        /// <summary>
        /// Suffix of the sound played as the highlight enters each slot, indexed by slot number
        /// minus one.
        /// </summary>
        private byte[] arrAudioOrder = new byte[] { 1,1,1,1,1,1,1,1,1,1,1,1,1,1 };//实际按顺时针顺序的音效ID

        /// <summary>
        /// Values from a successful 51008 reply, kept until ShowResult runs one second after the
        /// wheel stops.
        /// </summary>
        private byte showRotaryId = 0;
        private byte showGiftId = 0;

        TopPanelManager manager;

        void Awake()
		{
            // Paired with the removal in OnDestroy so the handler stops receiving messages once
            // the panel is gone.
            AppFacade.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            manager = GameObject.Find("TopPanel").GetComponent<TopPanelManager>();

            EventTriggerListener.Get(transform.Find("back").gameObject).onClick = doButton;
            EventTriggerListener.Get(transform.Find("start_btn").gameObject).onClick = doButton;

            // The overlay is shown only while a spin runs; ShowResult and the failure paths hide
            // it again.
            transform.Find("load_bg").gameObject.SetActive(false);
            // Lays out the 12 light backdrops 30 degrees apart, starting at the top and going
            // clockwise, matching the positions the moving lights use.
            for(byte i = 0; i < 12; i++)
            {
                transform.Find("Main1/light_bg/bg" + (i + 1)).localPosition = GetPositionByNum(i,lightRadius);
            }

            for (int i = 0; i < 3; i++)
            {
                Transform num_t = transform.Find("Main1/NumToggle").Find("Toggle" + (i + 1));
                Toggle num_tt = num_t.GetComponent<Toggle>();
                // num_t is declared inside the loop, so each closure captures its own toggle
                // rather than the last one.
                num_tt.onValueChanged.AddListener(delegate (bool value) { doNumToggleButton(num_t.gameObject, value); });
                if(i == 0)
                {
                    // If the toggle was off, this fires the listener just added, which sets the
                    // multiplier to 1 and runs UpdateGiftInfo.
                    num_tt.isOn = true;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                Transform type_t = transform.Find("TypeToggle").Find("Toggle" + (i + 1));
                Toggle type_tt = type_t.GetComponent<Toggle>();
                type_tt.onValueChanged.AddListener(delegate (bool value) { doTypeToggleButton(type_t.gameObject, value); });
                if (i == 0)
                {
                    // Fires doTypeToggleButton for type 1 when the toggle was off, which also
                    // resets the multiplier toggle.
                    type_tt.isOn = true;
                }
            }

            Toggle auto_tt = transform.Find("autoToggle").GetComponent<Toggle>();
            auto_tt.onValueChanged.AddListener(delegate (bool value) { doAutoToggleButton(auto_tt.gameObject, value); });
            
            // Cost labels for the coin and diamond tabs; the free tab's label is set to the
            // countdown in Start.
            transform.Find("TypeToggle/Toggle2/text").GetComponent<Text>().text = coinCost + "金币/次";
            transform.Find("TypeToggle/Toggle3/text").GetComponent<Text>().text = diamondCost + "钻石/次";

            UpdateMoneyAndDiamond();
        }

        void Start()
        {
            // Adjacent starting positions for the three lights; FixedUpdate moves them together
            // one step every 10 fixed steps.
            lightNum1 = 2;
            lightNum2 = 1;
            lightNum3 = 0;
            SendGetGiftInfo();
            // Local copy of the cooldown that UpdateTime counts down each fixed step.
            rotaryCDFrame = AppDelegate.sharedApplication().homeManager.rotaryCDFrame;
            // The cooldown in steps becomes seconds, then hh:mm:ss; for example, 9000 steps gives
            // 180 seconds and "00:03:00".
            transform.Find("TypeToggle/Toggle1/text").GetComponent<Text>().text = FormatRunTime(rotaryCDFrame / 50);
        }
		
		void Update()
		{

		}

        /// <summary>
        /// Maps a position 0 to 11 onto a circle of radius r. Each step is 30 degrees, and x =
        /// r·sin, y = r·cos, so 0 is at the top (0, r), 3 is at the right (r, 0), and rising
        /// numbers go clockwise. Any value of 12 or more is treated as 0.
        /// </summary>
        Vector2 GetPositionByNum(byte num,uint r)
        {
            if(num >= 12)
            {
                num = 0;
            }
            float angle = 2 * Mathf.PI / 12 * num;
            
            return new Vector2(r * Mathf.Sin(angle), r * Mathf.Cos(angle));
        }

        void FixedUpdate()
        {
            lightChangeFrame++;
            // Every 10 fixed steps the lights move one position; the wrap checks come before use
            // because the increments happen after placement.
            if(lightChangeFrame >= 10)//改变亮灯位置
            {
                if(lightNum1 >= 12)
                {
                    lightNum1 = 0;
                }
                if(lightNum2 >= 12)
                {
                    lightNum2 = 0;
                }
                if(lightNum3 >= 12)
                {
                    lightNum3 = 0;
                }
                transform.Find("Main1/light/light1").localPosition = GetPositionByNum(lightNum1, lightRadius);
                transform.Find("Main1/light/light2").localPosition = GetPositionByNum(lightNum2, lightRadius);
                transform.Find("Main1/light/light3").localPosition = GetPositionByNum(lightNum3, lightRadius);
                lightNum1++;
                lightNum2++;
                lightNum3++;
                lightChangeFrame = 0;
            }

            // The cooldown ticks and the pointer follows the highlighted slot on every step,
            // whether or not a spin is running.
            UpdateTime();

            UpdatePointer();
            if (bStartRotateGift)
            {
                transform.Find("load_bg").gameObject.SetActive(true);

                // Speed schedule in fixed steps. Steps 1 to 29 advance one slot every 5 steps, and
                // 30 to 89 advance one slot every step. From 90 to 119 the wheel keeps full speed
                // until the current slot is 7 positions (half a turn) before the target, then
                // slows to one slot per 10 steps. At 120 it slows regardless.
                startRotateGiftFrame++;
                if (startRotateGiftFrame < 30)
                {
                    changeSpeed = 5;
                }
                else if (startRotateGiftFrame < 60)
                {
                    changeSpeed = 1;
                }
                else if (startRotateGiftFrame < 90)
                {
                    changeSpeed = 1;
                }
                else if (startRotateGiftFrame < 120)
                {
                    // A target of 14 never matches, because the modulo gives 0 to 13, so that case
                    // waits for step 120. With no reply yet (target 0), the check matches when the
                    // current slot is 7, since (7+7)%14 = 0, and the branch below then reports the
                    // failure.
                    if((currentToggleNum + 7) % 14 == targetToggleNum)
                    {
                        changeSpeed = 10;
                        bEndPlan = true;
                    }
                }
                else
                {
                    changeSpeed = 10;
                    bEndPlan = true;
                }
                UpdateGiftToggle(changeSpeed);
                // In the slow phase the spin ends when the highlight reaches the target; a target
                // still at 0 means no usable reply came, so the spin is aborted and the player is
                // prompted to retry.
                if(startRotateGiftFrame >= 90 && bEndPlan == true)
                {
                    if (targetToggleNum != 0)
                    {
                        if (currentToggleNum == targetToggleNum)
                        {
                            bStartRotateGift = false;
                            bEndPlan = false;
                            startRotateGiftFrame = 0;

                            // The result shows one second after the stop; in auto mode the reward
                            // popup is closed again after two seconds so the next automatic spin
                            // is not covered.
                            Invoke("ShowResult", 1);
                            if (bAuto)
                            {
                                Invoke("DesResult", 2);
                            }                          
                        }
                    }
                    else
                    {
                        Debug.LogError("奖品ID结果异常");
                        bStartRotateGift = false;
                        bEndPlan = false;
                        startRotateGiftFrame = 0;
                        transform.Find("load_bg").gameObject.SetActive(false);
                        manager.addRemindDialog("请重新尝试");
                    }
                }
            }
        }

        // 展示抽奖奖励
        void ShowResult()
        {
            // Uses the type and multiplier of the request that produced this result, not the
            // current toggle selection.
            manager.ShowRotaryGift(upGiftType, showRotaryId, showGiftId, upGiftMultple);
            transform.Find("load_bg").gameObject.SetActive(false);
        }

        void DesResult()
        {
            // Hides the reward popup under the sibling TopPanel; scheduled only in auto mode.
            transform.parent.Find("TopPanel/GiftReward").gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            AppFacade.netMgr.DelMessageDelegate(ReceiveMessageDelegate);
        }
		
		/// <summary>
		/// Handles only messages 51007 and 51008 and ignores other IDs; each handled case pops the
		/// message and clears the loading indicator raised by the matching Send method.
		/// </summary>
		public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            if (bitStream != null)
            {
                int msgId = bitStream.MsgId;
                switch (msgId)
                {
                    case 51007://领取奖品信息
                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();
                        // The payload is a count byte followed by that many gift ID bytes.
                        byte getNumSize = bitStream.ReadByte();
                        for (int i = 0; i < getNumSize; i++)
                        {
                            arrGetGiftId[i] = bitStream.ReadByte();
                        }
                        // Redraws the slots now that the gift IDs are known; this also resets the
                        // highlight to slot 1 and switches auto mode off.
                        UpdateGiftInfo();
                        
                        break;
                    case 51008://领取奖品
                        AppFacade.netMgr.popMsg(msgId);
                        manager.doDeLoading();
                        // The state byte indexes arrSendState: 0 is success, 1 is not enough
                        // currency, 2 is cooldown; any other value only reaches updateRoleInfo
                        // below.
                        byte sendState = bitStream.ReadByte();
                        string notEnoughString = upGiftType == RotaryCs.RotaryType_Coin ? "金币不足" : "钻石不足";

                        string[] arrSendState = new string[]
                        {
                            "抽奖成功",
                            notEnoughString,
                            "正在CD中"
                        };
                        if(sendState == RotaryCs.SendState_Succ)
                        {
                            // On success the payload carries the rotary ID and then the gift ID; a
                            // gift ID of 0 falls back to the one from the 51007 table for this
                            // type and slot.
                            showRotaryId = bitStream.ReadByte();
                            Debug.LogError("ID" + showRotaryId);
                            showGiftId = bitStream.ReadByte();
                            if(showGiftId == 0)
                            {
                                showGiftId = GetGiftId(upGiftType, showRotaryId);
                            }
                            Debug.LogError("giftID" + showGiftId);
                            // Finds the slot holding the rotary ID; for example, ID 14 is at index
                            // 1, so the wheel stops on slot 2. If no slot matches, the target
                            // stays 0 and FixedUpdate takes the failure path.
                            for (int i = 0; i < arrGigtIdOrder.Length; i++)
                            {
                                if (arrGigtIdOrder[i] == showRotaryId)
                                {
                                    targetToggleNum = (byte)(i + 1);
                                }
                            }

                            // arrGift[type-1, 0] is the reward kind and [type-1, 1] the amount.
                            // Kinds 1 and 2 add amount × multiplier to the local money or
                            // diamonds, so 200 at multiplier 5 adds 1000. Kinds 3 and 4 reload
                            // role info from the server.
                            RotaryCs rotary = RotaryCs.GetRotaryCsByIdSelf(showRotaryId);

                            //更改本地人物数值
                            if(rotary.arrGift[upGiftType - 1, 0] == 1)//金币
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.money += rotary.arrGift[upGiftType - 1, 1] * upGiftMultple;
                            }
                            else if (rotary.arrGift[upGiftType - 1, 0] == 2)//钻石
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.diamond += rotary.arrGift[upGiftType - 1, 1] * upGiftMultple;
                            }
                            else if(rotary.arrGift[upGiftType - 1, 0] == 3 || rotary.arrGift[upGiftType - 1, 0] == 4)
                            {
                                AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();//刷新人物信息
                            }

                            // Charges the spin locally: the free type reloads role info, and coin
                            // or diamond subtracts price × multiplier, for example 1000 × 10
                            // coins.
                            if (upGiftType == RotaryCs.RotaryType_Gift)
                            {
                                AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();
                            }
                            else if (upGiftType == RotaryCs.RotaryType_Coin)
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.money -= coinCost * upGiftMultple;
                            }
                            else if (upGiftType == RotaryCs.RotaryType_Diamond)
                            {
                                AppDelegate.sharedApplication().homeManager.roleInfo.diamond -= diamondCost * upGiftMultple;
                            }
                        }
                        else if(sendState == 1 || sendState == 2)
                        {
                            manager.addRemindDialog(arrSendState[sendState]);
                            bStartRotateGift = false;
                            bEndPlan = false;
                            startRotateGiftFrame = 0;
                            transform.Find("load_bg").gameObject.SetActive(false);
                            if (upGiftType == RotaryCs.RotaryType_Gift)
                            {
                                Debug.LogError("进入这里");
                                transform.Find("Main1/NumToggle/Toggle1").GetComponent<Toggle>().isOn = false;
                                transform.Find("Main1/NumToggle/Toggle1").GetComponent<Toggle>().isOn = true;
                                AppDelegate.sharedApplication().homeManager.SendGetRoleInfo();
                            }
                        }
                        // Runs for every 51008 reply, so the shown balances update after success
                        // and failure alike.
                        AppDelegate.sharedApplication().homeManager.updateRoleInfo();
                        break;
                }
            }
        }

        private void doButton(GameObject go)
        {
            if (go.name.Equals("back"))
            {
                // Refreshes hero info and closes this panel before playing the transition
                // animation.
                AppDelegate.sharedApplication().homeManager.SendGetHeroInfo();
                manager.popPanel(this.gameObject);
                AppDelegate.sharedApplication().homeManager.PlayJumpToAnim();
            }
            else if (go.name.Equals("start_btn"))
            {
                // The free type needs the cooldown at 0; the paid types need a balance of at least
                // price × multiplier.
                if(getGiftType == RotaryCs.RotaryType_Gift && rotaryCDFrame > 0)
                {
                    manager.addRemindDialog("正在冷却中，请稍后尝试"); ;
                    return;
                }
                else if(getGiftType == RotaryCs.RotaryType_Coin && AppDelegate.sharedApplication().homeManager.roleInfo.money < coinCost * getGiftMultple)
                {
                    manager.addRemindDialog("您的金币不足"); ;
                    return;
                }
                else if (getGiftType == RotaryCs.RotaryType_Diamond && AppDelegate.sharedApplication().homeManager.roleInfo.diamond < diamondCost * getGiftMultple)
                {
                    manager.addRemindDialog("您的钻石不足"); ;
                    return;
                }
                else
                {
                    // Snapshot the selection for the reply handler; a target of 0 marks the reply
                    // as pending, and the step count restarts so the speed schedule begins from
                    // the top.
                    upGiftType = getGiftType;
                    upGiftMultple = getGiftMultple;
                    targetToggleNum = 0;
                    SendGetGiftAward();
                    startRotateGiftFrame = 0;
                    bStartRotateGift = true;
                    transform.Find("load_bg").gameObject.SetActive(true);
                }             
            }
        }

        private void doTypeToggleButton(GameObject go, bool value)
        {

            // Toggle names are "Toggle" plus a digit, and "Toggle" is 6 characters long, so
            // Substring(6) yields the number: "Toggle3" gives 3, the diamond type.
            byte value_num = byte.Parse(go.name.Substring(6));
            if (value)
            {
                getGiftType = value_num;
                // Switching off and then on forces an onValueChanged even when Toggle1 was already
                // on, so the multiplier resets to 1 and UpdateGiftInfo redraws the slots for the
                // new type.
                transform.Find("Main1/NumToggle/Toggle1").GetComponent<Toggle>().isOn = false;
                transform.Find("Main1/NumToggle/Toggle1").GetComponent<Toggle>().isOn = true;
            }
        }

        private void doNumToggleButton(GameObject go, bool value)
        {

            // Digits 1, 2 and 3 map to multipliers 1, 5 and 10; any other digit keeps the previous
            // multiplier but still redraws.
            byte value_num = byte.Parse(go.name.Substring(6));
            if (value)
            {
                if(value_num == 1)
                {
                    getGiftMultple = 1;
                }
                else if (value_num == 2)
                {
                    getGiftMultple = 5;
                }
                else if (value_num == 3)
                {
                    getGiftMultple = 10;
                }
                UpdateGiftInfo();
            }
        }

        private void doAutoToggleButton(GameObject go, bool value)
        {
            // AutoGetAward reads bAuto before each spin, and FixedUpdate reads it to schedule
            // closing the reward popup.
            bAuto = value;
            CancelInvoke("AutoGetAward");
            if (value)
            {
                // The first automatic spin starts one second after the toggle is enabled. Turning
                // the toggle off stops the loop, and the spin it had waiting is dropped, so
                // turning it on again soon after starts one loop, not two.
                Invoke("AutoGetAward", 1);
                
            }
        }

        /// <summary>
        /// Repeats one paid spin every 6 seconds while auto mode is on. There is no cooldown check,
        /// because UpdateGiftInfo only shows the auto toggle for the coin and diamond types.
        /// Changing the type or multiplier runs UpdateGiftInfo, which switches auto off, so these
        /// stay fixed for the whole loop.
        /// </summary>
        void AutoGetAward()
        {
            if (bAuto)
            {
                Toggle auto_tt = transform.Find("autoToggle").GetComponent<Toggle>();

                if (getGiftType == RotaryCs.RotaryType_Coin && AppDelegate.sharedApplication().homeManager.roleInfo.money < coinCost * getGiftMultple)
                {
                    manager.addRemindDialog("您的金币不足"); ;
                    // Turning the toggle off runs doAutoToggleButton(false), which clears bAuto
                    // and cancels any pending spin.
                    transform.Find("autoToggle").GetComponent<Toggle>().isOn = false;
                    return;
                }
                else if (getGiftType == RotaryCs.RotaryType_Diamond && AppDelegate.sharedApplication().homeManager.roleInfo.diamond < diamondCost * getGiftMultple)
                {
                    manager.addRemindDialog("您的钻石不足"); ;
                    transform.Find("autoToggle").GetComponent<Toggle>().isOn = false;
                    return;
                }
                upGiftType = getGiftType;
                upGiftMultple = getGiftMultple;
                targetToggleNum = 0;
                SendGetGiftAward();
                // startRotateGiftFrame is not reset here; the loop relies on FixedUpdate having
                // set it to 0 when the previous spin stopped.
                bStartRotateGift = true;
                transform.Find("load_bg").gameObject.SetActive(true);
                Invoke("AutoGetAward", 6);
            }
        }
        
        /// <summary>
        /// Places the children of Main1/Toggle evenly on a circle, the first at the top and the
        /// rest going clockwise, about 25.7 degrees apart for 14 slots. Each slot is turned to
        /// match its angle, and its gift child is reset to zero world rotation so the icon stays
        /// upright.
        /// </summary>
        void UpdateGiftTrans()
        {
            Transform trans;
            Transform parTrans = transform.Find("Main1/Toggle");
            int childCount = parTrans.childCount;
            for (int i = 0; i < childCount; i++)
            {
                float angle = 2 * Mathf.PI / childCount;
                angle = angle * i;
                trans = parTrans.GetChild(i);
                trans.localPosition = new Vector3(giftRadius * Mathf.Sin(angle), giftRadius * Mathf.Cos(angle), trans.localPosition.z);

                trans.rotation = Quaternion.Euler(0, 0, -360f / childCount * i);
                trans.Find("gift").rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        void UpdateGiftInfo()
        {
            UpdateGiftTrans();

            // Resets the wheel to slot 1 and switches auto mode off; that fires doAutoToggleButton
            // and cancels any queued automatic spin.
            transform.Find("Main1/Toggle/Toggle1").GetComponent<Toggle>().isOn = true;
            transform.Find("autoToggle").GetComponent<Toggle>().isOn = false;
            currentToggleNum = 1;
            RotaryCs rt = RotaryCs.GetRotaryCsByIdSelf(1);
            
            // Slot i shows the rotary ID at arrGigtIdOrder[i-1]; the amount label is the base
            // amount times the multiplier, for example 200 × 10 shows 2000.
            for (int i = 1; i <= RotaryCs.arrRotaryCs.Count; i++)
            {
                byte rotaryId = arrGigtIdOrder[i-1];
                RotaryCs rotary = RotaryCs.GetRotaryCsByIdSelf(rotaryId);
                byte giftId = GetGiftId(getGiftType, rotaryId);

                Sprite icon = manager.GetGiftItemSprite((byte)rotary.arrGift[getGiftType - 1, 0], giftId, false);
                transform.Find("Main1/Toggle/Toggle" + i + "/gift/Image").GetComponent<Image>().sprite = icon;
                transform.Find("Main1/Toggle/Toggle" + i + "/gift/num").GetComponent<Text>().text = (rotary.arrGift[getGiftType - 1, 1] * getGiftMultple).ToString();


                string[] fileNameArr = new string[] {"chose_huang","chose_lan","chose_zi"};

                // The checkmark sprite is chosen by type: 1, 2 and 3 pick the first, second and
                // third file name.
                Sprite chooseIcon = Resources.Load("images/UI/UIDesign/Rotate/" + fileNameArr[getGiftType - 1], typeof(Sprite)) as Sprite;
                transform.Find("Main1/Toggle/Toggle" + i + "/Background/Checkmark").GetComponent<Image>().sprite = chooseIcon;
                // Every optional control is hidden first and then shown for the selected type. For
                // type 1, start_btn and hui_btn are left to UpdateTime, which sets them from the
                // cooldown.
                transform.Find("Main1/NumToggle/Toggle2").gameObject.SetActive(false);
                transform.Find("Main1/NumToggle/Toggle3").gameObject.SetActive(false);
                transform.Find("autoToggle").gameObject.SetActive(false);
                transform.Find("timeText").gameObject.SetActive(false);
                transform.Find("Text").gameObject.SetActive(false);

                if (getGiftType == 1)
                {
                    transform.Find("timeText").gameObject.SetActive(true);
                }
                else if (getGiftType == 2)
                {
                    transform.Find("Main1/NumToggle/Toggle2").gameObject.SetActive(true);
                    transform.Find("Main1/NumToggle/Toggle3").gameObject.SetActive(true);
                    transform.Find("autoToggle").gameObject.SetActive(true);
                    transform.Find("start_btn").gameObject.SetActive(true);
                    transform.Find("Text").gameObject.SetActive(true);
                    transform.Find("Text").GetComponent<Text>().text = (coinCost * getGiftMultple) + "金币/次";
                    transform.Find("hui_btn").gameObject.SetActive(false);
                }
                else if (getGiftType == 3)
                {
                    transform.Find("Main1/NumToggle/Toggle2").gameObject.SetActive(true);
                    transform.Find("Main1/NumToggle/Toggle3").gameObject.SetActive(true);
                    transform.Find("autoToggle").gameObject.SetActive(true);
                    transform.Find("start_btn").gameObject.SetActive(true);
                    transform.Find("Text").gameObject.SetActive(true);
                    transform.Find("Text").GetComponent<Text>().text = (diamondCost * getGiftMultple) + "钻石/次";
                    transform.Find("hui_btn").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Finds a slot's gift ID in the 51007 table. Coin uses indices 0 to 3 for rotary IDs 9,
        /// 10, 13 and 14, and diamond uses indices 4 to 6 for 9, 10 and 13. For example, diamond
        /// with ID 10 reads index 5. Every other type or ID gives 0.
        /// </summary>
        byte GetGiftId(byte getType,byte rotaryId)
        {
            byte giftId = 0;
            if(getType == RotaryCs.RotaryType_Coin)
            {
                if (rotaryId == 9)
                {
                    giftId = arrGetGiftId[0];
                }
                else if (rotaryId == 10)
                {
                    giftId = arrGetGiftId[1];
                }
                else if (rotaryId == 13)
                {
                    giftId = arrGetGiftId[2];
                }
                else if (rotaryId == 14)
                {
                    giftId = arrGetGiftId[3];
                }
            }
            else if(getType == RotaryCs.RotaryType_Diamond)
            {
                if (rotaryId == 9)
                {
                    giftId = arrGetGiftId[4];
                }
                else if (rotaryId == 10)
                {
                    giftId = arrGetGiftId[5];
                }
                else if (rotaryId == 13)
                {
                    giftId = arrGetGiftId[6];
                }
            }
            return giftId;
        }

        #region ToggleControl
        void UpdatePointer()
        {
            // Slot 1 points straight up and each further slot turns the pointer another 360/14
            // degrees clockwise, matching the layout from UpdateGiftTrans.
            transform.Find("Main1/pointerImg").rotation = Quaternion.Euler(0, 0, -360f / 14 * (currentToggleNum - 1));
        }

        void ChooseGiftToggle(byte num)
        {
            transform.Find("Main1/Toggle/Toggle" + num).GetComponent<Toggle>().isOn = true;
        }

        /// <summary>
        /// Moves the highlight one slot each time the countdown hits zero, wrapping from 14 back to
        /// 1, plays that slot's sound and reloads the countdown with changeTime, so changeTime is
        /// the number of steps spent on each slot.
        /// </summary>
        void UpdateGiftToggle(byte changeTime)
        {
            if(giftChangeFrame > 0)
            {
                giftChangeFrame--;
                if(giftChangeFrame == 0)
                {
                    if(currentToggleNum == 14)
                    {
                        currentToggleNum = 0;
                    }
                    currentToggleNum++;
                    ChooseGiftToggle(currentToggleNum);
                    manager.PlaySounds("zhuanpan" + arrAudioOrder[currentToggleNum - 1]);
                    giftChangeFrame = changeTime;
                }
                
            }
        }
        #endregion

        #region//发送收发协议的方法
        void SendGetGiftInfo()
        {
            // The loading indicator stays up until the 51007 handler calls doDeLoading; this
            // request carries no payload.
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(51007);
            AppFacade.netMgr.Send(bitStream);
            Debug.LogError("发送了51007");
        }

        void SendGetGiftAward()
        {
            manager.doAddLoading();
            NetBitStream bitStream = new NetBitStream();
            bitStream.BeginWrite(51008);
            // Sends the up* snapshot, so callers must set upGiftType and upGiftMultple before
            // calling.
            bitStream.WriteByte(upGiftType);
            bitStream.WriteByte(upGiftMultple);
            AppFacade.netMgr.Send(bitStream);
            Debug.LogError("发送了51008");
        }
        #endregion

        /// <summary>
        /// Converts seconds to hh:mm:ss; for example, 3725 gives 1 hour, 2 minutes and 5 seconds,
        /// shown as "01:02:05". Hours of 100 or more print with all their digits.
        /// </summary>
        public static string FormatRunTime(uint runTime)
        {
            if (runTime < 0)
            {
                return "00:00:00";
            }
            uint hour = runTime / 60 / 60;
            uint minute = runTime % (60 * 60) / 60;
            uint second = runTime % 60;

            return (UnitTimeFormat(hour) + ":" + UnitTimeFormat(minute) + ":" + UnitTimeFormat(second));
        }

        private static string UnitTimeFormat(uint number)//补0
        {
            // The "00" format pads single digits with a leading zero, so 7 becomes "07".
            return number.ToString("00");
        }

        void UpdateTime()
        {
            // A zero cooldown shows the red dot and the free label, and for the free type enables
            // the real start button instead of the grey one.
            if (rotaryCDFrame == 0)
            {
                transform.Find("TypeToggle/Toggle1/hongdian").gameObject.SetActive(true);
                transform.Find("timeText").GetComponent<Text>().text = "免费抽取";
                if (getGiftType == 1)
                {
                    transform.Find("start_btn").gameObject.SetActive(true);
                    transform.Find("hui_btn").gameObject.SetActive(false);
                }
            }
            else
            {
                transform.Find("TypeToggle/Toggle1/hongdian").gameObject.SetActive(false);
                if (getGiftType == 1)
                {
                    transform.Find("start_btn").gameObject.SetActive(false);
                    transform.Find("hui_btn").gameObject.SetActive(true);
                }
                
            }
            
            if (rotaryCDFrame > 0)
            {
                rotaryCDFrame--;
                // When the count reaches 0 it is reloaded at once from homeManager.rotaryCDFrame,
                // so it stays at 0 only when that value is 0.
                if(rotaryCDFrame == 0)
                {
                    rotaryCDFrame = AppDelegate.sharedApplication().homeManager.rotaryCDFrame;
                }

                // Refreshes the label once every 50 steps rather than every step; for example,
                // 3000 steps shows "00:01:00".
                if(rotaryCDFrame % 50 == 0)
                {
                    transform.Find("timeText").GetComponent<Text>().text = FormatRunTime(rotaryCDFrame / 50);
                }
                
            }
        }

        public void UpdateMoneyAndDiamond()
        {
            // Shows the balances held in roleInfo, which the 51008 handler changes locally.
            transform.Find("money/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.money.ToString();
            transform.Find("diamond/num").GetComponent<Text>().text = AppDelegate.sharedApplication().homeManager.roleInfo.diamond.ToString();
        }
    }
}
