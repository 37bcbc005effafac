/*
 * Runs one match as a lockstep frame simulation. Player input becomes actions that are either sent
 * to the server or, in a local game, queued and stamped onto the next frame; frames received from
 * the server are stored by frame number in arrFrameInfo. FixedUpdate compares the local frame
 * counter iNowFrame with the newest known frame iSerFrame, catching up in bursts while behind, and
 * playWithFrame runs I_COM_FRAMENUM world sub-steps per frame through updateAllPlayerStep and
 * applies each frame's stored actions once. Setup goes through initGameWithPlayer (or
 * initGameWithAi) and initBuild, and the end goes through doGameEnd, a result screen and
 * doTrueEnd, which tears the scene down. Every System.Random used in the simulation is seeded from
 * the match key, so clients that replay the same frames draw the same numbers, and a tutorial
 * state machine keyed on iHelpNum runs on top of the same loop.
 */
using LuaFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace AlvaTix
{
    /// <summary>
    /// Must sit on an object that also carries a ResManager and has the scene children looked up by
    /// name here (Player, Player2, children whose names contain "point", tanshe1 to tanshe4, the
    /// tutorial "Plane 1/men*" and "jiantou*" objects); lookups that find nothing fail with a null
    /// reference at the point of use.
    /// </summary>
    public class MainGameManager : MonoBehaviour
    {
        //////////////////////////////////////////////// 部分参数
        private Vector3[] ARR_SKILL_COST_POS;
        /// <summary>
        /// Set to the local player's list index plus one; doSendAction packs it into the tens digit
        /// of the action byte for the network or into iAction2 locally, and updateActionList
        /// subtracts one to index arrPlayerController, so the two numberings must stay aligned.
        /// </summary>
        public int iMyPos = 0;//我自己当前的角色id（从1开始,只是用来区分角色属于哪个玩家，不能用来判断队伍，特别是双人模式中不适用）
        /// <summary>
        /// Newest frame whose actions are known; FixedUpdate only steps while iNowFrame is not
        /// ahead of it. In a local game it is moved forward each time a local frame is stamped.
        /// </summary>
        public ushort iSerFrame = 0;//服务器帧数
        /// <summary>
        /// Last frame whose action list has been applied; playWithFrame is called once per
        /// sub-step, and this guard makes each frame's actions run once rather than once per
        /// sub-step.
        /// </summary>
        uint iUseFrame = 0;//已经执行过的帧数
        /// <summary>
        /// True only inside FixedUpdate's catch-up loop; doSendAction and the move check in
        /// getInputInfo ignore input while it is set, so replayed sub-steps never emit new actions.
        /// </summary>
        bool bCachUpFrame = false;//正在快速播放

        //角色的相关逻辑，战斗中的各种基础逻辑，获得资料中的LocalPlayer
        public Fight m_fight;
        /// <summary>
        /// Start forces this to false, so the joystick path in getInputInfo is the one that runs
        /// and the Joystick object must exist in the scene.
        /// </summary>
        bool useMouse = false;
        JoyStick joyStick;
        Vector3 pos;

        /// <summary>
        /// Quick-chat phrases; ACTION_CHATINFO carries a 1-based index into this array, checked
        /// against its length before use, and the wenzi1 to wenzi4 buttons send 1 to 4.
        /// </summary>
        private static string[] arrChatInfo = new string[] { "集合怼人", "优先发育", "防守矿点", "快来支援" };

        //资源管理器，主要管理资源基地，出生点等
        public ResManager resoureManager;
        /// <summary>
        /// Root of the match UI, found in Awake; nearly every UI lookup in this class is a path
        /// relative to it, so renaming children under it breaks those lookups.
        /// </summary>
        public Transform uiPanel;//游戏界面的ui

        Transform skillSelect;//主动技能图标

        Text timeTxt;//游戏时间

        //当前玩家名次
        int[] arrRank;
        /// <summary>
        /// Seeded from the match key in initGameWithPlayer; aiRandom, nameRandom and endRandom are
        /// then seeded from its first three draws in that order, so changing the order of those
        /// lines changes every derived sequence.
        /// </summary>
        public System.Random random;//随机数生成的种子,保证双方游戏尽量统一,或者随机数需要的，有时候和game的随机数只取一个值（特别是复活的时候），所以另外开了一个
        /// <summary>
        /// Drives AI names, roles, skins and anchor values in checkAddAi and initGameWithPlayer;
        /// calls must happen at the same simulation points on every client or later draws diverge.
        /// </summary>
        public System.Random aiRandom;//保证双方ai数量一致
        /// <summary>
        /// Used by checkAddQizi to pick one of four spawn points for the qizi object.
        /// </summary>
        public System.Random endRandom;//保证双方ai数量一致
        /// <summary>
        /// Frame number sent in RECONNECT_GAME_FRAME; set when a gap in received frames is detected
        /// and reset to 0 by doReConnectInGame.
        /// </summary>
        uint iReconnectFrameNum = 0;//需要重连的帧

        /// <summary>
        /// Four spawn points for the qizi object on the default map; coordinates are world units,
        /// which checkAddQizi divides by 10000 to get scene position, and one entry is chosen by
        /// endRandom.Next() % 4.
        /// </summary>
        public static Vector2[] arrQiZiWeizhi = new Vector2[] { new Vector2(0, -70000), new Vector2(-44000, -26000), new Vector2(0, 70000), new Vector2(44000, 26000) };
        /// <summary>
        /// Spawn points used instead of arrQiZiWeizhi when iNowMapNum is 1.
        /// </summary>
        public static Vector2[] arrQiZiWeizhi2 = new Vector2[] { new Vector2(-61000, 9000), new Vector2(-30000, 60000), new Vector2(61000, -9000), new Vector2(30000, -60000) };
        /// <summary>
        /// Spawn points used instead of arrQiZiWeizhi when iNowMapNum is 2.
        /// </summary>
        public static Vector2[] arrQiZiWeizhi3 = new Vector2[] { new Vector2(-59000, 0), new Vector2(0, 59000), new Vector2(59000, 0), new Vector2(0, -59000) };
        //时间同步用相关变量
        bool bTool = false;
        /// <summary>
        /// Skill slot requested from the keyboard in Update; getInputInfo sends it once if the
        /// fight allows it and then clears it back to 0 either way.
        /// </summary>
        int bSkill = 0;
        bool bRun = false;
        /// <summary>
        /// One-shot attack request set by the Space key; getInputInfo consumes and clears it on the
        /// next sub-step.
        /// </summary>
        bool bAttack = false;
        /// <summary>
        /// Counts world sub-steps, not frames; every 50 sub-steps (one second at the 0.02 s
        /// sub-step noted in playWithFrame) it triggers updateTimes and checkAddAi, and updateTimes
        /// divides it by 50 to get elapsed seconds.
        /// </summary>
        public int iFrameTimeTime = 0;//主要用来刷新时间
        /// <summary>
        /// Team of the local player, 1 to 3; score boxes, minimap icons, chat and kill-feed colours
        /// are all laid out relative to it.
        /// </summary>
        public int iMyTeam = 0;
        /// <summary>
        /// Camera follower; Update re-attaches it to m_fight whenever its target becomes null.
        /// </summary>
        public CameFollow cameFollow;//主要用来跟随角色
        ChatMgr chatMgr;
        int iChatInfoCd = 0;
        public Fight dmwFight= null;
        public int iShowMowang = 0;
        //////////////////////////////////////////////// 逻辑相关变量
        //是否进入游戏了
        bool bZhengChang = false;
        /// <summary>
        /// Sub-step backlog recorded at the first catch-up before the match is shown; used as the
        /// 100% mark of the loading bar, and 0 means not yet recorded.
        /// </summary>
        long needCatchFrame = 0;
        /// <summary>
        /// Loading overlay; while it is active, chat tips and kill-feed effects are suppressed and
        /// updateLoading writes its fill.
        /// </summary>
        public Transform loading;
        public int iSelectTimes;
        /// <summary>
        /// Set when a first-spawn relive is sent, so repeated presses of "sure" or "queren" do
        /// nothing until Update counts iSendBornTime down to zero and clears this again.
        /// </summary>
        public bool bSendFirstBorn = false;//发送了进入游戏的按钮
        /// <summary>
        /// Highest loading fraction shown so far; FixedUpdate only raises it, so the bar never
        /// moves backwards when the backlog grows.
        /// </summary>
        float iOldPro = 0;
        /// <summary>
        /// Set by doGameEnd and doShowResult; once true FixedUpdate stops stepping the simulation
        /// and Update stops the disconnect timer.
        /// </summary>
        bool bEnd = false;
        int iSelectPersonNum = 0;
        public BossManager bossManager;
        int iShowKillTimes = 0;

        /// <summary>
        /// Game sort taken from initGameWithPlayer; sort 2 uses the individual ranking panel and
        /// ignores team win score, while other sorts use the three team score boxes.
        /// </summary>
        public int iGameSort = 0;
        /// <summary>
        /// Set at the end of either init method; FixedUpdate does nothing before that because the
        /// player and building lists do not exist yet.
        /// </summary>
        bool bInitPlayerEnd = false;

        /// <summary>
        /// Makes doShowResult build the result screen only once even if the score check and the
        /// end-frame check both reach it.
        /// </summary>
        bool bShowResult = false;

        /// <summary>
        /// Cleared in doTrueEnd; mid-game joins themselves arrive in each ActionList and go through
        /// checkAddPlayer.
        /// </summary>
        public List<Player_New_JoinList> joinList;//玩家新加入列表

        /// <summary>
        /// Counts every sub-step played, including catch-up ones.
        /// </summary>
        int playFrameNum = 0;

        //本地通过输入记录的操作，仅仅用来在单机/双人的模式中
        List<ActionItem> arrLocalActionItem;

        /// <summary>
        /// Player list received at match start; kept only so doTrueEnd can clear it.
        /// </summary>
        List<Player_Item> playerList;//开始的时候的玩家列表
        //不同队伍的技术加成数量（采集经济）
        public List<int[]> arrTeamSkillAdd;

        /// <summary>
        /// Index is player position minus one: actions address entries by iAction2 - 1, and late
        /// joiners and added AI are appended, after which arrRank is rebuilt to the identity order.
        /// </summary>
        public List<Fight> arrPlayerController;//联网中玩家数量

        /// <summary>
        /// Twenty buckets, one per map grid cell from getInputBuildNum (4 rows of 5); each building
        /// is added to the bucket of its world position so neighbouring cells can be checked with
        /// getCanCheckBuild.
        /// </summary>
        public List<List<BuildCs>> arrMoreBuild;
        public List<BulletCs> arrBullet;
        public List<TrapCs> arrTrapCs;
        public List<BossManager> arrBoss;
        public List<BuildCs> arrOtherBuild;
        public List<MoguCs> arrMoguCs;
        /// <summary>
        /// Acted on only in playWithFrame when the current frame has no stored actions, so every
        /// frame already received is played before the match closes.
        /// </summary>
        bool bSerEnd = false;//接受服务器的包时候收到关闭的包,取的之前操作的时候可能由于帧数没收到然后服务器关了自己还没有关闭的情况

        //当前服务端和客户端的帧数
        uint iReconnectFrame = 0;
        /// <summary>
        /// Largest frame number seen in REMOTE_ACTION packets; compared against each new packet to
        /// decide whether iSerFrame moves.
        /// </summary>
        uint iSerFrameMax = 0;

        public int iHelpNum = 0;

        /// <summary>
        /// When non-zero, updateActionList applies only actions whose iAction1 equals it, and
        /// doSendAction stops showing the local move direction.
        /// </summary>
        int iActionLock = 0;//改造相关的指令
        /// <summary>
        /// Frame number to action list; filled by both network cases of ReceiveMessageDelegate and
        /// by local stamping, and a later list for the same frame replaces the earlier one.
        /// </summary>
        Dictionary<uint, ActionList> arrFrameInfo = new Dictionary<uint, ActionList>();

        /// <summary>
        /// 1-based indices into arrAi1Point used by checkAddMoGu on the default map; a value n
        /// selects arrAi1Point[n - 1], so the order of the point children matters.
        /// </summary>
        int[] arrMoguPos1 = new int[] { 33, 35, 31, 21, 12, 11, 30, 29, 29, 19, 6, 8 };
        /// <summary>
        /// Same kind of 1-based point indices, used when iNowMapNum is 1.
        /// </summary>
        int[] arrMoguPos2 = new int[] { 22, 24, 25, 31, 32, 16, 15, 9, 8, 6, 20, 4 };
        /// <summary>
        /// Same kind of 1-based point indices, used when iNowMapNum is 2.
        /// </summary>
        int[] arrMoguPos3 = new int[] { 26, 27, 8, 7, 29, 1, 10, 20, 34, 15, 6, 25 };

        /// <summary>
        /// Cursor into RandomName.arrName for AI players present at match start; starts at
        /// nameRandom.Next() % 450 and advances by 1 to 5 per AI.
        /// </summary>
        int iRandomNamePos = 0;
        System.Random nameRandom;

        public bool bTheProThree = false;
        int iEndTimes = 0;

        int iSetDirAngle = 0;//激光发散记录
        uint iSetDirFrame = 0;


        /// <summary>
        /// Frame number of the last REMOTE_ACTION packet; a new packet more than one frame past it
        /// triggers a resend request.
        /// </summary>
        ushort iNowReceiveFrame = 0;

        /// <summary>
        /// Countdown in Update calls after a relive request (180 or 120); Update runs per rendered
        /// frame, so at the 60 fps cap 180 is about three seconds.
        /// </summary>
        int iSendBornTime = 0;
        /// <summary>
        /// Match connection; null in games started without one, which is why each use is guarded or
        /// only reached when bLocalGame is false.
        /// </summary>
        NetworkManager netMgr;

        /// <summary>
        /// Seconds since the last frame packet; both network frame cases reset it, and Update
        /// disconnects after three seconds of silence in networked games.
        /// </summary>
        float iFrameCheckTimes = 0;//用来判断是否掉线的

        /// <summary>
        /// Position of the first cost badge on a build button; updateBuildIcon gives it to the
        /// first non-zero cost.
        /// </summary>
        private Vector3 SKILL_COST_POS1 = new Vector3(27f, -51f, 0);
        /// <summary>
        /// Position of the second cost badge on a build button.
        /// </summary>
        private Vector3 SKILL_COST_POS2 = new Vector3(-27f, -51f, 0);

        /// <summary>
        /// Per-team count shown as "mu" icons by updateResPoint, indexed by team minus one.
        /// </summary>
        public int[] arrMuPointNum = new int[3];
        /// <summary>
        /// Per-team count shown as "mshi" icons after the "mu" ones; the two counts share four icon
        /// slots per box.
        /// </summary>
        public int[] arrShiPointNum = new int[3];
        private int[] iTeam1ResAdd;
        private int[] iTeam2ResAdd;
        private int[] iTeam3ResAdd;
        /// <summary>
        /// Set by doSendShuijingBoom to 3 - iSort, so iSort 1 gives 2 and iSort 2 gives 1.
        /// </summary>
        public int iWinTeam = 0;


        /// <summary>
        /// When true, actions never leave the process: doSendAction queues them and FixedUpdate or
        /// playWithFrame stamps them onto the next frame; the tutorial forces it true.
        /// </summary>
        public bool bLocalGame;//区分真实游戏还是有个假的执行过程

        /// <summary>
        /// doTrueEnd stores this plus one back under Contans.KEY_JUSHU.
        /// </summary>
        public int iJushu = 0;

        /// <summary>
        /// Tutorial presenter; its active state also blocks joystick input in getInputInfo.
        /// </summary>
        public HelpShowCs helpCs;//新手引导用表现
        /// <summary>
        /// While positive, Update increments it and advances the tutorial once when it reaches 240,
        /// then resets it to 0.
        /// </summary>
        int iHelpChgTimes = 0;

        /// <summary>
        /// The single live qizi object; checkAddQizi only counts towards a new spawn while this is
        /// null.
        /// </summary>
        public QiziCs qizi;
        /// <summary>
        /// Sub-step counter towards the next qizi spawn; spawning happens when it reaches 250, five
        /// seconds of sub-steps at 0.02 s.
        /// </summary>
        public int iAddQiziTime = 0;
        /// <summary>
        /// One-shot broadcast flags: slots 0 to 2 mark the first box to pass 500 (only one of them
        /// can fire, since all three must be clear), slots 3 to 5 mark each box passing 900.
        /// </summary>
        private int[] arrBobaoRemind = new int[6];

        //客户端、服务器、主循环之间的时间相关
        int I_COM_FRAMENUM = 3;

        string sDebugInfo = "";
        /// <summary>
        /// Sub-steps done in the current frame; starts at 3 so the very first playWithFrame call
        /// applies frame 1's actions before any sub-step, and updateActionList resets it to 0 to
        /// open the next frame's three sub-steps.
        /// </summary>
        int iOpTimes = 3;//操作循环中帧的数量

        int iSendErrorNum = 0;

        int bSendRelive = 0;//发送复活协议的时间

        /// <summary>
        /// Update-call countdown for the kill banner; doShowLiansha sets 100 and reaching zero
        /// hides it.
        /// </summary>
        int iShowLianShaTimes = 0;

        /// <summary>
        /// Sub-step countdown for the rising skill reminder; alpha is this value over 120, so 60
        /// left gives half opacity.
        /// </summary>
        int iSelectedSkillAnim = 0;

        /// <summary>
        /// Map family: 0, 1 or 2 select different bounds and layouts in initGameWithPlayer and
        /// initBuild; the tutorial sets 2.
        /// </summary>
        public int iNowMapSort = 1;
        /// <summary>
        /// Level within map family 1, taken from iGameLv; also picks the qizi point table and the
        /// mushroom point table.
        /// </summary>
        public int iNowMapNum = 1;
        public bool bFirstLvMax = false;

        /// <summary>
        /// Cleared when Skill1 is pressed at tutorial step 9 and set again at step 10, so the tower
        /// can be built only once in between.
        /// </summary>
        private bool bCanBuilld1 = true;//是否可以建造防御塔1的开关

        /// <summary>
        /// Update-call cooldown after sending a chat phrase; 500 calls is roughly eight seconds at
        /// the 60 fps cap.
        /// </summary>
        private int iChatSendCd = 0;

        /// <summary>
        /// Set to 3000 when a skill choice is sent.
        /// </summary>
        public int bSendSelectSkill = 0;

        /// <summary>
        /// Per-team points towards 1000, indexed by team minus one; updateWinScore adds to it and
        /// ends the match at 1000.
        /// </summary>
        public int[] arrWinScore = new int[3];
        /// <summary>
        /// Boss created by createHaigui on map family 1, level 1.
        /// </summary>
        public BossManager haiguiCs;//控制海怪的脚本

        public int iHaiGuiRefashTimes = 0;

        /// <summary>
        /// Persisted under PlayerPrefs KEY_AUTO and toggled by btnAuto; initGameWithPlayer forces
        /// it on and the tutorial turns it off at step 1 and on at step 7.
        /// </summary>
        public bool autoAttack = true;//是否开启自动攻击
        /// <summary>
        /// Number of teams; Awake sets 3, and it bounds the team loops in checkAddAi and
        /// doShowResult.
        /// </summary>
        public int iAllTeamNum = 3;//对战队伍数量来安排比赛
        /// <summary>
        /// Created only for level 2 and filled in initBuild with the four tanshe children.
        /// </summary>
        public List<GameItemCs> arrTiaoBan;
        /// <summary>
        /// Vertical offsets given to the three score boxes: lowest score -60, middle 0, highest 60.
        /// </summary>
        public int[] arrToPos;

        /// <summary>
        /// 1 when the caller asked for game sort 3 (then treated as sort 1) and 2 otherwise; model
        /// 1 adds the qizi spawn to each sub-step.
        /// </summary>
        public int iModel = 1;
        /// <summary>
        /// Score boxes, fetched lazily: box 1 is the local team, box 2 the "other" team (2 if the
        /// local team is 1, else 1), box 3 the remaining team.
        /// </summary>
        AnimBySelf tranScore1;
        AnimBySelf tranScore2;
        AnimBySelf tranScore3;
        /// <summary>
        /// Tutorial-map building kept for later tutorial steps.
        /// </summary>
        BuildCs kuang1;
        /// <summary>
        /// Tutorial-map building that step 12 damages on behalf of the added AI.
        /// </summary>
        BuildCs kuang2;
        /// <summary>
        /// Result panel built by doShowResult under the home canvas; hidden until showResultTrue
        /// shows it.
        /// </summary>
        GameObject end;//战局结束后的终结界面

        //初始化各种数据，在awake中
        void Awake()
        {
            // Caps rendering at 60 fps; the simulation advances from FixedUpdate, and the
            // countdowns in Update count rendered frames at this rate.
            Application.targetFrameRate = 60;
            arrLocalActionItem = new List<ActionItem>();
            joinList = new List<Player_New_JoinList>();
            // Absolute path lookup; Awake fails if the scene has no root object named UIPanel.
            uiPanel = GameObject.Find("/UIPanel").transform;

            helpCs = uiPanel.Find("Help").gameObject.GetComponent<HelpShowCs>();
            helpCs.gameObject.SetActive(false);
            // Gives the tutorial presenter a back-reference before any tutorial step runs.
            helpCs.doInit(this);
            //界面上的按钮初始化
            EventTriggerListener.Get(uiPanel.Find("Attack").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("Skill1").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("Skill2").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("Skill3").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("Skill4").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("Skill").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("ChgBuild").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("UI/sell").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("btnAuto").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("Help1/Start").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("fhLayer/Relive").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("remind/model1/sure").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("remind/model2/sure").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("remind/model3/sure").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("remindIcon").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("LTBtn").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("wenzibg/wenzi1").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("wenzibg/wenzi2").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("wenzibg/wenzi3").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("wenzibg/wenzi4").gameObject).onClick = doButton;

            EventTriggerListener.Get(uiPanel.Find("Back").gameObject).onClick = doButton;

            // GetInt returns 0 for a missing key, so auto attack starts off until the player turns
            // it on once.
            if (PlayerPrefs.GetInt("KEY_AUTO") == 0)
            {
                autoAttack = false;
                uiPanel.Find("btnAuto/raw").gameObject.SetActive(false);
            }
            else
            {
                autoAttack = true;
                uiPanel.Find("btnAuto/raw").gameObject.SetActive(true);
            }
            // Built here because field initialisers cannot refer to the instance fields
            // SKILL_COST_POS1 and SKILL_COST_POS2.
            ARR_SKILL_COST_POS = new Vector3[] { SKILL_COST_POS1, SKILL_COST_POS2 };

            loading = uiPanel.Find("Loading");
            timeTxt = uiPanel.Find("UI/time/time_text").GetComponent<Text>();

            // Three 50-entry arrays added in team order, so arrTeamSkillAdd[team - 1] is that
            // team's array.
            iTeam1ResAdd = new int[50];
            iTeam2ResAdd = new int[50];
            iTeam3ResAdd = new int[50];
            arrTeamSkillAdd = new List<int[]>();
            arrTeamSkillAdd.Add(iTeam1ResAdd);
            arrTeamSkillAdd.Add(iTeam2ResAdd);
            arrTeamSkillAdd.Add(iTeam3ResAdd);
            EventTriggerListener.Get(uiPanel.Find("AiAttack").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("AiDef").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("AiAllAttack").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("AiAddAi").gameObject).onClick = doButton;

            // The stored value is read and then replaced with 20 on the next line.
            iJushu = PlayerPrefs.GetInt(Contans.KEY_JUSHU);
            iJushu = 20;//设置为20，不需要设置对战数据
            iAllTeamNum = 3;
            // The three skill-choice buttons; doButton reads the digit at index 13 of their names,
            // the character right after "select_skill_".
            EventTriggerListener.Get(uiPanel.Find("SkillChose/select_skill_1").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("SkillChose/select_skill_2").gameObject).onClick = doButton;
            EventTriggerListener.Get(uiPanel.Find("SkillChose/select_skill_3").gameObject).onClick = doButton;
        }

        // Use this for initialization
        void Start()
        {
            // With the flag false, the joystick path runs and the Joystick object must exist;
            // otherwise that object is hidden.
            useMouse = false;
            useMouse = false;
            if (!useMouse)
            {
                joyStick = GameObject.Find("Joystick").GetComponent<JoyStick>();
                joyStick.resetJoyStick();
            }
            else
            {
                GameObject.Find("Joystick").SetActive(false);
            }
        }


        /// <summary>
        /// Removes the delegate added in initGameWithPlayer, so the network manager never calls
        /// into a destroyed component.
        /// </summary>
        void OnDestroy() {
            if (netMgr != null)
            {
                netMgr.DelMessageDelegate(ReceiveMessageDelegate);
            }
        }
        /// <summary>
        /// Writes the bar fill (0 to 1) only while the loading overlay is visible.
        /// </summary>
        void updateLoading(float fMount) {
            if (loading.gameObject.activeSelf)
            {
                loading.Find("bar_bg/bar").GetComponent<Image>().fillAmount = fMount;
            }
        }

        /// <summary>
        /// Game sort 2 hides the score panel, so there is nothing to draw.
        /// </summary>
        public void updateResPoint() {
            if (iGameSort == 2)
            {
                return;
            }
            if (tranScore1 == null)
            {
                tranScore1 = uiPanel.Find("Score/kuang1").GetComponent<AnimBySelf>();
                tranScore2 = uiPanel.Find("Score/kuang2").GetComponent<AnimBySelf>();
                tranScore3 = uiPanel.Find("Score/kuang3").GetComponent<AnimBySelf>();
            }
            // Picks which team goes in box 2: team 2 when the local team is 1, otherwise team 1;
            // the remaining team goes in box 3.
            int otherTeam = 1;
            if (iMyTeam == 1)
            {
                otherTeam = 2;
            }
            else {
                otherTeam = 1;
            }
            // For each team fills four icon slots: the first arrMuPointNum slots show "mu", the
            // next arrShiPointNum show "mshi", the rest are hidden. With 1 and 2 the slots read
            // mu, mshi, mshi, hidden; counts above four show only four.
            for (int i = 0; i < 3; i++)
            {
                if (i + 1 == iMyTeam)
                {
                    for (int m = 0; m < 4; m++)
                    {
                        Transform pointOne = tranScore1.transform.Find("point" + (m + 1));
                        if (m < arrMuPointNum[i] + arrShiPointNum[i])
                        {
                            if (m < arrMuPointNum[i])
                            {
                                pointOne.transform.Find("mu").gameObject.SetActive(true);
                                pointOne.transform.Find("mshi").gameObject.SetActive(false);
                            }
                            else {
                                pointOne.transform.Find("mshi").gameObject.SetActive(true);
                                pointOne.transform.Find("mu").gameObject.SetActive(false);
                            }
                            pointOne.gameObject.SetActive(true);
                        }
                        else {
                            pointOne.gameObject.SetActive(false);
                        }
                    }
                }
                else if (i + 1 == otherTeam)
                {
                    for (int m = 0; m < 4; m++)
                    {
                        Transform pointOne = tranScore2.transform.Find("point" + (m + 1));
                        if (m < arrMuPointNum[i] + arrShiPointNum[i])
                        {
                            if (m < arrMuPointNum[i])
                            {
                                pointOne.transform.Find("mu").gameObject.SetActive(true);
                                pointOne.transform.Find("mshi").gameObject.SetActive(false);
                            }
                            else {
                                pointOne.transform.Find("mshi").gameObject.SetActive(true);
                                pointOne.transform.Find("mu").gameObject.SetActive(false);
                            }
                            pointOne.gameObject.SetActive(true);
                        }
                        else
                        {
                            pointOne.gameObject.SetActive(false);
                        }
                    }
                }
                else {
                    for (int m = 0; m < 4; m++)
                    {
                        Transform pointOne = tranScore3.transform.Find("point" + (m + 1));
                        if (m < arrMuPointNum[i] + arrShiPointNum[i])
                        {
                            if (m < arrMuPointNum[i])
                            {
                                pointOne.transform.Find("mu").gameObject.SetActive(true);
                                pointOne.transform.Find("mshi").gameObject.SetActive(false);
                            }
                            else {
                                pointOne.transform.Find("mshi").gameObject.SetActive(true);
                                pointOne.transform.Find("mu").gameObject.SetActive(false);
                            }
                            pointOne.gameObject.SetActive(true);
                        }
                        else
                        {
                            pointOne.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        //玩家点击训练营，在外面更新了玩家角色之后，生成角色和建筑等
        public void initGameWithAi() {
            // Two-player practice setup from the fixed Player and Player2 children; the resource
            // manager gets a fixed seed of 1, so every run of this mode draws the same resource
            // numbers.
            arrPlayerController = new List<Fight>();
            arrBoss = new List<BossManager>();
            iMyTeam = 1;
            arrPlayerController.Add(transform.Find("Player").GetComponent<Fight>());
            resoureManager = GetComponent<ResManager>();
            resoureManager.random = new System.Random(1);
            bInitPlayerEnd = true;
            m_fight = arrPlayerController[0];
            // The local fight is position 1 on team 1 and the AI position 2 on team 2, matching
            // iMyPos = 1 set below.
            m_fight.initInfo(1, 1, true, "啊哈哈", 1, 1, 7, 0, new byte[6]);
            m_fight.doReLive(0);

            cameFollow = GameObject.Find("Main Camera").GetComponent<CameFollow>();
            cameFollow.follow = m_fight.transform;
            cameFollow.doSetFollow();

            Fight aiFight = transform.Find("Player2").GetComponent<Fight>();
            arrPlayerController.Add(aiFight);
            aiFight.initInfo(2, 2, false, "电脑1", 2, 1, 1, 0, new byte[6]);
            aiFight.doReLive(0);

            // arrRank starts as the identity order and updateRank sorts it by score.
            arrRank = new int[arrPlayerController.Count];
            for (int i = 0; i < arrRank.Length; i++)
            {
                arrRank[i] = i;
            }
            updateRank();

            iMyPos = 1;
            initBuild();
            initSkillUi(m_fight.roleCs);
            m_fight.updateSkillIcon();
        }

        //玩家开始战斗之前，根据玩家列表生成角色和建筑等
        public void initGameWithPlayer(List<Player_Item> playerList,ushort iRandomKey, int iGameSort, int iGameLv, NetworkManager netMgr,bool bLocal) {

            //判断是否进入了新手引导
            iNowMapNum = iGameLv;
            // The tutorial flag comes from the home screen; it starts the step machine at 1,
            // switches to the tutorial map family 2 and hides the back button and clock.
            if (AppDelegate.sharedApplication().homeManager.bHelp)
            {
                iHelpNum = 1;
                iNowMapSort = 2;
                uiPanel.Find("Back").gameObject.gameObject.SetActive(false);
                timeTxt.gameObject.SetActive(false);
                timeTxt.transform.parent.Find("help").gameObject.SetActive(true);
            }
            else {
                iHelpNum = 0;
                uiPanel.Find("Back").gameObject.gameObject.SetActive(true);
                helpCs.hideFinger();
                timeTxt.gameObject.SetActive(true);
                timeTxt.transform.parent.Find("help").gameObject.SetActive(false);
            }
            // Forced on for every match regardless of the saved preference; checkHelpNum may turn
            // it off again.
            autoAttack = true;

            // Collects AiMapCs children whose names contain "point", in child order; the mushroom
            // tables index this list 1-based, so reordering these children moves spawns. The list
            // is appended to, not reset.
            if (iNowMapSort != 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform trans = transform.GetChild(i);
                    if (trans.name.IndexOf("point") != -1)
                    {
                        AiMapCs one = trans.GetComponent<AiMapCs>();
                        one.initPointArray();
                        arrAi1Point.Add(one);
                    }
                }
            }
            // The delegate is registered only when a connection is passed; local matches receive
            // nothing over the network.
            this.netMgr = netMgr;
            if (netMgr != null)
            {
                this.netMgr.AddMessageDelegate(ReceiveMessageDelegate);
            }

            bLocalGame = bLocal;
            Debug.LogError("当前是否前台" + bLocalGame);
            // Game sort 3 is remapped to sort 1 with model 1; every other sort keeps its value and
            // uses model 2. The parameter shadows the field, so the checks below use the remapped
            // parameter.
            if (iGameSort == 3)
            {
                iModel = 1;
                iGameSort = 1;
            }
            else
            {

                iModel = 2;
            }
            if (iGameSort == 2)
            {
                this.iGameSort = 2;
                uiPanel.transform.Find("UI/paihang").gameObject.SetActive(true);
                uiPanel.transform.Find("Score").gameObject.SetActive(false);
            }
            else {
                this.iGameSort = iGameSort;
                uiPanel.transform.Find("UI/paihang").gameObject.SetActive(false);
                uiPanel.transform.Find("Score").gameObject.SetActive(true);
                uiPanel.Find("Score/kuang2/score2").GetComponent<Text>().text = "0/1000";
                uiPanel.Find("Score/kuang2/proUp").GetComponent<Image>().fillAmount = 0;
                uiPanel.Find("Score/kuang2/anim2/addScore2").gameObject.gameObject.SetActive(false);
                uiPanel.Find("Score/kuang1/score1").GetComponent<Text>().text = "0/1000";
                uiPanel.Find("Score/kuang1/proUp").GetComponent<Image>().fillAmount = 0;
                uiPanel.Find("Score/kuang1/anim1/addScore1").gameObject.gameObject.SetActive(false);
                uiPanel.Find("Score/kuang3/score3").GetComponent<Text>().text = "0/1000";
                uiPanel.Find("Score/kuang3/proUp").GetComponent<Image>().fillAmount = 0;
                uiPanel.Find("Score/kuang3/anim3/addScore3").gameObject.gameObject.SetActive(false);
                updateResPoint();
            }

            // At three sub-steps of 0.02 s per frame, 6000 frames is 360 s and 8000 frames is 480
            // s, which is why the clock starts at 06:00 or 08:00.
            if (this.iGameSort == 2)
            {
                iEndFrame = 6000;
                timeTxt.text = string.Format("{0:D2}:{1:D2}", 6, 00);
            }
            else {
                iEndFrame = 8000;
                timeTxt.text = string.Format("{0:D2}:{1:D2}", 8, 00);
            }

            Debug.LogError("当前帧数" + iEndFrame);
            // The tutorial sets an end frame so high that the time limit never arrives.
            if (iHelpNum != 0)
            {
                iEndFrame = 99999999;
                uiPanel.Find("SkillSelected").gameObject.SetActive(false);
                uiPanel.Find("LTBtn").gameObject.SetActive(false);
            }
            else {
                uiPanel.Find("SkillSelected").gameObject.SetActive(true);
                uiPanel.Find("LTBtn").gameObject.SetActive(true);
            }

            this.playerList = playerList;
            if (iNowMapNum == 2)
            {
                arrTiaoBan = new List<GameItemCs>();
            }

            // Every client with the same key builds the same sequence; all later simulation
            // randomness descends from this object.
            random = new System.Random(iRandomKey);
            uiPanel.transform.Find("Bobao").gameObject.SetActive(false);
            if (iHelpNum != 0)
            {
                uiPanel.Find("Map").gameObject.SetActive(false);
                uiPanel.Find("remind").gameObject.SetActive(false);
                uiPanel.Find("remindIcon").gameObject.SetActive(false);

                uiPanel.transform.Find("Score").gameObject.SetActive(false);
                uiPanel.transform.Find("UI/paihang").gameObject.SetActive(false);
                bLocalGame = true;
            }
            else
            {
                uiPanel.Find("Map").gameObject.SetActive(true);
                uiPanel.Find("remind").gameObject.SetActive(true);
                uiPanel.Find("remindIcon").gameObject.SetActive(true);

                // Shows the reminder image for the current level (0, 1 or 2); other values leave
                // all three as they were.
                if (iNowMapNum == 0)
                {
                    uiPanel.Find("remind/model1/map1").gameObject.SetActive(true);
                    uiPanel.Find("remind/model1/map2").gameObject.SetActive(false);
                    uiPanel.Find("remind/model1/map3").gameObject.SetActive(false);
                }
                else if (iNowMapNum == 1)
                {
                    uiPanel.Find("remind/model1/map1").gameObject.SetActive(false);
                    uiPanel.Find("remind/model1/map2").gameObject.SetActive(true);
                    uiPanel.Find("remind/model1/map3").gameObject.SetActive(false);
                }
                else if (iNowMapNum == 2)
                {
                    uiPanel.Find("remind/model1/map1").gameObject.SetActive(false);
                    uiPanel.Find("remind/model1/map2").gameObject.SetActive(false);
                    uiPanel.Find("remind/model1/map3").gameObject.SetActive(true);
                }
                // Picks the reminder text and icon: model 1 uses the second set; model 2 uses the
                // third set for game sort 2 and the first set otherwise.
                if (iModel == 1)
                {
                    uiPanel.Find("remind/model1/Text1").gameObject.SetActive(false);
                    uiPanel.Find("remind/model1/Text2").gameObject.SetActive(true);
                    uiPanel.Find("remind/model1/Text3").gameObject.SetActive(false);

                    uiPanel.Find("remindIcon/model1").gameObject.SetActive(false);
                    uiPanel.Find("remindIcon/model2").gameObject.SetActive(true);
                    uiPanel.Find("remindIcon/model3").gameObject.SetActive(false);
                }
                else
                {
                    if (iGameSort == 2)
                    {
                        uiPanel.Find("remind/model1/Text1").gameObject.SetActive(false);
                        uiPanel.Find("remind/model1/Text2").gameObject.SetActive(false);
                        uiPanel.Find("remind/model1/Text3").gameObject.SetActive(true);
                        uiPanel.Find("remindIcon/model1").gameObject.SetActive(false);
                        uiPanel.Find("remindIcon/model2").gameObject.SetActive(false);
                        uiPanel.Find("remindIcon/model3").gameObject.SetActive(true);
                        uiPanel.Find("Map/MapqiziIcon").gameObject.SetActive(false);
                    }
                    else
                    {
                        uiPanel.Find("remind/model1/Text1").gameObject.SetActive(true);
                        uiPanel.Find("remind/model1/Text2").gameObject.SetActive(false);
                        uiPanel.Find("remind/model1/Text3").gameObject.SetActive(false);
                        uiPanel.Find("remindIcon/model1").gameObject.SetActive(true);
                        uiPanel.Find("remindIcon/model2").gameObject.SetActive(false);
                        uiPanel.Find("remindIcon/model3").gameObject.SetActive(false);
                        uiPanel.Find("Map/MapqiziIcon").gameObject.SetActive(false);
                    }
                }
            }
            // Three child generators seeded from the next three draws of random, so their
            // sequences depend on how many draws came before.
            aiRandom = new System.Random(random.Next());
            nameRandom = new System.Random(random.Next());
            endRandom = new System.Random(random.Next());

            resoureManager = GetComponent<ResManager>();
            // The resource manager receives the same random object, so its draws interleave with
            // the spawn draws made here.
            resoureManager.initResMgr(random, this);

            arrBullet = new List<BulletCs>();
            arrBoss = new List<BossManager>();
            arrTrapCs = new List<TrapCs>();
            arrPlayerController = new List<Fight>();
            arrMoguCs = new List<MoguCs>();
            arrOtherBuild = new List<BuildCs>();
            // Starting offset for AI names; advanced by a further random step for each AI in the
            // loop below.
            iRandomNamePos = nameRandom.Next() % 450;
            // Sets the global map bounds in Contans for the map family and level; these are
            // static, so they apply to everything that reads them until the next match sets them
            // again.
            if (iNowMapSort == 0)
            {
                Contans.BIANJIE_X = 98000;
                Contans.BIANJIE_Y = 77500;
                Contans.BIANJIE_X = 11270;
                Contans.BIANJIE_Y = 11080;
                uiPanel.Find("Map1/Map1").gameObject.SetActive(true);
                uiPanel.Find("Map1/Map2").gameObject.SetActive(false);
                uiPanel.Find("Map1/Map3").gameObject.SetActive(false);
            }
            else if (iNowMapSort == 1)
            {
                Contans.BIANJIE_X = 108500;
                Contans.BIANJIE_Y = 108500;
                uiPanel.Find("Map1/Map1").gameObject.SetActive(false);
                uiPanel.Find("Map1/Map2").gameObject.SetActive(false);
                if (iNowMapNum == 0)
                {
                    uiPanel.Find("Map1/Map3").gameObject.SetActive(true);
                    uiPanel.Find("Map1/Map4").gameObject.SetActive(false);
                    uiPanel.Find("Map1/Map5").gameObject.SetActive(false);
                }
                else if (iNowMapNum == 1)
                {
                    uiPanel.Find("Map1/Map3").gameObject.SetActive(false);
                    uiPanel.Find("Map1/Map4").gameObject.SetActive(true);
                    uiPanel.Find("Map1/Map5").gameObject.SetActive(false);
                    Contans.BIANJIE_X = 112000;
                    Contans.BIANJIE_Y = 115000;
                }
                else if (iNowMapNum == 2)
                {
                    uiPanel.Find("Map1/Map3").gameObject.SetActive(false);
                    uiPanel.Find("Map1/Map4").gameObject.SetActive(false);
                    uiPanel.Find("Map1/Map5").gameObject.SetActive(true);
                    Contans.BIANJIE_X = 120000;
                    Contans.BIANJIE_Y = 117800;
                }
            }
            else if (iNowMapSort == 2)
            {
                Contans.BIANJIE_X = 120000;
                Contans.BIANJIE_Y = 117800;
                uiPanel.Find("Map1/Map1").gameObject.SetActive(false);
                uiPanel.Find("Map1/Map2").gameObject.SetActive(false);
                uiPanel.Find("Map1/Map3").gameObject.SetActive(false);
            }
            // Spawns one fight per list entry, offset by index along x so the prefabs do not start
            // on top of each other.
            for (int i = 0; i < playerList.Count; i++)
            {
                Player_Item one = playerList[i];
                GameObject player = AppFacade.panelMgr.InitUIPrefebByName("Role/SmlPlayer", this.transform, new Vector3(7.5f + i, 3, 0), -1);
                Fight fight = player.GetComponent<Fight>();
                if (one.bMy)
                {
                    // The local player's list index plus one becomes iMyPos, and the AudioListener
                    // moves onto its object; doTrueEnd re-enables the camera's listener.
                    iMyPos = (ushort)(i + 1);
                    m_fight = fight;
                    m_fight.gameObject.AddComponent<AudioListener>();

                    fight.initInfo(i + 1, one.iRoleId, true, one.sName, one.playerId, one.bJiRen, one.iBaseSkill, one.iSkin, new byte[] { one.build1, one.build2, one.build3 });
                    fight.bPlayer = true;
                    // dir and dir_new start from the same value; getInputInfo sends a move only
                    // when a new reading differs from dir.
                    pos = m_fight.m_trans.position;
                    dir = m_fight.m_trans.position;
                    dir_new = m_fight.m_trans.position;
                    initSkillUi(m_fight.roleCs);
                    updateResInfo();

                    cameFollow = GameObject.Find("Main Camera").GetComponent<CameFollow>();
                    cameFollow.follow = player.transform;
                    cameFollow.doSetFollow();
                }
                else if (one.playerId > 2100000000)
                {
                    // AI names come from RandomName at the cursor modulo (length - 1), and the
                    // seventh initInfo value is drawn as 1 to 3 from aiRandom instead of taken
                    // from the list.
                    string name = RandomName.arrName[iRandomNamePos % (RandomName.arrName.Length - 1)];
                    iRandomNamePos += nameRandom.Next() % 5 + 1;
                    int aiAnchor = aiRandom.Next() % 3 + 1;
                    fight.initInfo(i + 1, one.iRoleId, false, name, one.playerId, one.bJiRen, (byte)aiAnchor, one.iSkin, new byte[] { one.build1, one.build2, one.build3 });
                }
                else {
                    fight.initInfo(i + 1, one.iRoleId, false, one.sName, one.playerId, one.bJiRen, one.iBaseSkill, one.iSkin, new byte[] { one.build1, one.build2, one.build3 });
                }
                if (one.playerId > 2100000000)
                {
                    fight.setAi(aiRandom, true);
                }
                // In the tutorial players spawn at once; otherwise they enter through a relive
                // action.
                if (iHelpNum != 0)
                {
                    fight.doReLive(0);
                }
                // one.iRoleId fills the team slot of initInfo and is counted as the team here, so
                // it must be 1 to 3; arrTeamPlayerNum counts every list entry, AI included.
                arrTeamNum[one.iRoleId - 1]++;
                arrTeamPlayerNum[one.iRoleId - 1]++;
                // Zero-based position on the fight, unlike the one-based iMyPos on this class.
                fight.iMyPos = i;
                arrPlayerController.Add(fight);
            }

            arrRank = new int[arrPlayerController.Count];
            for (int i = 0; i < arrRank.Length; i++)
            {
                arrRank[i] = i;
            }
            // Buildings are placed only after the player list exists, because initBuild reads map
            // settings set above.
            initBuild();
            updateLoading(0.3f);
            bInitPlayerEnd = true;
            // Zooms the camera to distance 45 at normal speed for the start of play.
            doSetDist(45, 1);
            GameObject.Find("OtherPanel").GetComponent<OtherPanelCs>().doRest();
            // Runs tutorial step 1 when iHelpNum is 1; for a normal match it only logs.
            checkHelpNum();
        }

        public void doSelectPerson(int iSelectPersonNum)
        {
            // Shows the icon whose 1-based number equals the argument and hides the other five; 0
            // or anything above 6 hides all.
            for (int i = 0; i < 6; i++)
            {
                if (i + 1 == iSelectPersonNum)
                {
                    uiPanel.Find("select_ren/main_bg/skill_bg/skill_mask/icon" + (i + 1)).gameObject.SetActive(true);
                }
                else
                {
                    uiPanel.Find("select_ren/main_bg/skill_bg/skill_mask/icon" + (i + 1)).gameObject.SetActive(false);
                }
            }
        }

        //重连后发送的请求帧
        public void doSendReconnect()
        {
            // Asks the server to resend frames, sending the frame where the gap was found and the
            // last frame received, both as 16-bit values.
            NetBitStream bitMsg = new NetBitStream();
            bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.RECONNECT_GAME_FRAME);
            bitMsg.WriteUShort((ushort)iReconnectFrameNum);
            bitMsg.WriteUShort(iNowReceiveFrame);
            netMgr.Send(bitMsg);
        }

        //接受服务器返回来的消息，先进来
        public void ReceiveMessageDelegate(NetBitStream bitStream)
        {
            // Each handled case pops its message from the network queue; unhandled ids fall
            // through untouched.
            if (bitStream != null)
            {
                ActionList list;
                int wTypeMessage = bitStream.MsgId;
                byte byteCount;
                switch (wTypeMessage)
                {
                    case (int)ERemote.REMOTE_ACTION:
                        netMgr.popMsg(wTypeMessage);

                        // Parses one frame's actions and stores it by frame number, replacing any
                        // list already stored for that frame.
                        list = new ActionList();
                        list.Analysis(bitStream);//解析操作
                        if (!arrFrameInfo.ContainsKey(list.iFrameNum))
                        {
                            arrFrameInfo.Add(list.iFrameNum, list);
                        }
                        else
                        {
                            arrFrameInfo[list.iFrameNum] = list;
                        }


                        // Lowest frame number seen so far, starting from 65535.
                        if (list.iFrameNum < iSerFrameMin)
                        {
                            iSerFrameMin = list.iFrameNum;
                        }

                        // A new highest frame moves iSerFrame forward so FixedUpdate may step up
                        // to it.
                        if (list.iFrameNum > iSerFrameMax)
                        {
                            iSerFrameMax = list.iFrameNum;
                            iSerFrame = list.iFrameNum;//当前服务器的帧数
                        }
                        else if (list.iFrameNum + 500 < iSerFrameMax)
                        {
                            // A frame more than 500 below the maximum moves iSerFrame back to it:
                            // with a maximum of 1000, frame 400 sets iSerFrame to 400, while frame
                            // 900 changes nothing.
                            iSerFrame = list.iFrameNum;
                        }
                        //当获取的服务器帧数比他大1说明处理过程中发生了丢帧，只有发帧频率够大才不会照成丢帧
                        if (list.iFrameNum - iNowReceiveFrame > 1)//客户端等待代码执行，不会记录没收到消息的这段时间的信息，需要服务器重发、
                        {
                            // With last received 10 and this packet 13 the difference is 3, so a
                            // resend from 13 is requested and 13 becomes the last received frame;
                            // older or repeated frames give a difference of 1 or less and only
                            // update the counter.
                            iReconnectFrameNum = list.iFrameNum;
                            doSendReconnect();
                            iNowReceiveFrame = list.iFrameNum;
                        }
                        else
                        {
                            iNowReceiveFrame = list.iFrameNum;
                        }
                        // Any frame packet resets the three-second disconnect timer in Update.
                        iFrameCheckTimes = 0;
                        break;
                    case (int)ERemote.REMOTE_RECONNECT_ACTION:
                        netMgr.popMsg(wTypeMessage);
                        // A reconnect packet holds a count byte followed by that many frames,
                        // stored exactly like live frames but without moving iSerFrame, so they
                        // fill gaps below it.
                        byteCount = bitStream.ReadByte();

                        for (int i = 0; i < byteCount; i++)
                        {
                            list = new ActionList();
                            list.Analysis(bitStream);

                            if (list.iFrameNum < iReconnectFrameMin)
                            {
                                iReconnectFrameMin = list.iFrameNum;
                            }

                            // Keeps the frame number of the last list in the batch.
                            iReconnectFrame = list.iFrameNum;
                            if (!arrFrameInfo.ContainsKey(list.iFrameNum))
                            {
                                arrFrameInfo.Add(list.iFrameNum, list);
                            }
                            else
                            {
                                arrFrameInfo[list.iFrameNum] = list;
                            }
                        }
                        iFrameCheckTimes = 0;
                        break;
                    case (int)ERemote.REMOTE_GAME_END:
                        netMgr.popMsg(wTypeMessage);
                        // Only flagged here; playWithFrame closes the match once it reaches a
                        // frame with no stored actions.
                        bSerEnd = true;
                        break;
                    case (int)ERemote.UPDATE_GAME_END:
                        // Reads the new end frame before popping the message, so the payload is
                        // consumed first.
                        iEndFrame = bitStream.ReadUShort();
                        netMgr.popMsg(wTypeMessage);
                        break;
                }
            }
        }

        //更新操作一帧的内容，主要是为了实现联网游戏中的逻辑
        public void updateActionList(ActionList list)
        {
            // Applies one frame's actions in packet order; every client must apply the same lists
            // in the same order for the simulation to stay in step.
            for (int i = 0; i < list.arrActionItem.Length; i++)
            {
                ActionItem one = list.arrActionItem[i];

                // iAction2 is the 1-based player position; out-of-range positions are skipped
                // rather than throwing.
                if (one.iAction2 > arrPlayerController.Count || one.iAction2 < 1)
                {
                    continue;
                }
                // Dead players accept only relive, quit and skill selection.
                if (arrPlayerController[one.iAction2 - 1].bDead && one.iAction1 != (int)Fight_Action.ACTION_RELIVE && one.iAction1 != (int)Fight_Action.ACTION_QUIT && one.iAction1 != (int)Fight_Action.ACTION_SELECT_SKILL)
                {
                    continue;
                }
                if (iActionLock != 0 && iActionLock != one.iAction1)
                {
                    continue;
                }
                // Any applied action resets this counter on the acting fight.
                arrPlayerController[one.iAction2 - 1].iGuajiTimes = 0;
                if (one.iAction1 == (int)Fight_Action.ACTION_MOVE)
                {
                    arrPlayerController[one.iAction2 - 1].SetMoveDir(one.iAction4);
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_ATTACK)
                {
                    arrPlayerController[one.iAction2 - 1].shouldAttack(true);
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_TOOL)
                {
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_SELECT_SKILL)
                {
                    // iAction3 carries the chosen skill value for ACTION_SELECT_SKILL.
                    arrPlayerController[one.iAction2 - 1].doChoseSkill(one.iAction3);
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_RELIVE)
                {
                    // Relive spawns the fight; the extra work below runs only for the local
                    // player.
                    arrPlayerController[one.iAction2 - 1].doReLive(0);
                    if (m_fight != null)
                    {
                        if (m_fight == arrPlayerController[one.iAction2 - 1])
                        {
                            // The first relive after the reminder panel is shown closes it and may
                            // show the awakening panel for one build slot.
                            if (uiPanel.Find("remind").gameObject.activeSelf)
                            {
                                uiPanel.Find("remind").gameObject.SetActive(false);
                                try
                                {
                                    bool bShowAwake = false;
                                    int iAwakeBuildId = 0;
                                    int iAwakeSort = 0;
                                    // The three slot checks run in order, so the last awakened
                                    // slot whose level is not 5 wins: slots 1 and 3 both awakened
                                    // gives sort 3.
                                    if (m_fight.arrExolveCs[0].bAwake && AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[m_fight.roleCs.iId - 1].iBuildLv1 != 5)
                                    {
                                        bShowAwake = true;
                                        iAwakeBuildId = m_fight.roleCs.arrBuild[0];
                                        iAwakeSort = 1;
                                    }
                                    if (m_fight.arrExolveCs[1].bAwake && AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[m_fight.roleCs.iId - 1].iBuildLv2 != 5)
                                    {
                                        bShowAwake = true;
                                        iAwakeBuildId = m_fight.roleCs.arrBuild[1];
                                        iAwakeSort = 2;
                                    }
                                    if (m_fight.arrExolveCs[2].bAwake && AppDelegate.sharedApplication().homeManager.heroInfo.arrHeroList[m_fight.roleCs.iId - 1].iBuildLv3 != 5)
                                    {
                                        bShowAwake = true;
                                        iAwakeBuildId = m_fight.roleCs.arrBuild[2];
                                        iAwakeSort = 3;
                                    }
                                    if (bShowAwake)
                                    {
                                        // Evolve id is (role id - 1) * 3 + slot, so role 2 with
                                        // slot 3 reads entry 6.
                                        EvolveCs evolve = EvolveCs.getEvolveCsByIdSelf((m_fight.roleCs.iId - 1) * 3 + iAwakeSort);
                                        uiPanel.Find("JuexingTest").gameObject.SetActive(true);
                                        Sprite spAwake = Resources.Load("images/build_icon_" + iAwakeBuildId, typeof(Sprite)) as Sprite;
                                        uiPanel.Find("JuexingTest/buildInfo/icon").GetComponent<Image>().sprite = spAwake;
                                        uiPanel.Find("JuexingTest/buildInfo/Text").GetComponent<Text>().text = "" + evolve.buildName;
                                        uiPanel.Find("JuexingTest/Text1").GetComponent<Text>().text = "获得" + evolve.buildName + "的觉醒体验（本局有效）";
                                        uiPanel.Find("JuexingTest/Text2").GetComponent<Text>().text = "" + evolve.awake;
                                        // Invoke calls by method name, so renaming
                                        // closeJuexingTest stops the panel from closing after five
                                        // seconds.
                                        Invoke("closeJuexingTest", 5f);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Errors in this display-only block are logged so the
                                    // remaining actions of the frame still run.
                                    Debug.LogError(ex.ToString());
                                }
                            }
                            // Hides the relive layer for the local player after any relive.
                            uiPanel.Find("fhLayer").gameObject.SetActive(false);
                        }
                    }
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_SELL)
                {
                    arrPlayerController[one.iAction2 - 1].doSell();
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_USESKILL)
                {
                    // Skill slot 6 is the build change sent by the ChgBuild button; slots 1 to 5
                    // are ordinary skill uses.
                    if (one.iAction3 == 6)
                    {
                        arrPlayerController[one.iAction2 - 1].doUpdateBuild(false);
                    }
                    else
                    {
                        arrPlayerController[one.iAction2 - 1].doUseSkill(one.iAction3, true);
                    }
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_CHATINFO)
                {
                    Fight fight = arrPlayerController[one.iAction2 - 1];
                    // Only phrases from the local player's team are shown, and only for indexes 1
                    // to 4.
                    if (fight.iPlayerTeam == iMyTeam && one.iAction3 >= 1 && one.iAction3 <= arrChatInfo.Length)
                    {
                        checkShowChatRemind(arrChatInfo[one.iAction3 - 1], fight);
                    }
                }
                else if (one.iAction1 == (int)Fight_Action.ACTION_QUIT)
                {
                    Fight fight = arrPlayerController[one.iAction2 - 1];
                    // In game sort 2 a quitting player other than the local one is removed from
                    // the world.
                    if (fight != m_fight && iGameSort == 2)
                    {
                        fight.doPlayDes();
                    }
                }
            }
            if (list.bHaveJoin != 0)
            {
                // Players who joined in this frame are added after the frame's actions, so they
                // act from the next frame on.
                checkAddPlayer(list.joinList);
            }
            // Opens the three sub-steps of the frame just applied.
            iOpTimes = 0;
        }

        public void closeJuexingTest() {
            // Called by name through Invoke from updateActionList.
            uiPanel.Find("JuexingTest").gameObject.SetActive(false);
        }

        //一次循环中刷新的地方，负责整个世界的时间
        public void updateAllPlayerStep()
        {
            //新手引导中屏蔽掉攻击信号
            if (iHelpNum == 17 || iHelpNum == 19 || iHelpNum == 24 || iHelpNum == 25 || iHelpNum == 26)//到此为止
            {
                // The world step is frozen at tutorial steps 17, 19, 24, 25 and 26; pressing Skill
                // at step 19 or Skill3 at step 25 is what advances from those two.
                return;
            }
            // Counted here, so frozen tutorial steps also stop the clock and the timed spawns.
            iFrameTimeTime++;
            if (iFrameTimeTime % 50 == 0)
            {
                updateTimes();
            }

            // checkAddAi itself also stops adding once the match passes frame 1000.
            if (iFrameTimeTime % 50 == 0 && iHelpNum == 0)
            {
                checkAddAi();
            }
            if (iModel == 1)
            {
                checkAddQizi();
            }

            // Order of the step is fixed: bullets move, dead bullets are removed, traps, player
            // movement, buildings, bosses, removals, then player actions; all clients must run
            // this same order.
            for (int i = 0; i < arrBullet.Count; i++)
            {
                arrBullet[i].updateBulletFrame();
            }

            if (iNowMapNum == 1)
            {
                checkHaiguiRefash();
            }

            // Removal loops walk backwards so RemoveAt does not shift entries still to be visited.
            for (int i = arrBullet.Count; i > 0; i--)
            {
                if (arrBullet[i - 1].bTrueDes)
                {
                    arrBullet[i - 1].doTrueDis();
                    arrBullet.RemoveAt(i - 1);
                }
            }
            for (int i = 0; i < arrTrapCs.Count; i++)
            {
                arrTrapCs[i].updateByFrame();
            }

            for (int i = 0; i < arrPlayerController.Count; i++)
            {
                arrPlayerController[i].doFrameMove();
            }
            for (int i = 0; i < arrMoreBuild.Count; i++)
            {
                for (int j = 0; j < arrMoreBuild[i].Count; j++)
                {
                    arrMoreBuild[i][j].updateByFrame();
                }
            }
            for (int i = 0; i < arrOtherBuild.Count; i++)
            {
                arrOtherBuild[i].updateByFrame();
            }
            for (int i = 0; i < arrBoss.Count; i++)
            {
                arrBoss[i].updateByFrame();
            }

            for (int i = arrTrapCs.Count; i > 0; i--)
            {
                if (arrTrapCs[i - 1].bTrueDes)
                {
                    arrTrapCs[i - 1].doTrueDis();
                    arrTrapCs.RemoveAt(i - 1);
                }
            }
            for (int i = arrMoguCs.Count; i > 0; i--)
            {
                if (arrMoguCs[i - 1].bTrueDis)
                {
                    arrMoguCs[i - 1].doTrueDis();
                    arrMoguCs.RemoveAt(i - 1);
                }
            }
            // Player actions run after all movement and building updates of the same sub-step.
            for (int i = 0; i < arrPlayerController.Count; i++)
            {
                arrPlayerController[i].doFrameAction();
            }

            //chatInfo
            if (iChatInfoCd > 0)
            {
                // Counts down once per sub-step.
                iChatInfoCd--;
            }
            //刷新技能使用提示
            if (iSelectedSkillAnim > 0)
            {
                // Over 120 sub-steps the reminder rises 0.5 units per sub-step, 60 units in all,
                // while fading from opaque to clear.
                iSelectedSkillAnim--;
                float remindY = uiPanel.Find("SkillSelected/remind").transform.localPosition.y;
                uiPanel.Find("SkillSelected/remind").transform.localPosition = new Vector3(2, remindY + 0.5f, 0);
                uiPanel.Find("SkillSelected/remind").GetComponent<Text>().color = new Color(1, 1, 1, iSelectedSkillAnim * 1.0f / 120);
                if (iSelectedSkillAnim == 0)
                {
                    uiPanel.Find("SkillSelected/remind").gameObject.SetActive(false);
                }
            }
        }

        //发送每帧的操作消息到服务器
        public void doSendAction(Fight_Action iAction, byte iActionInfo, ushort iActionInfo2)
        {
            // Input is dropped during catch-up, before the match is shown and when there is no
            // local fight, so none of those states can inject actions.
            if (bCachUpFrame)
            {
                return;
            }

            if (!bZhengChang)
            {
                return;
            }
            if (m_fight == null)
            {
                return;
            }
            if (iAction == Fight_Action.ACTION_MOVE)
            {
                // A non-zero move is shown on the local fight at once, before the action comes
                // back in a frame; direction 0 means stop and is not shown.
                if (iActionInfo2 != 0 && iActionLock == 0)
                {
                    if (m_fight != null)
                    {
                        m_fight.SetShowMoveDir(iActionInfo2);
                    }
                }
            }


            // In a networked game the action goes straight to the server and only takes effect
            // when it returns inside a frame.
            if (!bLocalGame)
            {
                if (netMgr == null)
                {
                    Debug.LogError("网络为空");
                    return;
                }
                NetBitStream bitMsg = new NetBitStream();
                bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.ACTION_INFO);
                // Packs action and position into one byte: action 2 from position 3 becomes 32, so
                // the byte only holds positions up to 25.
                bitMsg.WriteByte((byte)((int)iAction + iMyPos * 10));//在队中的位置
                // Moves carry a 16-bit direction; other actions carry two bytes, the second being
                // the low byte of iActionInfo2.
                if (iAction == Fight_Action.ACTION_MOVE)
                {
                    bitMsg.WriteUShort(iActionInfo2);
                }
                else
                {
                    bitMsg.WriteByte(iActionInfo);
                    bitMsg.WriteByte((byte)iActionInfo2);
                }
                netMgr.Send(bitMsg);
            }
            else
            {
                // Local actions wait in arrLocalActionItem until the next frame is stamped, then
                // apply through the same updateActionList path as network frames.
                ActionItem item = new ActionItem();
                item.iAction1 = (byte)iAction;
                item.iAction2 = (byte)iMyPos;
                item.iAction3 = iActionInfo;
                item.iAction4 = iActionInfo2;
                arrLocalActionItem.Add(item);
            }
        }

        void FixedUpdate()
        {
            // Nothing steps after the end or before setup finished.
            if (bEnd || !bInitPlayerEnd)
            {
                return;
            }


            if (netMgr != null)
            {
                // Pending messages are processed first, so frames received since the last call
                // count towards iSerFrame below.
                netMgr.doMsgUpdate();
            }

            // Ahead of the newest known frame: a local game stamps the queued input as a new
            // frame, a networked game waits.
            if (iNowFrame > iSerFrame)
            {
                if (bLocalGame)
                {
                    ActionList list = new ActionList();
                    list.iFrameNum = iNowFrame;
                    list.iActionNum = (byte)arrLocalActionItem.Count;
                    list.arrActionItem = new ActionItem[list.iActionNum];
                    for (int i = 0; i < arrLocalActionItem.Count; i++)
                    {
                        list.arrActionItem[i] = arrLocalActionItem[i];
                    }
                    // Dictionary.Add is used, so the current frame must not already have an entry.
                    arrFrameInfo.Add(iNowFrame, list);
                    arrLocalActionItem.Clear();
                    iSerFrame = iNowFrame;
                }
                else {
                    return;
                }
            }
            // The existing comment explains the one-frame slack; a negative difference (server
            // frame moved back) also takes the else branch.
            if (iSerFrame - iNowFrame > 1)//多了一帧我才开始进行计算，一帧的差距保留小的弹性，向上取整有时候是慢了0.几毫秒过一帧的差距，这时候返回的帧数还是没加的时候的服务器帧数+1
            {
                // Sub-steps needed to reach the frame before iSerFrame: with iSerFrame 10,
                // iNowFrame 5 and iOpTimes 1 this is 4 * 3 + 2 = 14 calls, ending at frame 10 with
                // its actions applied.
                long iNeedAdd = (iSerFrame - iNowFrame - 1) * I_COM_FRAMENUM + (I_COM_FRAMENUM - iOpTimes);
                // Recorded once, at the first catch-up before the match is shown, as the full
                // backlog for the loading bar.
                if (!bZhengChang && needCatchFrame == 0)
                {
                    needCatchFrame = iNeedAdd;
                }

                long iNeedAddAll = iNeedAdd;

                // At most 50 sub-steps per FixedUpdate, so a long backlog is spread over many
                // calls instead of freezing one.
                if (iNeedAdd > 50)
                {
                    iNeedAdd = 50;
                }
                bCachUpFrame = true;
                for (int i = 0; i < iNeedAdd; i++)
                {
                    playWithFrame();
                }
                bCachUpFrame = false;
                if (!bZhengChang)
                {
                    // Loading starts at 0.3 and fills with the share of the backlog done: 1000
                    // needed and 400 left gives 0.3 + 0.7 * 0.6 = 0.72.
                    float toPro = 0.3f + 0.7f * ((needCatchFrame - iNeedAddAll) * 1.0f / needCatchFrame);
                    if (toPro > iOldPro)
                    {
                        iOldPro = toPro;
                    }
                    updateLoading(iOldPro);
                    // While loading, this call ends after catch-up and input stays off.
                    return;
                }
            }
            else
            {
                if (!bZhengChang)
                {
                    // First time caught up: process up to 500 queued messages, hide loading and
                    // resync each fight's local position before normal play.
                    bZhengChang = true;
                    if (netMgr != null)
                    {
                        for (int i = 0; i < 500; i++)
                        {
                            netMgr.doMsgUpdate();
                        }
                    }
                    loading.gameObject.SetActive(false);
                    for (int i = 0; i < arrPlayerController.Count; i++)
                    {
                        arrPlayerController[i].resetLocalPos();
                    }
                }
                // Normal play is one sub-step per FixedUpdate.
                playWithFrame();
            }
        }

        public void doErrorSend(string sKey)
        {
            // Uses "Temp" when no role info is loaded yet.
            string idStr = "Temp";
            if (AppDelegate.sharedApplication().homeManager.roleInfo != null)
            {
                idStr = "" + AppDelegate.sharedApplication().homeManager.roleInfo.playerId;
            }
            // The key is appended raw to the query, which is why SendGet strips newlines and tabs
            // and turns spaces into underscores.
            StartCoroutine(SendGet("http://errors.example/tower_error?id=" + idStr + "&error=" + sKey));
        }

        private IEnumerator SendGet(string _url)
        {
            // Newlines, returns and tabs are removed and spaces become underscores before the
            // request is made.
            _url = _url.Replace("\n", "").Replace(" ", "_").Replace("\t", "").Replace("\r", "");
            WWW www = new WWW(_url);


            Debug.LogError("当前url----" + _url);
            // Waits for the request and only logs the outcome; nothing is retried.
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("发送失败" + www.error);
            }
            else
            {
                Debug.LogError("发送成功" + www.text);
            }
        }

        //播放的时候的逻辑计算
        void playWithFrame()
        {
            //客户端主循环时间为0.02s
            if (iOpTimes < I_COM_FRAMENUM)
            {
                // Each call does one sub-step when the current frame still has sub-steps left,
                // then handles frame actions and the end checks below.
                getInputInfo();
                playFrameNum++;
                try
                {
                    updateAllPlayerStep();
                }
                catch (Exception ex)
                {
                    // The rethrow passes the exception on, so a failing sub-step stops the
                    // caller's loop.
                    throw ex;
                }
                iOpTimes++;
                //一帧的循环
                if (iOpTimes == I_COM_FRAMENUM)
                {
                    // iNowFrame is a 16-bit frame counter starting at 1, advanced once per three
                    // sub-steps.
                    iNowFrame += 1;

                    // Timed mushroom spawns at frames 4000, 6000 and 8000, checked only on the
                    // frame boundary so each fires once.
                    if (iNowFrame == 4000 || iNowFrame == 6000 || iNowFrame == 8000)
                    {
                        checkAddMoGu();
                    }
                    // Periodic score report, also checked only on frame boundaries.
                    checkSendVal();
                    try
                    {
                        updateRank();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                try
                {
                    // Teammate minimap icons move every sub-step.
                    updateMapInfo();
                }
                catch (Exception ex)
                {
                    throw ex;
                }


                resoureManager.updateResMgrWithFrame();
            }
            // Local games stamp the queued input onto the frame just entered, so input queued
            // during one frame is applied at the start of the next.
            if (iNowFrame > iSerFrame && bLocalGame)
            {
                ActionList list = new ActionList();
                list.iFrameNum = iNowFrame;
                list.iActionNum = (byte)arrLocalActionItem.Count;
                list.arrActionItem = new ActionItem[list.iActionNum];
                for (int i = 0; i < arrLocalActionItem.Count; i++)
                {
                    list.arrActionItem[i] = arrLocalActionItem[i];
                }
                arrFrameInfo.Add(iNowFrame, list);
                arrLocalActionItem.Clear();
                iSerFrame = iNowFrame;
            }
            //是否到了结束时间
            if (iNowFrame == iEndFrame + 1)
            {

                // End by time: game sort 1 uses the team result screen; other sorts pick the
                // highest individual score, keeping the first on ties, and the local team wins if
                // that player is on it or if there are no players.
                if (iGameSort == 1)
                {
                    doGameEnd();
                    doShowResult();
                }
                else {
                    int maxScore = -99999;
                    Fight maxFight = null;
                    for (int i = 0; i < arrPlayerController.Count; i++)
                    {
                        Fight fightOne = arrPlayerController[i];
                        if (fightOne.iScore > maxScore)
                        {
                            maxScore = fightOne.iScore;
                            maxFight = fightOne;
                        }
                    }
                    if (maxFight == null || maxFight.iPlayerTeam == m_fight.iPlayerTeam)
                    {
                        doShowWin();
                    }
                    else {
                        doShowLose();
                    }
                }
            }
            else if (arrFrameInfo.ContainsKey(iNowFrame) && iUseFrame < iNowFrame)
            {
                // The frame's actions are applied once; in the same call that crossed the frame
                // boundary this resets iOpTimes, so the next call starts sub-step 0 of the new
                // frame.
                iUseFrame = iNowFrame;
                updateActionList(arrFrameInfo[iNowFrame]);
            }
            else if (!arrFrameInfo.ContainsKey(iNowFrame) && iUseFrame < iNowFrame)//运行完了操作的时候，检测这个的时候判断是否有结束字段
            {
                // A frame with no stored actions after the server's end message closes the match
                // and tears it down.
                if (bSerEnd)
                {
                    doGameEnd();
                    doTrueEnd();
                    bSerEnd = false;
                }
            }
        }



        /// <summary>
        /// Stops the local fight's movement, sets bEnd so FixedUpdate halts, and tells every fight
        /// and building the match is over; doShowResult, doShowWin and doShowLose call it too, so
        /// it may run more than once.
        /// </summary>
        public void doGameEnd() {
            if (m_fight != null)
            {
                m_fight.SetMoveDir(0);
            }
            bEnd = true;
            for (int i = 0; i < arrPlayerController.Count; i++)
            {
                arrPlayerController[i].doGameEnd();
            }
            for (int i = 0; i < arrMoreBuild.Count; i++)
            {
                for (int j = 0; j < arrMoreBuild[i].Count; j++)
                {
                    arrMoreBuild[i][j].doGameEnd();
                }
            }

            for (int i = 0; i < arrOtherBuild.Count; i++)
            {
                arrOtherBuild[i].doGameEnd();
            }
        }

        //每帧的角色操作信息，方向，技能等，并根据具体信息发送消息到服务器
        void getInputInfo()
        {
            // No input is read without a local fight or while it is dead.
            if (m_fight == null)
            {
                return;
            }
            if (m_fight != null)
            {
                if (m_fight.bDead)
                {
                    return;
                }
            }
            if (useMouse && Input.GetMouseButton(0))
            {
                // Mouse mode aims from the fight's screen position towards the cursor, mapping
                // screen y onto world z.
                Vector3 mousePos = Input.mousePosition;
                Vector3 screenPoint = Camera.main.WorldToScreenPoint(m_fight.m_trans.position);
                dir_new = (mousePos - screenPoint).normalized;
                dir_new = new Vector3(dir_new.x, 0, dir_new.y).normalized;
            }
            else if (useMouse)
            {
                dir_new = Vector3.zero;
            }
            if (!useMouse)
            {
                Vector2 inputAxis = joyStick.TouchedAxis;
                // While the tutorial presenter is showing, input is treated as zero and the fight
                // is stopped, except at step 1.
                if (helpCs.gameObject.activeSelf)
                {
                    dir_new = new Vector3(0, 0, 0);
                    if (iHelpNum != 1)
                    {
                        m_fight.SetMoveDir(0);
                    }
                }
                else
                {
                    if (inputAxis == Vector2.zero)
                    {
                        dir_new = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        // The joystick's x and y map onto world x and z.
                        dir_new = new Vector3(inputAxis.x, 0, inputAxis.y).normalized;
                    }
                }
            }

            if (dir_new != dir && !bCachUpFrame)//修改没按键时候也发送的状况
            {
                // A move is sent only when the direction changed, and never during catch-up.
                int iDir = 0;
                if (dir_new != Vector3.zero)
                {
                    // Angle from straight up, 0 to 180 degrees; left-hand input is mirrored to 181
                    // to 359, so (1,0) sends 90 and (-1,0) sends 270.
                    iDir = GameItemCs.castFloatToInt(Vector2.Angle(new Vector2(dir_new.x, dir_new.z), new Vector2(0, 1)));
                    if (dir_new.x < 0)
                    {
                        iDir = 360 - iDir;
                    }
                    // 0 means stop, so straight up is sent as 360 (the same direction).
                    if (iDir == 0)
                    {
                        iDir = 360;
                    }
                }
                // iDir stays 0 when the input is zero, which sends a stop.
                doSendAction(Fight_Action.ACTION_MOVE, 1, (ushort)iDir);
                dir = dir_new;
            }
            // One-shot flags are sent only if the fight accepts the action, and cleared either way
            // so a refused press is not retried.
            if (bAttack)
            {
                if (m_fight.checkAction(Fight_Action.ACTION_ATTACK))
                {
                    doSendAction(Fight_Action.ACTION_ATTACK, 1, 1);
                }
                bAttack = false;
            }
            if (bTool)
            {
                if (m_fight.checkAction(Fight_Action.ACTION_TOOL))
                {
                    doSendAction(Fight_Action.ACTION_TOOL, 1, 1);
                }
                bTool = false;
            }
            if (bSkill != 0)
            {
                if (m_fight.checkAction(Fight_Action.ACTION_USESKILL))
                {
                    doSendAction(Fight_Action.ACTION_USESKILL, (byte)bSkill, 1);
                }
                bSkill = 0;
            }
        }
        void Update()
        {
            // Re-attaches the camera whenever its target has gone, for example after the follow
            // target was cleared.
            if (m_fight != null)
            {
                if (cameFollow == null)
                {
                    cameFollow = GameObject.Find("Main Camera").GetComponent<CameFollow>();
                }
                if (cameFollow.follow == null)
                {
                    cameFollow.follow = m_fight.transform;
                    cameFollow.doSetFollow();
                }
            }

            //chatInfo
            if (iChatSendCd > 0)
            {
                // Update counters tick per rendered frame, not per simulation sub-step.
                iChatSendCd--;
            }
            if (iSendBornTime > 0)
            {
                // Reaching zero re-enables first-spawn buttons.
                iSendBornTime--;
                if (iSendBornTime == 0)
                {
                    bSendFirstBorn = false;
                }
            }
            if (iHelpChgTimes > 0)
            {
                // Counts up once started; at 240 the tutorial advances once.
                iHelpChgTimes++;
                if (iHelpChgTimes == 240)
                {
                    doChgHelp();
                    iHelpChgTimes = 0;//设置为0保证只运行一次
                }
            }

            if (!bEnd && !bSerEnd && !bLocalGame)
            {
                // Counts real seconds since the last frame packet; past three seconds the
                // connection is dropped, in networked games only and not after the end.
                iFrameCheckTimes += Time.deltaTime;
                if (iFrameCheckTimes > 3)
                {
                    iFrameCheckTimes = 0;
                    if (netMgr != null)
                    {
                        netMgr.disConnect();
                    }
                }
            }

            if (iShowLianShaTimes > 0)
            {
                iShowLianShaTimes--;
                if (iShowLianShaTimes == 0)
                {
                    uiPanel.Find("Liansha").gameObject.SetActive(false);
                }
            }

            if (m_fight != null)
            {
                // Hotkeys are ignored while the local fight is dead.
                if (m_fight.bDead)
                {
                    return;
                }
            }

            //游戏快捷键
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space sets both the attack flag here and skill 5 below, so one press can send
                // both.
                bAttack = true;
            }
            if (Input.GetKeyDown(KeyCode.Z))
            {
                bTool = true;
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                bRun = true;
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                bSkill = 5;
            }
            // Key 2 maps to skill 1 and key 1 to skill 2.
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                bSkill = 1;
            }
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                bSkill = 2;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                bSkill = 3;
            }
            if (Input.GetKeyDown(KeyCode.F4))
            {
                bSkill = 4;
            }
        }
        /// <summary>
        /// Dispatches on the pressed object's name; the first chain ends at "Back" and a second
        /// chain starts at "AiAttack", so both are tested for every press.
        /// </summary>
        public void doButton(GameObject go) {
            if (go.name.Equals("Attack"))
            {
                if (m_fight.checkAction(Fight_Action.ACTION_ATTACK))
                {
                    doSendAction(Fight_Action.ACTION_ATTACK, 1, 1);
                }
            }
            else if (go.name.Equals("Relive"))
            {
                // Relive is sent only when allowed and outside the 180-call cooldown.
                if (m_fight.checkAction(Fight_Action.ACTION_RELIVE) && iSendBornTime == 0)
                {
                    doSendAction(Fight_Action.ACTION_RELIVE, 1, 1);
                    iSendBornTime = 180;
                }
            }
            else if (go.name.Equals("Skill1"))
            {
                // Blocks the tower button between tutorial steps 9 and 10.
                if (!bCanBuilld1)
                {
                    return;
                }
                if (m_fight.checkAction(Fight_Action.ACTION_USESKILL))
                {
                    doSendAction(Fight_Action.ACTION_USESKILL, 1, 1);
                }
                // At tutorial step 9 pressing Skill1 hides the guide and locks the button until
                // step 10.
                if (iHelpNum == 9)
                {
                    helpCs.gameObject.SetActive(false);
                    helpCs.hideFinger();
                    bCanBuilld1 = false;
                }
            }
            else if (go.name.Equals("Skill2"))
            {
                if (iHelpNum != 0)
                {
                    // In the tutorial Skill2 stops working after step 10.
                    if (iHelpNum > 10)
                    {
                        return;
                    }
                }
                if (m_fight.checkAction(Fight_Action.ACTION_USESKILL))
                {
                    doSendAction(Fight_Action.ACTION_USESKILL, 2, 1);
                }
            }
            else if (go.name.Equals("Skill3"))
            {
                if (m_fight.checkAction(Fight_Action.ACTION_USESKILL))
                {
                    doSendAction(Fight_Action.ACTION_USESKILL, 3, 1);
                }
                // Pressing Skill3 at frozen tutorial step 25 moves to step 26.
                if (iHelpNum == 25)
                {
                    doChgHelp();
                }
            }
            else if (go.name.Equals("Skill4"))
            {
                if (m_fight.checkAction(Fight_Action.ACTION_USESKILL))
                {
                    doSendAction(Fight_Action.ACTION_USESKILL, 4, 1);
                }
            }
            else if (go.name.Equals("Skill"))
            {
                if (m_fight.checkAction(Fight_Action.ACTION_USESKILL))
                {
                    doSendAction(Fight_Action.ACTION_USESKILL, 5, 1);
                }
                // Pressing Skill at frozen tutorial step 19 moves to step 20.
                if (iHelpNum == 19)
                {
                    doChgHelp();
                }
            }
            else if (go.name.Equals("ChgBuild"))
            {
                if (m_fight.checkAction(Fight_Action.ACTION_USESKILL))
                {
                    // Slot 6 makes updateActionList call doUpdateBuild instead of doUseSkill.
                    doSendAction(Fight_Action.ACTION_USESKILL, 6, 1);
                }
            }
            else if (go.name.Equals("sell"))
            {
                if (m_fight.checkAction(Fight_Action.ACTION_SELL))
                {
                    doSendAction(Fight_Action.ACTION_SELL, 1, 1);
                }
            }
            else if (go.name.Equals("queren")) {
                // First-spawn request with a 120-call cooldown; bSendFirstBorn blocks "sure"
                // meanwhile.
                if (iSendBornTime == 0)
                {
                    iSendBornTime = 120;
                    bSendFirstBorn = true;
                    doSendAction(Fight_Action.ACTION_RELIVE, (byte)iSelectPersonNum, 0);
                }
            }
            else if (go.name.Equals("doEnd"))
            {
                // Shows the home "ending" object before the match is torn down.
                AppDelegate.sharedApplication().homeManager.transform.Find("ending").gameObject.SetActive(true);
                doTrueEnd();
            }
            else if (go.name.Equals("shezhi"))
            {
                if (iHelpNum != 0)
                {
                    return;
                }
                uiPanel.Find("setting").gameObject.SetActive(true);
            }
            else if (go.name.Equals("shengyin"))
            {
                if (iHelpNum != 0)
                {
                    return;
                }
                // Only updates the icons from the saved setting; the setting itself is not changed
                // here.
                if (PlayerPrefs.GetInt("Set7") == 0)
                {
                    uiPanel.Find("left_top/shengyin/img_open").gameObject.SetActive(false);
                    uiPanel.Find("left_top/shengyin/img_close").gameObject.SetActive(true);
                }
                else
                {
                    uiPanel.Find("left_top/shengyin/img_open").gameObject.SetActive(true);
                    uiPanel.Find("left_top/shengyin/img_close").gameObject.SetActive(false);
                }
            }
            else if (go.name.Equals("yuyin"))
            {
                if (iHelpNum != 0)
                {
                    return;
                }
                if (PlayerPrefs.GetInt("Set6") == 0)
                {
                    uiPanel.Find("left_top/yuyin/img_open").gameObject.SetActive(false);
                    uiPanel.Find("left_top/yuyin/img_close").gameObject.SetActive(true);
                }
                else
                {
                    uiPanel.Find("left_top/yuyin/img_open").gameObject.SetActive(true);
                    uiPanel.Find("left_top/yuyin/img_close").gameObject.SetActive(false);
                }
            }
            else if (go.name.Equals("Back")) {
                // Opens the settings panel under the match UI, passing this manager in.
                SettingManager settingManager = AppFacade.panelMgr.InitUIPrefebByName("Panel_SettingPanel", this.uiPanel, Vector3.zero, -1).GetComponent<SettingManager>();
                settingManager.initSetting(this, true);
            }
            if (go.name.Equals("AiAttack"))
            {
                m_fight.addAiTemp();
            }
            else if (go.name.Equals("AiDef"))
            {
                m_fight.doAiCheTuiTemp();
            }
            else if (go.name.Equals("AiAllAttack"))
            {
                m_fight.doAiZonggongTemp();
            }
            else if (go.name.Equals("AiAddAi"))
            {
                // Extra AI from the button only in local games, since a network game would diverge
                // from the other clients.
                if (bLocalGame)
                {
                    checkAddAi();
                }
            }
            else if (go.name.Equals("btnAuto"))
            {
                //切换自动辅助和手动的状态，表现和真实状态同步
                if (PlayerPrefs.GetInt("KEY_AUTO") == 0)
                {
                    // The saved value and the shown icon change together, so they stay in step
                    // with autoAttack.
                    uiPanel.Find("btnAuto/raw").gameObject.SetActive(true);
                    PlayerPrefs.SetInt("KEY_AUTO", 1);
                    autoAttack = true;
                }
                else
                {
                    uiPanel.Find("btnAuto/raw").gameObject.SetActive(false);
                    PlayerPrefs.SetInt("KEY_AUTO", 0);
                    autoAttack = false;
                }
            }
            else if (go.name.Equals("Start"))
            {
                // Ends and tears down the tutorial match, then starts the home screen's next
                // tutorial step.
                doGameEnd();
                doTrueEnd();
                AppDelegate.sharedApplication().homeManager.doHelpStart();
            }
            //复活界面
            else if (go.name.Equals("sure"))
            {
                // The three remind panels share the name "sure"; before the first spawn it sends a
                // relive with a 180-call cooldown, afterwards it only closes the panel.
                if (m_fight != null && !m_fight.bFirstBorn)
                {
                    if (bSendFirstBorn)
                    {
                        return;
                    }
                    if (m_fight.checkAction(Fight_Action.ACTION_RELIVE))
                    {
                        doSendAction(Fight_Action.ACTION_RELIVE, 1, 1);
                        bSendFirstBorn = true;
                        iSendBornTime = 180;
                    }
                }
                else
                {
                    uiPanel.Find("remind").gameObject.SetActive(false);
                }
            }
            else if (go.name.Equals("remindIcon"))
            {
                    uiPanel.Find("remind").gameObject.SetActive(true);
            }
            else if (go.name.Contains("select_skill_"))
            {
                if (m_fight != null)
                {
                    // Character 13 of "select_skill_2" is '2', which picks arrChoseSkill[1].
                    int iSort = int.Parse(go.name.Substring(13,1));

                    uiPanel.Find("SkillChose").gameObject.SetActive(false);
                    doSendAction(Fight_Action.ACTION_SELECT_SKILL, (byte)m_fight.arrChoseSkill[iSort-1], 1);
                    bSendSelectSkill = 3000;
                }
            }
            else if (go.name.Equals("LTBtn")) {
                if (iChatSendCd > 0)
                {
                    uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("请稍后再发送");
                    return;
                }
                // Opening the phrase list is refused while the send cooldown runs.
                uiPanel.Find("wenzibg").gameObject.SetActive(!uiPanel.Find("wenzibg").gameObject.activeSelf);
            }
            else if (go.name.Contains("wenzi"))
            {
                // Character 5 of "wenzi3" is '3', sent as the phrase index; the cooldown is 500
                // Update calls.
                int iSort = int.Parse(go.name.Substring(5, 1));
                uiPanel.Find("wenzibg").gameObject.SetActive(false);
                doSendAction(Fight_Action.ACTION_CHATINFO, (byte)iSort, 1);
                iChatSendCd = 500;
            }
        }

        /**
        *界面表现刷新的信息，主要是时间的信息
        **/
        void updateTimes()
        {
            // The tutorial hides the clock, so nothing is updated.
            if (iHelpNum != 0)
            {
                return;
            }
            // Elapsed whole seconds; the clock shows time remaining, so in game sort 2 one second
            // shows 05:59, sixty seconds 05:00 and sixty-one 04:59.
            int iTime = iFrameTimeTime / 50;
            if (iGameSort == 2)
            {
                if (iTime % 60 == 0)
                {
                    timeTxt.text = string.Format("{0:D2}:{1:D2}", 5 - iTime / 60 + 1, 00);
                }
                else
                {
                    timeTxt.text = string.Format("{0:D2}:{1:D2}", 5 - iTime / 60, 60 - iTime % 60);
                }
            }
            else
            {
                // Same countdown from eight minutes: one second shows 07:59.
                if (iTime % 60 == 0)
                {
                    timeTxt.text = string.Format("{0:D2}:{1:D2}", 7 - iTime / 60 + 1, 00);
                }
                else
                {
                    timeTxt.text = string.Format("{0:D2}:{1:D2}", 7 - iTime / 60, 60 - iTime % 60);
                }
            }

            if (iTime - 1 >= (int)(iEndFrame * (0.02f * I_COM_FRAMENUM)) - 10 && iTime - 1 != iEndTimes)
            {
                iEndTimes = iTime - 1;
            }
        }

        /**
        *刷新当前的排行榜
        **/
        void updateRank()
        {
            // Skips while arrRank is longer than the player list, which keeps the index lookups
            // below in range.
            if (arrPlayerController.Count < arrRank.Length)
            {
                return;
            }
            try
            {
                int len = arrPlayerController.Count;

                // Bubble sort of positions by ascending score with a strict comparison, so ties
                // keep their order; the best player ends up last.
                for (int i = 0; i < len - 1; ++i)
                {
                    for (int j = 0; j < len - i - 1; ++j)
                    {
                        Fight f1 = arrPlayerController[arrRank[j]];
                        Fight f2 = arrPlayerController[arrRank[j + 1]];
                        if (f1.iScore > f2.iScore)//角色取得是积分
                        {
                            int swap = arrRank[j];
                            arrRank[j] = arrRank[j + 1];
                            arrRank[j + 1] = swap;
                        }
                    }
                }
                // Rows 1 to 5 show players from the end of arrRank: scores 10, 30, 20 at positions
                // 0, 1, 2 give rows 30, 20, 10. Negative scores are hidden.
                for (int i = 0; i < 5; i++)
                {
                    Transform paiming = uiPanel.Find("UI/paihang/paihang_bg/paiming" + (i + 1));
                    if (i < arrPlayerController.Count)
                    {
                        Fight one = arrPlayerController[arrRank[arrRank.Length - 1 - i]];
                        if (one.iScore < 0)
                        {
                            paiming.gameObject.SetActive(false);
                        }
                        else
                        {
                            paiming.gameObject.SetActive(true);
                            paiming.Find("name").GetComponent<Text>().text = one.playerName;
                            paiming.Find("num").GetComponent<Text>().text = "" + one.iScore;
                        }

                    }
                    else
                    {
                        paiming.gameObject.SetActive(false);
                    }
                }
                // Row 6 shows the local player's 1-based place counted from the top.
                if (m_fight != null)
                {
                    int myRank = 0;
                    for (int i = 0; i < arrRank.Length; i++)
                    {
                        if (arrPlayerController[arrRank[arrRank.Length - 1 - i]] == m_fight)
                        {
                            myRank = i + 1;
                        }
                    }
                    Transform paiming = uiPanel.Find("UI/paihang/paihang_bg/paiming" + 6);
                    paiming.GetComponent<Text>().text = "" + myRank;
                    paiming.Find("name").GetComponent<Text>().text = m_fight.playerName;
                    paiming.Find("num").GetComponent<Text>().text = "" + m_fight.iScore;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //增加电脑角色
        public void checkAddAi(int iTeam = 0, bool bAddAi = true,byte iAnchor = 0)
        {
            // Outside the tutorial, no AI is added after frame 1000, one minute at 0.06 s per
            // frame.
            if (iNowFrame > 1000 && iHelpNum == 0)
            {
                return;
            }
            int iTrueTeam = 0;


            // Team 0 means choose: the team with the fewest members below 3, the first one on
            // ties, so counts 2, 1, 1 pick team 2 and a full set of teams adds nobody.
            if (iTeam == 0)
            {
                int iTeamAim = 65535;

                for (int i = 0; i < iAllTeamNum; i++)
                {
                    if (arrTeamNum[i] < 3 && arrTeamNum[i] < iTeamAim)
                    {
                        iTrueTeam = (i + 1);
                        iTeamAim = arrTeamNum[i];
                    }
                }

                if (iTrueTeam == 0)
                {
                    return;
                }
            }
            else
            {
                iTrueTeam = iTeam;
            }

            // Spawns next to the existing players along x.
            GameObject player = AppFacade.panelMgr.InitUIPrefebByName("Role/SmlPlayer", this.transform, new Vector3(7.5f + arrPlayerController.Count, 3, 0), -1);
            Fight aiFight = player.GetComponent<Fight>();


            // aiRandom draws happen in a fixed order (name, role roll, role, skin roll, skin), so
            // every client that adds the same AI at the same point draws the same values.
            string name = RandomName.arrName[aiRandom.Next() % (RandomName.arrName.Length - 1)];

            if (iAnchor == 0)
            {
                // A 20% roll picks a value from 8 to 11, otherwise 1 to 5; it fills the seventh
                // initInfo value and indexes UnlockCs.arrUnlockCs for the skin.
                if (aiRandom.Next() % 100 < 20)
                {
                    int iTeamOne = aiRandom.Next() % 4 + 8;
                    int iHasSkin = 0;
                    if (aiRandom.Next() % 100 < 20)
                    {

                        iHasSkin = aiRandom.Next() % UnlockCs.arrUnlockCs[iTeamOne].arrSkins.Length;

                    }
                    // Ids are 2100000000 plus the new position, putting added players in the AI id
                    // range.
                    aiFight.initInfo(arrPlayerController.Count + 1, iTrueTeam, false, name, (uint)(2100000000 + arrPlayerController.Count + 1), 0, (byte)iTeamOne, (ushort)iHasSkin, new byte[6]);
                }
                else
                {
                    int iTeamOne = aiRandom.Next() % 5 + 1;
                    int iHasSkin = 0;
                    if (aiRandom.Next() % 100 < 20)
                    {

                        iHasSkin = aiRandom.Next() % UnlockCs.arrUnlockCs[iTeamOne].arrSkins.Length;

                    }
                    aiFight.initInfo(arrPlayerController.Count + 1, iTrueTeam, false, name, (uint)(2100000000 + arrPlayerController.Count + 1), 0, (byte)iTeamOne, (ushort)iHasSkin, new byte[6]);
                }
            }
            else
            {
                // A given anchor value skips the random role and skin.
                aiFight.initInfo(arrPlayerController.Count + 1, iTrueTeam, false, name, (uint)(2100000000 + arrPlayerController.Count + 1), 0, iAnchor, 0, new byte[6]);
            }
            aiFight.iMyPos = arrPlayerController.Count;
            aiFight.doReLive(0);
            arrPlayerController.Add(aiFight);
            // Counts towards balancing but not towards arrTeamPlayerNum, so result screens can
            // tell how many listed members are bots.
            arrTeamNum[iTrueTeam - 1]++;
            // arrRank is rebuilt to the identity order because its length must match the player
            // list for updateRank to run.
            arrRank = new int[arrPlayerController.Count];
            for (int i = 0; i < arrRank.Length; i++)
            {
                arrRank[i] = i;
            }
            updateRank();
            // Without AI control the fight is marked as already spawned and its unit is created
            // directly.
            if (bAddAi)
            {
                aiFight.setAi();
            }
            else
            {
                aiFight.bFirstBorn = true;
                aiFight.createMan();
            }
        }

        void checkAddPlayer(Player_New_JoinList list)
        {
            // Adds each player that joined mid-game and recognises the local account by its id.
            for (int i = 0; i < list.iPlayerNum; i++)
            {
                Player_Item one = list.arrNewJoin[i];
                if (one.playerId == AppDelegate.sharedApplication().accountId)
                {
                    one.bMy = true;
                }
                GameObject player = AppFacade.panelMgr.InitUIPrefebByName("Role/SmlPlayer", this.transform, new Vector3(7.5f + i, 3, 0), -1);
                Fight fight = player.GetComponent<Fight>();

                if (one.bMy)
                {
                    // Positions continue from the current list, so the new player's actions
                    // address it by that number.
                    iMyPos = (ushort)(arrPlayerController.Count + 1);
                    m_fight = fight;
                    m_fight.gameObject.AddComponent<AudioListener>();
                    fight.initInfo(arrPlayerController.Count + 1, one.iRoleId, true, one.sName, one.playerId, one.bJiRen, one.iBaseSkill, one.iSkin, new byte[] { one.build1, one.build2, one.build3 });
                    fight.bPlayer = true;
                    pos = m_fight.m_trans.position;
                    dir = m_fight.m_trans.position;
                    dir_new = m_fight.m_trans.position;
                    initSkillUi(m_fight.roleCs);
                    updateResInfo();

                    cameFollow = GameObject.Find("Main Camera").GetComponent<CameFollow>();
                    cameFollow.follow = player.transform;
                    Debug.LogError("这里找到了自己,在帧里面" + one.playerId);
                    cameFollow.doSetFollow();
                }
                else
                {
                    fight.initInfo(arrPlayerController.Count + 1, one.iRoleId, false, one.sName, one.playerId, one.bJiRen, one.iBaseSkill, one.iSkin, new byte[] { one.build1, one.build2, one.build3 });
                }
                fight.iMyPos = arrPlayerController.Count;
                arrPlayerController.Add(fight);
                // As at match start, iRoleId is counted as the team.
                arrTeamNum[one.iRoleId - 1]++;
                arrTeamPlayerNum[one.iRoleId - 1]++;
            }
            // arrRank is rebuilt to the new length before updateRank sorts it.
            arrRank = new int[arrPlayerController.Count];
            for (int i = 0; i < arrRank.Length; i++)
            {
                arrRank[i] = i;
            }
            try
            {
                updateRank();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //选择角色界面的倒计时准备
        void updateSelectTimes()
        {
            // Shows the selection countdown in parentheses.
            uiPanel.Find("select_ren/main_bg/tit/time").GetComponent<Text>().text = "(" + iSelectTimes + ")";
        }
        #region 联网模式使用

        //和客户端失去连接的时候重新连接，进行的一次再验证，服务器发送帧率接受验证
        public void doReConnectInGame()
        {
            // After reconnecting, treats the frame before the current one as the last received, so
            // the next contiguous packet does not trigger another resend.
            iReconnectFrameNum = 0;//需要服务器同步的帧数
            iNowReceiveFrame = (ushort)(iNowFrame - 1);//当前接受到的服务器帧数
        }

        #endregion
        /**
        *游戏结束，包括时间到了，或者玩家死亡，总之就是游戏生成的最终界面，检测胜利条件的情况
        **/
        public void doShowResult()
        {
            // Runs once per match.
            if (bShowResult)
            {
                return;
            }
            if (m_fight != null)
            {
                m_fight.SetMoveDir(0);
            }
            bEnd = true;
            // Counts the finished match on the home role info.
            AppDelegate.sharedApplication().homeManager.roleInfo.iGameTimes++;
            AppDelegate.sharedApplication().homeManager.updateXiuxian();
            bShowResult = true;

            int[] iTeamScore = new int[] { 0, 0, 0 };
            int[] iTeamKill = new int[] { 0, 0, 0 };
            int[] iTeamDead = new int[] { 0, 0, 0 };
            int[] iTeamAssets = new int[] { 0, 0, 0 };
            int[] iTeamNum = new int[] { 0, 0, 0 };

            // Team totals are summed only when the match ended by time.
            if (iNowFrame == iEndFrame + 1)
            {
                for (int i = 0; i < arrPlayerController.Count; i++)
                {
                    Fight fight = arrPlayerController[i];
                    iTeamScore[fight.iPlayerTeam - 1] += fight.iScore;
                    iTeamKill[fight.iPlayerTeam - 1] += fight.iKillNum;
                    iTeamDead[fight.iPlayerTeam - 1] += fight.iDeadNum;
                    iTeamAssets[fight.iPlayerTeam - 1] += fight.iAssets;
                    iTeamNum[fight.iPlayerTeam - 1]++;
                }
            }

            // Ranks the teams by ascending win score, so the last entry is the winner.
            int[] arrTeamRank = new int[] { 0, 1, 2 };//这个用来记录队伍的名次
            for (int i = 0; i < iAllTeamNum; i++)
            {
                for (int j = 0; j < iAllTeamNum - i - 1; j++)
                {
                    if (arrWinScore[arrTeamRank[j]] > arrWinScore[arrTeamRank[j + 1]])
                    {
                        int swap = arrTeamRank[j];
                        arrTeamRank[j] = arrTeamRank[j + 1];
                        arrTeamRank[j + 1] = swap;
                    }
                }
            }

            int iTeamSortNum = 0;
            int iMvpNum = -1;
            Transform mvpMark = null;

            Transform otherPanel = GameObject.Find("OtherPanel").transform;

            //选择结算UI方式--end
            end = AppFacade.panelMgr.InitUIPrefebByName("UI/result_team", AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/main"), new Vector3(0, 0, 0), -1);
            end.name = "result_team";
            TeamResult result = end.GetComponent<TeamResult>();
            int iH = 0;
            for (int i = 0; i < iAllTeamNum; i++)
            {
                int iOldSort = arrTeamRank[iAllTeamNum - 1 - i];

                // Each team lists at most three members: with one human on a team, only the first
                // two bots found are counted and later bots are skipped.
                int iBotNum = 3 - arrTeamPlayerNum[iOldSort];
                for (int j = 0; j < arrPlayerController.Count; j++)
                {

                    Fight fightOne = arrPlayerController[j];
                    if (fightOne.iPlayerTeam == iOldSort + 1)
                    {
                        if (fightOne.ai != null)
                        {
                            if (iBotNum == 0)
                            {
                                continue;
                            }
                            iBotNum--;
                        }
                        // MVP is chosen within the top team only: the first member counted,
                        // replaced by any later member with a strictly higher score, whose
                        // predecessor gets -1.
                        if (i == 0 && iMvpNum == -1)
                        {
                            iMvpNum = j;
                            fightOne.iMvp = 1;
                        }
                        else if (i == 0 && fightOne.iScore > arrPlayerController[iMvpNum].iScore)
                        {
                            arrPlayerController[iMvpNum].iMvp = -1;
                            iMvpNum = j;
                            fightOne.iMvp = 1;
                        }
                    }
                }
            }
            for (int i = 0; i < iAllTeamNum; i++)
            {
                //选择结算UI方式
                int iOldSort = arrTeamRank[iAllTeamNum - 1 - i];

                // Second pass fills the result rows with the same member selection as the MVP
                // pass.
                int iBotNum = 3 - arrTeamPlayerNum[iOldSort];
                int printInfoNum = 0;

                for (int j = 0; j < arrPlayerController.Count; j++)
                {

                    Fight fightOne = arrPlayerController[j];
                    if (fightOne.iPlayerTeam == iOldSort + 1)
                    {

                        if (fightOne.ai != null)
                        {
                            if (iBotNum == 0)
                            {
                                continue;
                            }
                            iBotNum--;
                        }
                        //选择结算UI方式--1
                        result.playerId[i * 3 + printInfoNum] = fightOne.iTruePlayerId;
                        // Fills row printInfoNum + 1 of the box for place i + 1.
                        Transform childOne = end.transform.Find("ScrollView/Viewport/Content/Item" + (i + 1));
                        Sprite spTeam = (Sprite)Resources.Load("images/UI/ren_" + fightOne.roleCs.iId, typeof(Sprite)) as Sprite;
                        childOne.Find("item" + (printInfoNum + 1) + "/head/Image").GetComponent<Image>().sprite = spTeam;

                        childOne.Find("item" + (printInfoNum + 1) + "/name").GetComponent<Text>().text = fightOne.playerName;
                        childOne.Find("item" + (printInfoNum + 1) + "/kill").GetComponent<Text>().text = "" + fightOne.iKillNum;
                        childOne.Find("item" + (printInfoNum + 1) + "/dead").GetComponent<Text>().text = "" + fightOne.iDeadNum;
                        childOne.Find("item" + (printInfoNum + 1) + "/asset").GetComponent<Text>().text = "" + fightOne.iAssets;
                        childOne.Find("item" + (printInfoNum + 1) + "/dps").GetComponent<Text>().text = "" + fightOne.iHurtNum;
                        childOne.Find("item" + (printInfoNum + 1) + "/mvp").gameObject.SetActive(false);


                        if ((i == 0) && (fightOne.iMvp == 1))
                        {

                            iMvpNum = j;
                            mvpMark = childOne.Find("item" + (printInfoNum + 1) + "/mvp");
                            fightOne.iMvp = 1;
                        }
                        // Place of the fight's team, 1 for the winner, sent to the server later.
                        fightOne.teamRank = (byte)(i + 1);
                        // The local player's row is highlighted and copied to the bottom bar, and
                        // its place becomes iTeamSortNum.
                        if (fightOne == m_fight)
                        {
                            end.transform.Find("bottom/head/Image").GetComponent<Image>().sprite = spTeam;

                            end.transform.Find("bottom/name").GetComponent<Text>().text = fightOne.playerName;
                            end.transform.Find("bottom/kill").GetComponent<Text>().text = "" + fightOne.iKillNum;
                            end.transform.Find("bottom/dead").GetComponent<Text>().text = "" + fightOne.iDeadNum;
                            end.transform.Find("bottom/asset").GetComponent<Text>().text = "" + fightOne.iAssets;
                            end.transform.Find("bottom/dps").GetComponent<Text>().text = "" + fightOne.iHurtNum;

                            childOne.Find("item" + (printInfoNum + 1) + "/name").GetComponent<Text>().color = Color.yellow;
                            childOne.Find("item" + (printInfoNum + 1) + "/kill").GetComponent<Text>().color = Color.yellow;
                            childOne.Find("item" + (printInfoNum + 1) + "/dead").GetComponent<Text>().color = Color.yellow;
                            childOne.Find("item" + (printInfoNum + 1) + "/asset").GetComponent<Text>().color = Color.yellow;
                            childOne.Find("item" + (printInfoNum + 1) + "/dps").GetComponent<Text>().color = Color.yellow;

                            iTeamSortNum = i;
                        }

                        if (i == 0)
                        {
                            Debug.LogError("當前玩家姓名" + fightOne.playerName);
                            // In the top team the MVP takes slot 1 and other members take slots 2
                            // and 3 through iH.
                            if (fightOne.iMvp == 1)
                            {

                                // iSkinSort is 1-based.
                                string teamResultName = UnlockCs.GetUnlockCsByIdSelf(fightOne.roleCs.iId).arrSkins[fightOne.iSkinSort - 1];
                                Sprite sprTeam = (Sprite)Resources.Load("images/UI/SkinAndHead/skin" + teamResultName, typeof(Sprite)) as Sprite;
                                otherPanel.Find("bg/Image" + (i * 3 + 1) + "/Text").GetComponent<Text>().text = fightOne.playerName;
                                otherPanel.Find("bg/Image" + (i * 3 + 1)).GetComponent<Image>().sprite = sprTeam;
                                if (fightOne == m_fight)
                                {
                                    otherPanel.Find("bg/Image" + (i * 3 + 1) + "/Text").GetComponent<Text>().color = Color.yellow;
                                }
                                else {
                                    otherPanel.Find("bg/Image" + (i * 3 + 1) + "/Text").GetComponent<Text>().color = Color.white;
                                }
                                
                            }
                            else {
                                string teamResultName = UnlockCs.GetUnlockCsByIdSelf(fightOne.roleCs.iId).arrSkins[fightOne.iSkinSort - 1];
                                Sprite sprTeam = (Sprite)Resources.Load("images/UI/SkinAndHead/skin" + teamResultName, typeof(Sprite)) as Sprite;
                                otherPanel.Find("bg/Image" + (i * 3 + 2 + iH) + "/Text").GetComponent<Text>().text = fightOne.playerName;
                                otherPanel.Find("bg/Image" + (i * 3 + 2 + iH)).GetComponent<Image>().sprite = sprTeam;
                                if (fightOne == m_fight)
                                {
                                    otherPanel.Find("bg/Image" + (i * 3 + 2 + iH) + "/Text").GetComponent<Text>().color = Color.yellow;
                                }
                                else {
                                    otherPanel.Find("bg/Image" + (i * 3 + 2 + iH) + "/Text").GetComponent<Text>().color = Color.white;
                                }
                                
                                iH++;
                            }
                        }
                        else
                        {

                            // Other teams take slots i * 3 + 1 to i * 3 + 3, with the name shown
                            // only for the local player.
                            string teamResultName = UnlockCs.GetUnlockCsByIdSelf(fightOne.roleCs.iId).arrSkins[fightOne.iSkinSort - 1];
                            Sprite sprTeam = (Sprite)Resources.Load("images/UI/SkinAndHead/skin" + teamResultName, typeof(Sprite)) as Sprite;
                            otherPanel.Find("bg/Image" + (i * 3 + printInfoNum + 1) + "/Text").GetComponent<Text>().text = fightOne.playerName;
                            otherPanel.Find("bg/Image" + (i * 3 + printInfoNum + 1)).GetComponent<Image>().sprite = sprTeam;

                            if (fightOne == m_fight)
                            {
                                if (sprTeam == null) {
                                    Debug.LogError("xxxxxx" + teamResultName);
                                }
                                otherPanel.Find("bg/Image" + (i * 3 + printInfoNum + 1) + "/Text").gameObject.SetActive(true);
                                otherPanel.Find("bg/Image" + (i * 3 + printInfoNum + 1) + "/Text").GetComponent<Text>().color = Color.yellow;
                            }
                            else {
                                otherPanel.Find("bg/Image" + (i * 3 + printInfoNum + 1) + "/Text").gameObject.SetActive(false);
                                otherPanel.Find("bg/Image" + (i * 3 + printInfoNum + 1) + "/Text").GetComponent<Text>().color = Color.white;
                            }
                        }
                        //结束选择模式--end 
                        printInfoNum++;
                    }
                }
            }
            ScrollRect scrollRect = end.transform.Find("ScrollView").GetComponent<ScrollRect>();
            // Scrolls the list so the local team's box is visible; with fewer than three teams the
            // third box is hidden.
            if (iAllTeamNum == 3)
            {
                if (iTeamSortNum == 1)
                {
                    scrollRect.content.localPosition = new Vector3(78, 191, 0);
                }
                else if (iTeamSortNum == 2)
                {
                    scrollRect.content.localPosition = new Vector3(78, 274, 0);
                }
            }
            else
            {
                scrollRect.content.Find("Item3").gameObject.SetActive(false);
            }
            if (mvpMark != null)
            {
                mvpMark.gameObject.SetActive(true);
            }
            // The reward text is 100 for the top team and 50 otherwise.
            if (iTeamSortNum == 0)
            {
                end.transform.Find("money/num").GetComponent<Text>().text = "100";
            }
            else
            {
                end.transform.Find("money/num").GetComponent<Text>().text = "50";
            }
            AppDelegate.sharedApplication().homeManager.updateRoleInfo();

            // The result is sent before the panel is hidden behind the win or lose animation.
            doSendResultToSer();
            end.gameObject.SetActive(false);
            uiPanel.gameObject.SetActive(false);
            doSetDist(40, 0.2f);
            if (iTeamSortNum == 0)
            {
                GameObject.Find("OtherPanel").GetComponent<OtherPanelCs>().showWinOrLose(true);
            }
            else
            {
                GameObject.Find("OtherPanel").GetComponent<OtherPanelCs>().showWinOrLose(false);
            }
            // Invoke calls by method name, so showHero must keep its name.
            Invoke("showHero", 2F);
        }

        public void showHero() {
            GameObject.Find("OtherPanel").GetComponent<OtherPanelCs>().showHero();
        }

        //发送监测结果到服务端
        public void doSendResultToSer()
        {
            // A local game reports only the local player's line through the app-level connection,
            // since there is no match connection.
            if (bLocalGame)
            {
                NetBitStream bitMsg = new NetBitStream();
                bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.SOLO_GAME_RESULT);
                bitMsg.WriteByte((byte)m_fight.roleCs.iId);
                bitMsg.WriteByte(m_fight.teamRank);
                bitMsg.WriteUShort((ushort)m_fight.iKillNum);
                bitMsg.WriteUShort((ushort)m_fight.iAssets);
                bitMsg.WriteUShort((ushort)m_fight.iDeadNum);
                // iMvp of -1 becomes 255 in the byte.
                bitMsg.WriteByte((byte)m_fight.iMvp);
                AppFacade.netMgr.Send(bitMsg);
            }
            else
            {
                NetBitStream bitMsg = new NetBitStream();
                bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.GAME_RESULT);
                byte iTruePlayerNumer = 0;
                // A networked game reports every human: the count first, then one record per human
                // in arrRank order (ascending score), with values cast to 16 bits.
                for (int i = 0; i < arrPlayerController.Count; i++)
                {
                    if (arrPlayerController[i].ai == null)
                    {
                        iTruePlayerNumer++;
                    }
                }
                bitMsg.WriteByte(iTruePlayerNumer);
                for (int i = 0; i < arrPlayerController.Count; i++)
                {
                    Fight fight = arrPlayerController[arrRank[i]];
                    if (fight.ai == null)
                    {
                        bitMsg.WriteUInt(fight.iTruePlayerId);
                        bitMsg.WriteByte(fight.teamRank);
                        bitMsg.WriteUShort((ushort)fight.iKillNum);
                        bitMsg.WriteUShort((ushort)fight.iAssets);
                        bitMsg.WriteUShort((ushort)fight.iDeadNum);
                        bitMsg.WriteByte((byte)fight.iMvp);
                    }
                }
                netMgr.Send(bitMsg);
            }
        }

        /**
        *真正结束游戏的时候,相关的场景清空，游戏资料的清空
        **/
        public void doTrueEnd()
        {
            // Tears down the match in order: camera, static item list, home screen, audio
            // listener, pooled objects, connection, resources, lists, then this object itself.
            if (cameFollow != null)
            {
                cameFollow.doReset();
            }
            GameItemCs.arrStaticCs.Clear();
            AppDelegate.sharedApplication().bInGame = false;//游戏退出了
            AppDelegate.sharedApplication().homeManager.gameObject.SetActive(true);

            AppDelegate.sharedApplication().homeManager.doHtmlSign(AppDelegate.sharedApplication().gametype, GameUtils.getUUID());
            AppDelegate.sharedApplication().homeManager.gameUIPanel.SetActive(false);
            // The match moved the AudioListener onto the player object, so the camera's listener
            // is turned back on here.
            Camera.main.GetComponent<AudioListener>().enabled = true;

            AppFacade._panelManager.desPool();
            if (netMgr != null)
            {
                netMgr.cleanMessage();
                netMgr.doDestory();
                // The connection component is destroyed with the match.
                Destroy(netMgr);
            }
            AppDelegate.sharedApplication().homeManager.gameUIPanel.GetComponent<UIPanelMgr>().doDesPanelMgr();
            resoureManager.doDesRes();
            if (joinList != null)
            {
                joinList.Clear();
            }
            if (arrLocalActionItem != null)
            {
                arrLocalActionItem.Clear();
            }
            if (playerList != null)
            {
                playerList.Clear();
            }

            if (arrAi1Point != null)
            {
                arrAi1Point.Clear();
            }
            if (arrTeamSkillAdd != null)
            {
                arrTeamSkillAdd.Clear();
            }
            if (arrPlayerController != null)
            {
                arrPlayerController.Clear();
            }
            // Assumes initBuild ran, since arrMoreBuild is used here without a null check.
            for (int i = 0; i < arrMoreBuild.Count; i++)
            {
                arrMoreBuild[i].Clear();
            }
            arrMoreBuild.Clear();
            if (arrOtherBuild != null)
            {
                arrOtherBuild.Clear();
            }
            if (arrBullet != null)
            {
                arrBullet.Clear();
            }
            if (arrTrapCs != null)
            {
                arrTrapCs.Clear();
            }
            if (arrBoss != null)
            {
                arrBoss.Clear();
            }
            if (arrOp != null)
            {
                arrOp.Clear();
            }
            // Destroy takes effect at the end of the frame, so the lines after it still run.
            Destroy(gameObject);
            AppDelegate.sharedApplication().homeManager.gamePanel = null;
            if (loading != null)
            {
                loading.gameObject.SetActive(false);
            }
            // Stores the match counter for the next match.
            PlayerPrefs.SetInt(Contans.KEY_JUSHU, iJushu + 1);
            System.GC.Collect();
        }

        /**
        *发送退出的信号
        **/
        public void doSendEnd()
        {
            // Goes through doSendAction, so it is dropped during catch-up or before the match is
            // shown.
            doSendAction(Fight_Action.ACTION_QUIT, 0, 0);
        }

        //根据数据表初始化建设物体
        public void initBuild()
        {

            // One bucket per cell of getInputBuildNum's 20-cell grid; buildings are added to the
            // bucket of their world position.
            arrMoreBuild = new List<List<BuildCs>>();
            for (int i = 0; i < 20; i++)
            {
                List<BuildCs> arrOne = new List<BuildCs>();
                arrMoreBuild.Add(arrOne);
            }
            // Each layout places buildings and bosses at fixed world positions, with scene
            // positions being world units divided by 10000: (28100, 17000) appears at (2.81, 1.7)
            // and falls in cell 8, row 1 and column 3.
            if (iNowMapSort == 0)
            {
                GameObject tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(2.81f, 1.7f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(-27.3f, 90, -90);
                BuildCs build = tempBuild.GetComponent<BuildCs>();
                int iPosition = getInputBuildNum(28100, 17000);
                build.initInfo(BuildSort.Public, null, this, 28100, 17000, iPosition, null, 1, true);
                arrMoreBuild[iPosition].Add(build);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(-2.8f, -1.76f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(140f, 90, -90);
                build = tempBuild.GetComponent<BuildCs>();
                iPosition = getInputBuildNum(-28100, -17600);
                build.initInfo(BuildSort.Public, null, this, -28100, -17600, iPosition, null, 1, true);
                arrMoreBuild[iPosition].Add(build);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(0.39f, 3.3f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(340f, 90, -90);
                build = tempBuild.GetComponent<BuildCs>();
                iPosition = getInputBuildNum(3900, 33000);
                build.initInfo(BuildSort.Public, null, this, 3900, 33000, iPosition, null, 2, true);
                arrMoreBuild[iPosition].Add(build);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shuijing1", this.transform, new Vector3(-8.8f, -6.8f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(270f, 0, 0);
                build = tempBuild.GetComponent<BuildCs>();
                iPosition = getInputBuildNum(-88000, -68000);
                build.initInfo(BuildSort.Public, null, this, -88000, -68000, iPosition, null, 3, true);
                arrMoreBuild[iPosition].Add(build);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(-0.4f, -3.4f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(152f, 90, -90);
                build = tempBuild.GetComponent<BuildCs>();
                iPosition = getInputBuildNum(-4000, -34000);
                build.initInfo(BuildSort.Public, null, this, -4000, -34000, iPosition, null, 2, true);
                arrMoreBuild[iPosition].Add(build);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shuijing2", this.transform, new Vector3(8.8f, 6.8f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(270f, 0, 0);
                build = tempBuild.GetComponent<BuildCs>();
                iPosition = getInputBuildNum(88000, 68000);
                build.initInfo(BuildSort.Public, null, this, 88000, 68000, iPosition, null, 4, true);
                arrMoreBuild[iPosition].Add(build);


                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(-3.3f, 3.14f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(437f, 90, -90);
                BossManager mutouren1 = tempBuild.GetComponent<BossManager>();
                mutouren1.init(this, 2, -33000, 31400);
                arrBoss.Add(mutouren1);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(3.3f, -3.14f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(120f, 90, -90);
                BossManager mutouren2 = tempBuild.GetComponent<BossManager>();
                mutouren2.init(this, 2, 33000, -31400);
                arrBoss.Add(mutouren2);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(-2.55f, 0.06f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(100f, 90, -90);
                BossManager shitouren1 = tempBuild.GetComponent<BossManager>();
                shitouren1.init(this, 1, -25500, 600);
                arrBoss.Add(shitouren1);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(2.55f, -0.06f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(100f, 90, -90);
                BossManager shitouren2 = tempBuild.GetComponent<BossManager>();
                shitouren2.init(this, 1, 25500, -600);
                arrBoss.Add(shitouren2);
            }
            else if (iNowMapSort == 1)
            {
                if (iNowMapNum == 0)
                {
                    GameObject tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(-6.13f, 6.13f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(95, 90, -90);
                    BuildCs build = tempBuild.GetComponent<BuildCs>();
                    // (-61300, 61300) falls in cell 0 and (61300, -61300) in cell 19, the two
                    // corners of the grid.
                    int iPosition = getInputBuildNum(-61300, 61300);
                    build.initInfo(BuildSort.Public, null, this, -61300, 61300, iPosition, null, 1, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(6.13f, -6.13f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(162, 90, -90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(61300, -61300);
                    build.initInfo(BuildSort.Public, null, this, 61300, -61300, iPosition, null, 1, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(6.1f, 6.4f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(150, 90, -90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(61000, 64000);
                    build.initInfo(BuildSort.Public, null, this, 61000, 64000, iPosition, null, 2, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(-6.4f, -6.1f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(100, 90, -90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(-64000, -61000);
                    build.initInfo(BuildSort.Public, null, this, -64000, -61000, iPosition, null, 2, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(-10.2f, 1.7f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren1 = tempBuild.GetComponent<BossManager>();
                    shitouren1.init(this, 1, -102000, 17000);
                    arrBoss.Add(shitouren1);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(10.2f, -1.7f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren2 = tempBuild.GetComponent<BossManager>();
                    shitouren2.init(this, 1, 102000, -17000);
                    arrBoss.Add(shitouren2);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(1.2f, 10f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren1 = tempBuild.GetComponent<BossManager>();
                    mutouren1.init(this, 2, 12000, 100000);
                    arrBoss.Add(mutouren1);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(-1.2f, -10f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren2 = tempBuild.GetComponent<BossManager>();
                    mutouren2.init(this, 2, -12000, -100000);
                    arrBoss.Add(mutouren2);
                }
                else if (iNowMapNum == 1)
                {
                    GameObject tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(-9.76f, 9.86f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-261f, -90f, 90f);
                    BuildCs build = tempBuild.GetComponent<BuildCs>();
                    int iPosition = getInputBuildNum(-97600, 98600);
                    build.initInfo(BuildSort.Public, null, this, -97600, 98600, iPosition, null, 1, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(9.76f, -9.86f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-76, -90, 90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(97600, -98600);
                    build.initInfo(BuildSort.Public, null, this, 97600, -98600, iPosition, null, 1, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(1.33f, 7.87f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(400, 90, -90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(13300, 78700);
                    build.initInfo(BuildSort.Public, null, this, 13300, 78700, iPosition, null, 2, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(-1.33f, -7.87f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(238f, 90, -90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(-13300, -78700);
                    build.initInfo(BuildSort.Public, null, this, -13300, -78700, iPosition, null, 2, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(-10.36f, -5.21f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren1 = tempBuild.GetComponent<BossManager>();
                    shitouren1.init(this, 1, -103600, -52100);
                    arrBoss.Add(shitouren1);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(10.36f, 5.21f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren2 = tempBuild.GetComponent<BossManager>();
                    shitouren2.init(this, 1, 103600, 52100);
                    arrBoss.Add(shitouren2);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(-8.5f, 1f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren1 = tempBuild.GetComponent<BossManager>();
                    mutouren1.init(this, 2, -85000, 10000);
                    arrBoss.Add(mutouren1);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(8.5f, -1f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren2 = tempBuild.GetComponent<BossManager>();
                    mutouren2.init(this, 2, 85000, -10000);
                    arrBoss.Add(mutouren2);

                    // Level 1 also gets the boss from createHaigui at the map origin.
                    createHaigui();
                }
                else if (iNowMapNum == 2)
                {
                    GameObject tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(-9.59f, -8f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-148, -90, 90);
                    BuildCs build = tempBuild.GetComponent<BuildCs>();
                    int iPosition = getInputBuildNum(-95900, -80000);
                    build.initInfo(BuildSort.Public, null, this, -95900, -80000, iPosition, null, 1, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(9.59f, 8f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-300f, -90, 90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(95900, 80000);
                    build.initInfo(BuildSort.Public, null, this, 95900, 80000, iPosition, null, 1, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(-0.8f, 10.85f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(114f, 90, -90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(-8000, 108500);
                    build.initInfo(BuildSort.Public, null, this, -8000, 108500, iPosition, null, 2, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(0.8f, -10.85f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(300, 90, -90);
                    build = tempBuild.GetComponent<BuildCs>();
                    iPosition = getInputBuildNum(8000, -108500);
                    build.initInfo(BuildSort.Public, null, this, 8000, -108500, iPosition, null, 2, true);
                    arrMoreBuild[iPosition].Add(build);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(-10.8f, 8.44f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren1 = tempBuild.GetComponent<BossManager>();
                    shitouren1.init(this, 1, -108000, 84400);
                    arrBoss.Add(shitouren1);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(10.8f, -8.44f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren2 = tempBuild.GetComponent<BossManager>();
                    shitouren2.init(this, 1, 108000, -84400);
                    arrBoss.Add(shitouren2);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(0, 3.5f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren3 = tempBuild.GetComponent<BossManager>();
                    shitouren3.init(this, 1, 0, 35000);
                    arrBoss.Add(shitouren3);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(0, -3.5f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager shitouren4 = tempBuild.GetComponent<BossManager>();
                    shitouren4.init(this, 1, 0, -35000);
                    arrBoss.Add(shitouren4);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(-8.36f, 10.39f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren1 = tempBuild.GetComponent<BossManager>();
                    mutouren1.init(this, 2, -83600, 103900);
                    arrBoss.Add(mutouren1);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(8.36f, -10.39f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren2 = tempBuild.GetComponent<BossManager>();
                    mutouren2.init(this, 2, 83600, -103900);
                    arrBoss.Add(mutouren2);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(7.47f, -2.9f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren3 = tempBuild.GetComponent<BossManager>();
                    mutouren3.init(this, 2, 74700, -29000);
                    arrBoss.Add(mutouren3);

                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Mutouren", this.transform, new Vector3(-7.47f, 2.9f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
                    BossManager mutouren4 = tempBuild.GetComponent<BossManager>();
                    mutouren4.init(this, 2, -74700, 29000);
                    arrBoss.Add(mutouren4);

                    // Level 2 adds a public building made from build info 73 at logical position
                    // (0, 0), cell 7, plus the four tanshe items.
                    BuildInfo buildTemp = BuildInfo.getBuildInfoByIdCopy(73, null);//这里生成第三地图的核弹
                    tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Dijingdapao", this.transform, new Vector3(-9.59f, -8f, 0), -1);
                    tempBuild.transform.localEulerAngles = new Vector3(180, 90, -90);
                    BuildCs buildTempTree = tempBuild.GetComponent<BuildCs>();
                    int iPositionTemp = getInputBuildNum(0, 0);
                    buildTempTree.initInfo(BuildSort.Public, buildTemp, this, 0, 0, iPositionTemp, null, 4, true);
                    arrMoreBuild[iPositionTemp].Add(buildTempTree);

                    arrTiaoBan.Add(transform.Find("tanshe1").GetComponent<GameItemCs>());
                    arrTiaoBan.Add(transform.Find("tanshe2").GetComponent<GameItemCs>());
                    arrTiaoBan.Add(transform.Find("tanshe3").GetComponent<GameItemCs>());
                    arrTiaoBan.Add(transform.Find("tanshe4").GetComponent<GameItemCs>());
                }
            }
            else if (iNowMapSort == 2)
            {
                GameObject tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/village", this.transform, new Vector3(-3.96f, 1.72f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(175.4f, 90, -90);
                BuildCs build = tempBuild.GetComponent<BuildCs>();
                int iPosition = getInputBuildNum(-39600, 17200);
                build.initInfo(BuildSort.Public, null, this, -39600, 17200, iPosition, null, 2, true);
                // Tutorial buildings are kept in kuang1 and kuang2 for later tutorial steps.
                kuang1 = build;
                arrMoreBuild[iPosition].Add(build);

                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/mine", this.transform, new Vector3(6.96f, 1.52f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(-202.6f, 90, -90);
                build = tempBuild.GetComponent<BuildCs>();
                iPosition = getInputBuildNum(69600, 15200);
                build.initInfo(BuildSort.Public, null, this, 69600, 15200, iPosition, null, 1, true);
                kuang2 = build;
                arrMoreBuild[iPosition].Add(build);


                tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/Shitouren", this.transform, new Vector3(2.3f, 1.92f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(514f, 90, -90);
                BossManager shitouren = tempBuild.GetComponent<BossManager>();
                shitouren.init(this, 1, 23000, 19200);
                // The tutorial's boss is initialised for the tutorial through wasBronByHelp.
                shitouren.wasBronByHelp();
                arrBoss.Add(shitouren);
            }

        }

        //初始化技能ui
        public void initSkillUi(RoleCs roleCs)
        {
            // The active skill icon comes from the role's first skill.
            chgSkillIcon(SkillItem.getSkillItem(roleCs.arrSkill[0]).image);
        }

        //初始化改造技能ui
        public void updateBuildIcon(int[] arrBuild)
        {
            // Covers every entry except the last; entry i fills the button Skill(i + 1).
            for (int i = 0; i < arrBuild.Length - 1; i++)
            {
                BuildInfo build = BuildInfo.getBuildInfoByIdSelf(arrBuild[i]);
                if (build == null)
                {
                    Debug.LogError("没找到!");
                }

                int buildId = arrBuild[i];
                Transform buildTrans = uiPanel.Find("Skill" + (i + 1));
                // The old icon is renamed before Destroy so the new icon, also named "Icon", is
                // never confused with it while destruction is pending.
                if (buildTrans.Find("Icon") != null)
                {
                    buildTrans.Find("Icon").gameObject.name = "123";
                    Destroy(buildTrans.Find("123").gameObject);
                }
                GameObject buildIcon = AppFacade.panelMgr.InitUIPrefebByName("UI/Conbar/" + buildId, uiPanel.Find("Skill" + (i + 1)), new Vector3(3, -0.5f, 0), -1);
                buildIcon.name = "Icon";
                buildIcon.transform.localPosition = Vector3.zero;
                buildIcon.transform.Find("Text").GetComponent<Text>().text = build.name;

                // Cost badges take positions in order wood, stone, meat, skipping zero costs: wood
                // 0, stone 50, meat 30 puts stone in slot 0 and meat in slot 1.
                int iCostStart = 0;
                GameObject goWoodBar = buildTrans.Find("woodBar").gameObject;
                if (build.woodCost != 0)
                {
                    goWoodBar.SetActive(true);

                    goWoodBar.transform.localPosition = ARR_SKILL_COST_POS[iCostStart];
                    goWoodBar.transform.Find("num1").GetComponent<Text>().text = "" + build.woodCost;
                    iCostStart++;
                }
                else
                {
                    goWoodBar.SetActive(false);
                }
                GameObject goStoneBar = buildTrans.Find("stoneBar").gameObject;
                if (build.stoneCost != 0)
                {
                    goStoneBar.SetActive(true);
                    goStoneBar.transform.localPosition = ARR_SKILL_COST_POS[iCostStart];
                    goStoneBar.transform.Find("num1").GetComponent<Text>().text = "" + build.stoneCost;
                    iCostStart++;
                }
                else
                {
                    goStoneBar.SetActive(false);
                }
                GameObject goMeatBar = buildTrans.Find("meatBar").gameObject;
                if (build.meatCost != 0)
                {
                    goMeatBar.SetActive(true);
                    goMeatBar.transform.localPosition = ARR_SKILL_COST_POS[iCostStart];
                    goMeatBar.transform.Find("num1").GetComponent<Text>().text = "" + build.meatCost;
                    iCostStart++;
                }
                else
                {
                    goMeatBar.SetActive(false);
                }

            }
        }

        //更新界面中玩家资源的部分
        public void updateResInfo()
        {
            // Refreshes the resource counters and the building count against Contans.MAX_BUILD,
            // then the skill icons.
            uiPanel.Find("UI/stone/num").GetComponent<Text>().text = "" + m_fight.iStoneNum;
            uiPanel.Find("UI/wood/num").GetComponent<Text>().text = "" + m_fight.iWoodNum;
            uiPanel.Find("UI/meat/num").GetComponent<Text>().text = "" + m_fight.iMeatNum;
            uiPanel.Find("UI/jianzhu/num").GetComponent<Text>().text = m_fight.iBuildNum + "/" + Contans.MAX_BUILD;
            m_fight.updateSkillIcon();
        }

        //改变主动技能图标
        public void chgSkillIcon(int iId)
        {
            // Id 0 means no active skill and shows the empty button.
            if (iId != 0)
            {
                uiPanel.Find("Skill").gameObject.SetActive(true);
                uiPanel.Find("SkillNo").gameObject.SetActive(false);
                Sprite skillSprite = (Sprite)Resources.Load("images/skill_icon" + iId, typeof(Sprite)) as Sprite;
                uiPanel.Find("Skill/Image").GetComponent<Image>().sprite = skillSprite;
            }
            else
            {
                uiPanel.Find("Skill").gameObject.SetActive(false);
                uiPanel.Find("SkillNo").gameObject.SetActive(true);
            }

        }

        /**
        *更新小地图上的显示信息
        **/
        public void updateMapInfo()
        {
            // Only teammates get minimap icons, created on first use and hidden while dead.
            Transform map = uiPanel.Find("Map");
            for (int i = 0; i < arrPlayerController.Count; i++)
            {
                Fight aiOne = arrPlayerController[i];
                if (aiOne.iPlayerTeam == iMyTeam)
                {
                    if (aiOne.playerIcon == null)
                    {
                        aiOne.playerIcon = AppFacade.panelMgr.InitUIPrefebByName("Building/playerIcon", map, new Vector3(0, 0, 0), -1).transform;
                        if (aiOne == m_fight)
                        {
                            // The sprite table holds two entries per role: role 3 uses 5 for the
                            // local player and 4 for teammates.
                            Sprite iconSprite = PanelManager.arrSprite[(aiOne.roleCs.iId - 1) * 2 + 1];
                            aiOne.playerIcon.GetComponent<Image>().sprite = iconSprite;
                        }
                        else
                        {
                            Sprite iconSprite = PanelManager.arrSprite[(aiOne.roleCs.iId - 1) * 2];
                            aiOne.playerIcon.GetComponent<Image>().sprite = iconSprite;
                        }

                    }
                    if (aiOne.bDead)
                    {
                        aiOne.playerIcon.gameObject.SetActive(false);
                    }
                    else
                    {
                        aiOne.playerIcon.gameObject.SetActive(true);
                    }
                    // Minimap position is the fight's position times 8.
                    aiOne.playerIcon.localPosition = aiOne.iRealPosition * 8;
                }
            }
        }


        //发送手动终结信号
        public void doSendShuijingBoom(int iSort)
        {
            // Records the winning team and asks the server to end the match.
            iWinTeam = 3 - iSort;

            NetBitStream bitMsg = new NetBitStream();
            bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.SHUIJING_BOOM);
            netMgr.Send(bitMsg);
        }

        public void doSetDist(int num, float speed = 1)
        {
            // Sets the camera's target distance and approach speed; does nothing without a camera.
            if (cameFollow != null)
            {
                cameFollow.toDist = num;
                cameFollow.disSpeed = speed;
            }
        }

        /**
        *检测当前是否可以用胜利结算
        **/
        public int checkWinOrLose(Fight fight)
        {
            // A team wins only when it is the only one with members left: counts 0, 2, 0 give team
            // 2, and anything else gives 0.
            int winTeam = 1;
            if (arrTeamNum[0] == 0 && arrTeamNum[1] == 0 && arrTeamNum[2] != 0)
            {
                winTeam = 3;
            }
            else if (arrTeamNum[0] == 0 && arrTeamNum[1] != 0 && arrTeamNum[2] == 0)
            {
                winTeam = 2;
            }
            else if (arrTeamNum[0] != 0 && arrTeamNum[1] == 0 && arrTeamNum[2] == 0)
            {

                winTeam = 1;
            }
            else
            {
                winTeam = 0;
            }
            // Without a winner the fight passed in is removed if it is player-controlled, and the
            // local player loses if it was that fight.
            if (winTeam == 0)
            {
                if (fight.bPlayer)
                {
                    fight.doPlayDes();
                }
                if (fight == m_fight)
                {
                    doShowLose();
                }
            }
            else if (winTeam == iMyTeam)
            {
                doShowWin();
            }
            else
            {
                doShowLose();
            }
            return winTeam;
        }

        public void sendSortTwoDead() {
            // Only game sort 2 sends the quit action.
            if (iGameSort == 2 ) {
                doSendEnd();
            }
        }

        public void doShowLose()
        {

            // Shows the local player's stats on the lose panel, which is parented under the home
            // canvas so it survives doTrueEnd destroying this object.
            doGameEnd();
            GameObject resultPanel = AppFacade.panelMgr.InitUIPrefebByName("UI/solo_team", AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/main"), new Vector3(0, 0, 0), -1);
            Fight fightOne = m_fight;
            Sprite spTeam = (Sprite)Resources.Load("images/UI/ren_" + fightOne.roleCs.iId, typeof(Sprite)) as Sprite;


            resultPanel.transform.Find("lose").gameObject.SetActive(true);
            resultPanel.transform.Find("win").gameObject.SetActive(false);

            Transform childTeam = resultPanel.transform.Find("lose/bg");
            int teamSortNum = 0;
            childTeam.Find("item" + (teamSortNum + 1) + "/head/Image").GetComponent<Image>().sprite = spTeam;

            childTeam.Find("item" + (teamSortNum + 1) + "/name").GetComponent<Text>().text = fightOne.playerName;
            childTeam.Find("item" + (teamSortNum + 1) + "/kill").GetComponent<Text>().text = "" + fightOne.iKillNum;
            childTeam.Find("item" + (teamSortNum + 1) + "/asset").GetComponent<Text>().text = "" + fightOne.iAssets;
            childTeam.Find("item" + (teamSortNum + 1) + "/dps").GetComponent<Text>().text = "" + fightOne.iHurtNum;
            doTrueEnd();
        }

        public void doShowWin()
        {
            // Marks the local team place 1 and everyone else place 2 before reporting.
            doGameEnd();
            AppDelegate.sharedApplication().homeManager.updateRoleInfo();
            GameObject resultPanel = AppFacade.panelMgr.InitUIPrefebByName("UI/solo_team", AppDelegate.sharedApplication().homeManager.transform.Find("Canvas/main"), new Vector3(0, 0, 0), -1);
            int teamSortNum = 0;//按照顺序布局，但是为自己的队伍增加方框
            for (int i = 0; i < arrPlayerController.Count; i++)
            {
                Fight fightOne = arrPlayerController[i];
                if (fightOne.iPlayerTeam == iMyTeam)
                {
                    teamSortNum++;
                    fightOne.teamRank = 1;
                }
                else
                {
                    fightOne.teamRank = 2;
                }
            }

            resultPanel.transform.Find("lose").gameObject.SetActive(false);
            resultPanel.transform.Find("win").gameObject.SetActive(true);

            // Lists up to three local-team members with the same bot cap as doShowResult,
            // highlighting the local player.
            int iBotNum = 3 - arrTeamPlayerNum[iMyTeam - 1];
            int printInfoNum = 0;
            for (int i = 0; i < arrPlayerController.Count; i++)
            {

                Fight fightOne = arrPlayerController[i];
                if (fightOne.iPlayerTeam == iMyTeam)
                {
                    if (fightOne.ai != null)
                    {
                        if (iBotNum == 0)
                        {
                            continue;
                        }
                        iBotNum--;
                    }
                    if (printInfoNum < 3)
                    {
                        Transform childTeam = resultPanel.transform.Find("win/bg");
                        Sprite spTeam = (Sprite)Resources.Load("images/UI/ren_" + fightOne.roleCs.iId, typeof(Sprite)) as Sprite;
                        childTeam.Find("item" + (printInfoNum + 1) + "/head/Image").GetComponent<Image>().sprite = spTeam;

                        childTeam.Find("item" + (printInfoNum + 1) + "/name").GetComponent<Text>().text = fightOne.playerName;
                        childTeam.Find("item" + (printInfoNum + 1) + "/kill").GetComponent<Text>().text = "" + fightOne.iKillNum;
                        childTeam.Find("item" + (printInfoNum + 1) + "/asset").GetComponent<Text>().text = "" + fightOne.iAssets;
                        childTeam.Find("item" + (printInfoNum + 1) + "/dps").GetComponent<Text>().text = "" + fightOne.iHurtNum;

                        if (fightOne == m_fight)
                        {

                            childTeam.Find("item" + (printInfoNum + 1) + "/name").GetComponent<Text>().color = Color.yellow;
                            childTeam.Find("item" + (printInfoNum + 1) + "/kill").GetComponent<Text>().color = Color.yellow;

                            childTeam.Find("item" + (printInfoNum + 1) + "/text").GetComponent<Text>().color = Color.yellow;
                            childTeam.Find("item" + (printInfoNum + 1) + "/text1").GetComponent<Text>().color = Color.yellow;
                            childTeam.Find("item" + (printInfoNum + 1) + "/text2").GetComponent<Text>().color = Color.yellow;

                            childTeam.Find("item" + (printInfoNum + 1) + "/asset").GetComponent<Text>().color = Color.yellow;
                            childTeam.Find("item" + (printInfoNum + 1) + "/dps").GetComponent<Text>().color = Color.yellow;
                        }
                        printInfoNum++;
                    }
                }
            }
            // Reports the result, then tears the match down while the panel stays on the home
            // canvas.
            doSendResultToSer();
            doTrueEnd();
        }

        public void checkHelpNum()
        {
            Debug.LogError("进入了这里新手" + iHelpNum);
            // One branch per tutorial step sets the guide text, the finger hint and which controls
            // are visible; doChgHelp advances by one and calls this again.
            if (iHelpNum == 1)
            {

                autoAttack = false;
                helpCs.hideFinger();
                uiPanel.Find("Skill").gameObject.SetActive(false);
                uiPanel.Find("Skill1").gameObject.SetActive(false);
                uiPanel.Find("Skill2").gameObject.SetActive(false);
                uiPanel.Find("Skill3").gameObject.SetActive(false);
                joyStick.gameObject.SetActive(false);
                helpCs.doAnimShow("欢迎来到兽人竞技场！在这里，我们将对你进行基本训练。");
            }
            else if (iHelpNum == 2)
            {
                helpCs.hideFinger();
                helpCs.showFinger(1);
                helpCs.doAnimShow("使用摇杆移动角色,拾取地上的所有资源");
                joyStick.gameObject.SetActive(true);
            }
            else if (iHelpNum == 3)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 4)
            {
                // Step 4 stops the player and ends the first guided area.
                m_fight.SetMoveDir(0);
                resoureManager.helpStatic1.doEnd();
                transform.Find("Plane 1/men1").gameObject.SetActive(false);
                helpCs.hideFinger();
                helpCs.doAnimShow("好的,下面请移动到下一区域");

                transform.Find("jiantou1").gameObject.SetActive(true);
            }
            else if (iHelpNum == 5)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 6)
            {
                resoureManager.helpStatic1.doInit();
                transform.Find("Plane 1/men1").gameObject.SetActive(true);

                transform.Find("jiantou1").gameObject.SetActive(false);
                m_fight.SetMoveDir(0);
                helpCs.doAnimShow("发现一个敌方伐木场，走近开始自动攻击");
            }
            else if (iHelpNum == 7)
            {
                autoAttack = true;
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 8)
            {
                m_fight.SetMoveDir(0);
                helpCs.doAnimShow("占领资源点可以持续获得资源,资源可以用来建造各种建筑");
                helpCs.showFinger(2);
            }
            else if (iHelpNum == 9)
            {
                // Step 9 grants 150 of each of resources 1 to 3 so the tower can be afforded.
                m_fight.doAddRes(1, 150);
                m_fight.doAddRes(2, 150);
                m_fight.doAddRes(3, 150);
                helpCs.doAnimShow("现在建造一个箭塔来保护资源点");
                uiPanel.Find("Skill1").gameObject.SetActive(true);
                helpCs.hideFinger();
                helpCs.showFinger(3);
            }
            else if (iHelpNum == 10)
            {
                bCanBuilld1 = true;
                helpCs.hideFinger();
                helpCs.doAnimShow("很好，有了箭塔，资源点安全多了.");
            }
            else if (iHelpNum == 11)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("当心！有敌人来了！战斗时，自动攻击会优先距离近的目标。快躲到塔的后方！");
            }
            else if (iHelpNum == 12)
            {
                // Step 12 adds the enemy AI, which becomes arrPlayerController[1] since the local
                // player is the only one before it, then damages kuang2 and builds a tower (build
                // info 4) for that AI in cell 9.
                checkAddAi(2, true, 5);
                kuang2.beAttackByBuild(10000, arrPlayerController[1], false, 0);
                BuildInfo buildInfo = BuildInfo.getBuildInfoByIdCopy(4, null);
                GameObject tempBuild = AppFacade.panelMgr.InitUIPrefebByName(buildInfo.path, this.transform, new Vector3(6.26f, 0.55f, 0), -1);
                tempBuild.transform.localEulerAngles = new Vector3(0f, -90, 90);
                BuildCs build = tempBuild.GetComponent<BuildCs>();
                int iPosition = getInputBuildNum(62600, 5500);
                build.initInfo(BuildSort.Private, buildInfo, this, 62600, 5500, iPosition, arrPlayerController[1], 1, true);
                arrMoreBuild[iPosition].Add(build);
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 13)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("非常好，你成功守住了资源点！");
            }
            else if (iHelpNum == 14)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("持续占领资源点还可以获得奖杯.奖杯满1000即可获得本局胜利！");
                helpCs.showFinger(4);
                uiPanel.Find("Score").gameObject.SetActive(true);
            }
            else if (iHelpNum == 15)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("让我们继续向前走！");
                resoureManager.helpStatic2.doEnd();
                transform.Find("Plane 1/men2").gameObject.SetActive(false);
                transform.Find("jiantou2").gameObject.SetActive(true);
            }
            else if (iHelpNum == 16)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 17)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("当心，前面有一个石头人,消灭他！");

                resoureManager.helpStatic2.doInit();
                transform.Find("Plane 1/men2").gameObject.SetActive(true);

                transform.Find("jiantou2").gameObject.SetActive(false);
            }
            else if (iHelpNum == 18)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 19)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("使用技能可以提高战斗力！");
                uiPanel.Find("Skill").gameObject.SetActive(true);
                helpCs.showFinger(5);
            }
            else if (iHelpNum == 20)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 21)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("看,掉落了许多资源,不同的怪物会掉落各种资源！");
            }
            else if (iHelpNum == 22)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("让我们继续向前走！");
                resoureManager.helpStatic3.doEnd();
                transform.Find("Plane 1/men3").gameObject.SetActive(false);
                transform.Find("jiantou3").gameObject.SetActive(true);
            }
            else if (iHelpNum == 23)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 24)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("发现了对方的基地和一座箭塔！");
                resoureManager.helpStatic3.doInit();
                transform.Find("Plane 1/men3").gameObject.SetActive(true);

                transform.Find("jiantou3").gameObject.SetActive(false);
            }
            else if (iHelpNum == 25)
            {
                // Step 25 grants resources again and shows the Skill3 button.
                m_fight.doAddRes(1, 150);
                m_fight.doAddRes(2, 150);
                m_fight.doAddRes(3, 150);
                uiPanel.Find("Skill3").gameObject.SetActive(true);
                helpCs.doAnimShow("骑上猛犸象吧，坐骑可以在战斗中帮上大忙.");
                helpCs.showFinger(6);
            }
            else if (iHelpNum == 26)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("现在向前冲吧，摧毁敌人的阵地.");
            }
            else if (iHelpNum == 27)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 28)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("非常好，现在你占领了2个资源点。获取资源和奖杯更快了！");
                helpCs.showFinger(4);
            }
            else if (iHelpNum == 29)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("当心,敌人又来了.");
            }
            else if (iHelpNum == 30)
            {
                // Step 30 adds another enemy AI on team 2.
                checkAddAi(2, true, 3);
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 31)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("奖杯数量已经到达了900，离胜利不远了！");
            }
            else if (iHelpNum == 32)
            {
                helpCs.gameObject.SetActive(false);
                helpCs.hideFinger();
            }
            else if (iHelpNum == 33)
            {
                helpCs.hideFinger();
                helpCs.doAnimShow("恭喜你通过了基本训练！");
            }
            else if (iHelpNum == 34)
            {
                helpCs.gameObject.SetActive(false);
                // Step 34 stores completion, tells the server, clears the tutorial flag and shows
                // the panel whose Start button leaves the tutorial.
                PlayerPrefs.SetInt("B_HELP", 1);
                doSendEndHelp();
                AppDelegate.sharedApplication().homeManager.bHelp = false;
                AppDelegate.sharedApplication().homeManager.roleInfo.bHelp = 1;
                uiPanel.Find("Help1").gameObject.SetActive(true);
            }
            if (iHelpNum != 0)
            {
                // Each step reached is reported to the stats endpoint.
                doHelpSign(iHelpNum);
            }
        }

        /**
        *通知数据库新手引导结束
        **/
        private void doSendEndHelp()
        {
            // Uses the app-level connection, since the tutorial runs as a local game.
            NetBitStream bitMsg = new NetBitStream();
            bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.MSG_ENDHELP);
            AppFacade.netMgr.Send(bitMsg);
        }

        //新手引导按钮特效测试
        public void playHelpEffect()
        {
            // Plays the highlight effect on the button for steps 3, 8 and 10.
            if (iHelpNum == 3)
            {
                uiPanel.Find("Skill1/Effect").GetComponent<ParticleSystem>().Play();
            }
            if (iHelpNum == 8)
            {
                uiPanel.Find("Skill3/Effect").GetComponent<ParticleSystem>().Play();
            }
            if (iHelpNum == 10)
            {
                uiPanel.Find("Skill2/Effect").GetComponent<ParticleSystem>().Play();
            }
        }

        public void checkHelpPos()
        {
        }

        public void checkQuanshui()
        {
        }

        public void doChgHelp()
        {
            // Advances the tutorial step and runs its setup at once.
            iHelpNum++;
            checkHelpNum();
        }

        /**
        *游戏胜利评判，通过积分多少进行积分
        **/
        public void updateWinScore(int iAddNum, int iTeam)
        {
            // Game sort 2 has no team score.
            if (iGameSort == 2)
            {
                return;
            }
            // Normal matches ignore score before frame 1000.
            if (iHelpNum == 0 && iNowFrame < 1000)
            {
                return;
            }
            // The tutorial fixes the gain at 200 before step 32 and 50 after, and caps scores at
            // 600 before step 28 and 900 before step 32: 500 + 200 at step 20 becomes 600.
            if (iHelpNum != 0)
            {
                if (iHelpNum < 32)
                {
                    iAddNum = 200;
                }
                else
                {
                    iAddNum = 50;
                }
            }
            arrWinScore[iTeam - 1] += iAddNum;
            if (iHelpNum != 0)
            {
                if (iHelpNum < 28)
                {
                    if (arrWinScore[0] > 600)
                    {
                        arrWinScore[0] = 600;
                    }
                    if (arrWinScore[1] > 600)
                    {
                        arrWinScore[1] = 600;
                    }
                    if (arrWinScore[2] > 600)
                    {
                        arrWinScore[2] = 600;
                    }
                }
                else if (iHelpNum < 32)
                {
                    if (arrWinScore[0] > 900)
                    {
                        arrWinScore[0] = 900;
                    }
                    if (arrWinScore[1] > 900)
                    {
                        arrWinScore[1] = 900;
                    }
                    if (arrWinScore[2] > 900)
                    {
                        arrWinScore[2] = 900;
                    }
                }
            }
            // Maps teams onto the three boxes the same way as updateResPoint.
            int other = 1;
            if (iMyTeam == 1)
            {
                other = 2;
            }
            else {
                other = 1;
            }
            int[] arrKuangScore = new int[3];
            for (int i = 0; i < 3; i++)
            {
                if (i + 1 == iMyTeam)
                {
                    arrKuangScore[0] = arrWinScore[i];
                }
                else if (i + 1 == other)
                {
                    arrKuangScore[1] = arrWinScore[i];
                }
                else
                {
                    arrKuangScore[2] = arrWinScore[i];
                }
            }
            if (tranScore1 == null)
            {
                tranScore1 = uiPanel.Find("Score/kuang1").GetComponent<AnimBySelf>();
                tranScore2 = uiPanel.Find("Score/kuang2").GetComponent<AnimBySelf>();
                tranScore3 = uiPanel.Find("Score/kuang3").GetComponent<AnimBySelf>();
            }
            if (iTeam == iMyTeam)
            {
                uiPanel.Find("Score/kuang1/score1").GetComponent<Text>().text = arrWinScore[iTeam - 1] + "/1000";
                uiPanel.Find("Score/kuang1/anim1/addScore1").gameObject.GetComponent<Text>().text = "+" + iAddNum;
                // Toggling the object and stopping before playing restarts the "+n" animation even
                // if it was still running.
                uiPanel.Find("Score/kuang1/anim1/addScore1").gameObject.gameObject.SetActive(false);
                uiPanel.Find("Score/kuang1/anim1/addScore1").gameObject.gameObject.SetActive(true);
                uiPanel.Find("Score/kuang1/anim1/addScore1").gameObject.GetComponent<Animation>().Stop();
                uiPanel.Find("Score/kuang1/anim1/addScore1").gameObject.GetComponent<Animation>().Play();
                uiPanel.Find("Score/kuang1/proUp").GetComponent<Image>().fillAmount = arrWinScore[iTeam - 1] / 1000f;
            }
            else if (iTeam == other)
            {
                uiPanel.Find("Score/kuang2/score2").GetComponent<Text>().text = arrWinScore[iTeam - 1] + "/1000";
                uiPanel.Find("Score/kuang2/anim2/addScore2").gameObject.GetComponent<Text>().text = "+" + iAddNum;
                uiPanel.Find("Score/kuang2/anim2/addScore2").gameObject.gameObject.SetActive(false);
                uiPanel.Find("Score/kuang2/anim2/addScore2").gameObject.gameObject.SetActive(true);
                uiPanel.Find("Score/kuang2/anim2/addScore2").gameObject.GetComponent<Animation>().Stop();
                uiPanel.Find("Score/kuang2/anim2/addScore2").gameObject.GetComponent<Animation>().Play();
                uiPanel.Find("Score/kuang2/proUp").GetComponent<Image>().fillAmount = arrWinScore[iTeam - 1] / 1000f;
            }
            else
            {
                uiPanel.Find("Score/kuang3/score3").GetComponent<Text>().text = arrWinScore[iTeam - 1] + "/1000";
                uiPanel.Find("Score/kuang3/anim3/addScore3").gameObject.GetComponent<Text>().text = "+" + iAddNum;
                uiPanel.Find("Score/kuang3/anim3/addScore3").gameObject.gameObject.SetActive(false);
                uiPanel.Find("Score/kuang3/anim3/addScore3").gameObject.gameObject.SetActive(true);
                uiPanel.Find("Score/kuang3/anim3/addScore3").gameObject.GetComponent<Animation>().Stop();
                uiPanel.Find("Score/kuang3/anim3/addScore3").gameObject.GetComponent<Animation>().Play();
                uiPanel.Find("Score/kuang3/proUp").GetComponent<Image>().fillAmount = arrWinScore[iTeam - 1] / 1000f;

            }
            // Reaching 1000 ends a normal match, reported to the server in network games or set to
            // end on the next frame locally; in the tutorial it advances the step.
            if (arrWinScore[0] >= 1000 || arrWinScore[1] >= 1000 || arrWinScore[2] >= 1000)
            {
                if (iHelpNum == 0)//请求结束帧数，客户端请求结束帧数
                {

                    doShowResult();
                    if (bLocalGame == false)
                    {
                        NetBitStream bitMsg = new NetBitStream();
                        bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.SHUIJING_BOOM);
                        netMgr.Send(bitMsg); //发送数据包
                    }
                    else
                    {
                        iEndFrame = (ushort)(iNowFrame + 1);
                    }
                }
                else {
                    doChgHelp();
                }
            }
            // The first box to pass 500 gets a broadcast and blocks the 500 broadcast for the
            // others.
            if (arrKuangScore[0] > 500 && arrBobaoRemind[0] == 0 && arrBobaoRemind[1] == 0 && arrBobaoRemind[2] == 0)
            {
                arrBobaoRemind[0] = 1;
                uiPanel.transform.Find("Bobao").GetComponent<BobaoCs>().doShow(1);
            }
            if (arrKuangScore[1] > 500 && arrBobaoRemind[0] == 0 && arrBobaoRemind[1] == 0 && arrBobaoRemind[2] == 0)
            {
                arrBobaoRemind[1] = 1;
                uiPanel.transform.Find("Bobao").GetComponent<BobaoCs>().doShow(2);
            }
            if (arrKuangScore[2] > 500 && arrBobaoRemind[0] == 0 && arrBobaoRemind[1] == 0 && arrBobaoRemind[2] == 0)
            {
                arrBobaoRemind[2] = 1;
                uiPanel.transform.Find("Bobao").GetComponent<BobaoCs>().doShow(3);
            }

            // Each box passing 900 gets its own one-time broadcast.
            if (arrKuangScore[0] > 900 && arrBobaoRemind[3] == 0)
            {
                arrBobaoRemind[3] = 1;
                uiPanel.transform.Find("Bobao").GetComponent<BobaoCs>().doShow(4);
            }
            if (arrKuangScore[1] > 900 && arrBobaoRemind[4] == 0)
            {
                arrBobaoRemind[4] = 1;
                uiPanel.transform.Find("Bobao").GetComponent<BobaoCs>().doShow(5);
            }
            if (arrKuangScore[2] > 900 && arrBobaoRemind[5] == 0)
            {
                arrBobaoRemind[5] = 1;
                uiPanel.transform.Find("Bobao").GetComponent<BobaoCs>().doShow(6);
            }





            // Sorts box indexes by ascending score: scores 300, 800, 500 give order 0, 2, 1, so
            // box 1 goes to -60, box 3 to 0 and box 2 to 60.
            int[] arrKuangOrder = new int[] { 0, 1, 2 };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3 - i - 1; j++)
                {
                    if (arrKuangScore[arrKuangOrder[j]] > arrKuangScore[arrKuangOrder[j + 1]])
                    {
                        int swap = arrKuangOrder[j];
                        arrKuangOrder[j] = arrKuangOrder[j + 1];
                        arrKuangOrder[j + 1] = swap;
                    }
                }
            }

            arrToPos = new int[3];
            arrToPos[arrKuangOrder[0]] = -60;
            arrToPos[arrKuangOrder[1]] = 0;
            arrToPos[arrKuangOrder[2]] = 60;
            tranScore1.doAnimTo(arrToPos[0], true);
            tranScore2.doAnimTo(arrToPos[1], false);
            tranScore3.doAnimTo(arrToPos[2], false);
        }

        public void checkAddQizi()
        {
            // No qizi before frame 1000.
            if (iNowFrame < 1000)
            {
                return;
            }

            if (qizi == null)
            {
                // Counts sub-steps while no qizi exists and spawns one every 250 of them at one of
                // four points for the level.
                iAddQiziTime++;
                if (iAddQiziTime == 250)
                {
                    iAddQiziTime = 0;
                    int iPosition = endRandom.Next() % 4;
                    Vector2 weizhiOne;
                    if (iNowMapNum == 2)
                    {
                        weizhiOne = arrQiZiWeizhi3[iPosition];
                    }
                    else if (iNowMapNum == 1)
                    {
                        weizhiOne = arrQiZiWeizhi2[iPosition];
                    }
                    else
                    {
                        weizhiOne = arrQiZiWeizhi[iPosition];
                    }
                    qizi = AppFacade.panelMgr.InitUIPrefebByName("Qizi", this.transform, Vector3.zero, -1).GetComponent<QiziCs>();
                    // The logical position is kept in world units and the scene position is that
                    // divided by 10000.
                    qizi.initQizi((int)weizhiOne.x, (int)weizhiOne.y);
                    qizi.transform.localPosition = new Vector3(weizhiOne.x / 10000, weizhiOne.y / 10000, 0);
                    qizi.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            Transform mapIcon = uiPanel.Find("Map/MapqiziIcon");
            if (qizi != null)
            {
                mapIcon.gameObject.SetActive(true);
                mapIcon.transform.SetAsLastSibling();
                // Drawn last so the icon sits on top of the minimap, at eight times the qizi's
                // position.
                mapIcon.localPosition = qizi.transform.position * 8;
            }
            else
            {
                mapIcon.gameObject.SetActive(false);
            }
        }

        public List<int> getCanCheckBuild(int iPosX, int iPosY)
        {
            // Returns the cell and its in-grid neighbours on the 5-wide, 4-high grid, skipping any
            // that would wrap across an edge: cell 7 gives 7, 8, 6, 3, 2, 1, 11, 12, 13.
            int toBuild = getInputBuildNum(iPosX, iPosY);
            List<int> arrTag = new List<int>();
            arrTag.Add(toBuild);
            if (toBuild % 5 != 4)
            {
                arrTag.Add(toBuild + 1);
            }
            if (toBuild % 5 != 0)
            {
                arrTag.Add(toBuild - 1);
            }
            if (toBuild % 5 != 4 && toBuild / 5 != 0)
            {
                arrTag.Add(toBuild - 4);
            }
            if (toBuild >= 5)
            {
                arrTag.Add(toBuild - 5);
            }
            if (toBuild % 5 != 0 && toBuild >= 6)
            {
                arrTag.Add(toBuild - 6);
            }
            if (toBuild % 5 != 0 && toBuild / 5 != 3)
            {
                arrTag.Add(toBuild + 4);
            }
            if (toBuild <= 14)
            {
                arrTag.Add(toBuild + 5);
            }
            if (toBuild % 5 != 4 && toBuild <= 13)
            {
                arrTag.Add(toBuild + 6);
            }

            return arrTag;
        }

        public int getInputBuildNum(int iPosX, int iPosY)
        {
            int iVNum = 0;


            // Rows run from the top: y at least 38750 is row 0, 0 up to 38750 row 1, -38750 up to
            // 0 row 2, below that row 3.
            if (iPosY >= 38750)
            {
                iVNum = 0;
            }
            else if (iPosY >= 0)
            {
                iVNum = 1;
            }
            else if (iPosY >= -38750)
            {
                iVNum = 2;
            }
            else
            {
                iVNum = 3;
            }

            int iHNum = 0;
            // Columns run from the left with edges at -58800, -19600, 19600 and 58800; boundary
            // values go to the left-hand column.
            if (iPosX <= -58800)
            {
                iHNum = 0;
            }
            else if (iPosX <= -19600)
            {
                iHNum = 1;
            }
            else if (iPosX <= 19600)
            {
                iHNum = 2;
            }
            else if (iPosX <= 58800)
            {
                iHNum = 3;
            }
            else
            {
                iHNum = 4;
            }

            // Cell = row * 5 + column, 0 to 19, matching the 20 buckets of arrMoreBuild.
            return iVNum * 5 + iHNum;
        }

        public void checkSendVal()
        {
            // Network games only, and only when within 50 frames of the server, so catch-up does
            // not send stale values.
            if (bLocalGame)
            {
                return;
            }
            if (this.iSerFrame - iNowFrame > 50)
            {
                return;
            }
            if (iNowFrame < 2000)
            {
                return;
            }
            // From frame 2000 on, every 500th frame (2000, 2500, 3000 and so on) sends a report.
            if (iNowFrame % 500 == 0)
            {
                doSendScoreAndZiyuan(iNowFrame);
            }
        }

        public void doSendScoreAndZiyuan(ushort iFrame)
        {
            // Layout: three team scores, the human count, then for each human in arrRank order its
            // id and wood, stone and meat as 16-bit values, and finally the frame number.
            NetBitStream bitMsg = new NetBitStream();
            bitMsg.BeginWrite(MessageIdentifiers.MessageHeader.SEND_VALINFO);
            bitMsg.WriteUShort((ushort)arrWinScore[0]);
            bitMsg.WriteUShort((ushort)arrWinScore[1]);
            bitMsg.WriteUShort((ushort)arrWinScore[2]);

            byte truePlayerNum = 0;
            // Both loops walk arrRank the same way, so the count matches the records written after
            // it.
            for (int i = 0; i < arrPlayerController.Count; i++)
            {
                if (arrPlayerController[arrRank[i]].ai == null)
                {
                    truePlayerNum++;
                }
            }
            bitMsg.WriteByte(truePlayerNum);
            for (int i = 0; i < arrPlayerController.Count; i++)
            {
                Fight fight = arrPlayerController[arrRank[i]];
                if (fight.ai == null)
                {
                    bitMsg.WriteUInt(fight.iTruePlayerId);
                    bitMsg.WriteUShort((ushort)fight.iWoodNum);
                    bitMsg.WriteUShort((ushort)fight.iStoneNum);
                    bitMsg.WriteUShort((ushort)fight.iMeatNum);
                }
            }
            bitMsg.WriteUShort(iFrame);
            netMgr.Send(bitMsg);
        }

        

        /**
        *连杀信息的表现
        **/
        public void doShowLiansha(int iSort, int iSort1, Fight fight1, Fight fight2)
        {
            // Tower, bomb and mushroom kills all use kill icon 0.
            if (iSort1 == (int)Fight_Action_Two.ACTION_TOWER)
            {
                iSort1 = 0;
            }
            if (iSort1 == (int)Fight_Action_Two.ACTION_BOMB)
            {
                iSort1 = 0;
            }
            if (iSort1 == (int)Fight_Action_Two.ACTION_MOGUFIGHT)
            {
                iSort1 = 0;
            }
            // The banner stays for 100 Update calls.
            iShowLianShaTimes = 100;
            uiPanel.Find("Liansha").gameObject.SetActive(true);
            // Head colours are 1 for the local team, 2 for the "other" team and 3 for the rest, as
            // with the score boxes.
            int iTeamLocalNum = 1;
            if (iMyTeam == 1)
            {
                iTeamLocalNum = 2;
            }
            else
            {
                iTeamLocalNum = 1;
            }
            int iHeadColor1 = 0;
            if (fight1.iPlayerTeam == iMyTeam)
            {
                iHeadColor1 = 1;
            }
            else if (fight1.iPlayerTeam == iTeamLocalNum)
            {
                iHeadColor1 = 2;
            }
            else
            {
                iHeadColor1 = 3;
            }
            int iHeadColor2 = 0;
            if (fight2.iPlayerTeam == iMyTeam)
            {
                iHeadColor2 = 1;
            }
            else if (fight2.iPlayerTeam == iTeamLocalNum)
            {
                iHeadColor2 = 2;
            }
            else
            {
                iHeadColor2 = 3;
            }
            Sprite spHead1 = (Sprite)Resources.Load("images/newUi/sml_head_" + fight1.roleCs.iId + "_" + iHeadColor1, typeof(Sprite)) as Sprite;
            Sprite spHead2 = (Sprite)Resources.Load("images/newUi/sml_head_" + fight2.roleCs.iId + "_" + iHeadColor2, typeof(Sprite)) as Sprite;

            Sprite spKillSort = (Sprite)Resources.Load("images/newUi/kill_by_" + iSort1, typeof(Sprite)) as Sprite;
            uiPanel.Find("Liansha/icon1").GetComponent<Image>().sprite = spHead1;
            uiPanel.Find("Liansha/icon2").GetComponent<Image>().sprite = spHead2;
            uiPanel.Find("Liansha/sort").GetComponent<Image>().sprite = spKillSort;
            uiPanel.Find("Liansha/name1").GetComponent<Text>().text = fight1.playerName;
            uiPanel.Find("Liansha/name2").GetComponent<Text>().text = fight2.playerName;
            uiPanel.Find("Liansha/name").GetComponent<Text>().text = iSort + "连杀";

            // Effects play only when neither loading nor the relive layer is showing; streaks of
            // five or more use the bigger effect.
            if (!loading.gameObject.activeSelf && !uiPanel.Find("fhLayer").gameObject.activeSelf)
            {
                if (iSort >= 5)
                {
                    uiPanel.Find("Liansha/wusha").GetComponent<ParticleSystem>().Play();
                }
                else
                {
                    uiPanel.Find("Liansha/sha").GetComponent<ParticleSystem>().Play();
                }
            }
        }

        /**
        *提示使用技能的动画表现，从下往上走
        **/
        public void showSelectedSkill(string s)
        {
            // Restarts the reminder at y 57, fully opaque, for 120 sub-steps.
            uiPanel.Find("SkillSelected/remind").gameObject.SetActive(true);
            uiPanel.Find("SkillSelected/remind").transform.localPosition = new Vector3(2, 57, 0);
            uiPanel.Find("SkillSelected/remind").GetComponent<Text>().text = s;
            uiPanel.Find("SkillSelected/remind").GetComponent<Text>().color = new Color(1, 1, 1, 1);
            iSelectedSkillAnim = 120;
        }
       
        /**
        *在离角色最近的地图点附近创建蘑菇
        **/
        public void createMogu(Fight fight)
        {
            // Draws the type, then the x and y offsets from the shared random, so clients stay in
            // step only if they call this at the same sub-step.
            int moguType = this.random.Next() % 3;
            string moguName = "";
            if (moguType == 0)
            {
                moguName = "Mogu/MouguHong";
            }
            else if (moguType == 1)
            {
                moguName = "Mogu/MouguLv";
            }
            else if (moguType == 2)
            {
                moguName = "Mogu/MouguHuang";
            }
            // Picks the map point nearest the fight; a point only counts if closer than 65535
            // world units.
            int iMinDistance = 65535;
            AiMapCs map = null;
            for (int i = 0; i < arrAi1Point.Count; i++)
            {
                AiMapCs point = arrAi1Point[i];
                int iDistance = GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(point.iPosX, point.iPosY), new Vector2(fight.iPosX, fight.iPosY)));
                if (iDistance < iMinDistance)
                {
                    iMinDistance = iDistance;
                    map = point;
                }
            }

            // Offsets are 0 to 4999 on each axis, so the mushroom lands up and to the right of the
            // point.
            int x = this.random.Next()%5000;
            int y = this.random.Next()%5000;
            Transform moguNow = AppFacade.panelMgr.InitUIPrefebByName(moguName, this.transform, new Vector3((float)(map.iPosX + x) / 10000, (float)(map.iPosY + y) / 10000, 0), -1).transform;
            moguNow.GetComponent<MoguCs>().doBirth(map.iPosX + x, map.iPosY + y, moguType+1);
            arrMoguCs.Add(moguNow.GetComponent<MoguCs>());
        }

        /**
        *定时在预设的地图点中随机创建蘑菇
        **/
        public void checkAddMoGu()
        {
            // Same draw order as createMogu, with the point taken from the level's table instead
            // of the nearest one.
            int moguType = this.random.Next() % 3;
            string moguName = "";
            if (moguType == 0)
            {
                moguName = "Mogu/MouguHong";
            }
            else if (moguType == 1)
            {
                moguName = "Mogu/MouguLv";
            }
            else if (moguType == 2)
            {
                moguName = "Mogu/MouguHuang";
            }
            int[] arrMoguPos = null;

            if (iNowMapNum == 2)
            {
                arrMoguPos = arrMoguPos3;
            }
            else if (iNowMapNum == 1)
            {
                arrMoguPos = arrMoguPos2;
            }
            else
            {
                arrMoguPos = arrMoguPos1;
            }
            

            // A drawn slot of 3 on the default map reads 21 and uses arrAi1Point[20].
            int iPos = this.random.Next() % (arrMoguPos.Length);
            AiMapCs map = arrAi1Point[arrMoguPos[iPos] - 1];

            int x = this.random.Next() % 5000;
            int y = this.random.Next() % 5000;
            Transform moguNow = AppFacade.panelMgr.InitUIPrefebByName(moguName, this.transform, new Vector3((float)(map.iPosX + x) / 10000, (float)(map.iPosY + y) / 10000, 0), -1).transform;
            moguNow.GetComponent<MoguCs>().doBirth(map.iPosX + x, map.iPosY + y, moguType+1);
            arrMoguCs.Add(moguNow.GetComponent<MoguCs>());
        }

        /**
        *显示队友发送的聊天提示
        **/
        public void checkShowChatRemind(string sInfo,Fight sender) {
            // Chat tips are suppressed while loading.
            if (loading.gameObject.activeSelf)
            {
                return;
            }
            if (sender != m_fight) {
                // The tip sits 150 UI units from the centre towards the sender, with an arrow by
                // direction: sender due east gives (1, 0, 0) and dir1.
                Vector3 posDir = sender.iRealPosition - m_fight.iRealPosition;
                Vector3 posDirNormal = posDir.normalized;

                Transform chatTip = AppFacade.panelMgr.InitUIPrefebByName("chatMgr", this.uiPanel, 150 * posDirNormal, -1).transform;
                if (posDirNormal.y > 0.6f)
                {
                    chatTip.Find("dir1").gameObject.SetActive(false);
                    chatTip.Find("dir2").gameObject.SetActive(true);
                    chatTip.Find("dir3").gameObject.SetActive(false);
                    chatTip.Find("dir4").gameObject.SetActive(false);
                }
                else if (posDirNormal.y < -0.6f)
                {
                    chatTip.Find("dir1").gameObject.SetActive(false);
                    chatTip.Find("dir2").gameObject.SetActive(false);
                    chatTip.Find("dir3").gameObject.SetActive(true);
                    chatTip.Find("dir4").gameObject.SetActive(false);
                }
                else if (posDirNormal.x > 0)
                {
                    chatTip.Find("dir1").gameObject.SetActive(true);
                    chatTip.Find("dir2").gameObject.SetActive(false);
                    chatTip.Find("dir3").gameObject.SetActive(false);
                    chatTip.Find("dir4").gameObject.SetActive(false);
                }
                else
                {
                    chatTip.Find("dir1").gameObject.SetActive(false);
                    chatTip.Find("dir2").gameObject.SetActive(false);
                    chatTip.Find("dir3").gameObject.SetActive(false);
                    chatTip.Find("dir4").gameObject.SetActive(true);
                }

                chatTip.GetComponent<ChatMgr>().addInfo(sInfo,sender);
            }
            else {
                if (m_fight != null)
                {
                    // The local player's own phrase shows above the centre with no arrow.
                    Transform chatTip = AppFacade.panelMgr.InitUIPrefebByName("chatMgr", this.uiPanel, 160 * new Vector3(0, 1, 0), -1).transform;
                    chatTip.Find("dir1").gameObject.SetActive(false);
                    chatTip.Find("dir2").gameObject.SetActive(false);
                    chatTip.Find("dir3").gameObject.SetActive(false);
                    chatTip.Find("dir4").gameObject.SetActive(false);
                    chatTip.GetComponent<ChatMgr>().addInfo(sInfo,m_fight);
                }
            }
            
        }

        public void checkHaiguiRefash()//海怪生成相关的函数
        {
        }

        public void createHaigui() {
            // Boss created at the map origin, kept in haiguiCs and updated with the other bosses.
            GameObject tempBuild = AppFacade.panelMgr.InitUIPrefebByName("Building/HaiguiBoss", this.transform, new Vector3(0, 0, 0), -1);
            tempBuild.transform.localEulerAngles = new Vector3(-90, 90, -90);
            haiguiCs = tempBuild.GetComponent<BossManager>();
            haiguiCs.init(this, 3, 0, 0);
            arrBoss.Add(haiguiCs);
        }

        //游戏结果表现
        public void showResultTrue() {
            // Shows the hidden result panel again and tears the match down; the panel lives under
            // the home canvas, so it stays.
            uiPanel.gameObject.SetActive(true);
            if (end != null)
            {
                end.gameObject.SetActive(true);
            }
            doTrueEnd();
            
        }

        public void doHelpSign(int iNum) {
            string url = "";
            // Platform 1 reports with a platform number, 4 when built for the app store; platform
            // 2 omits it.
            if (Contans.I_PLATFORM_SORT == 1)
            {
                int platformNum = Contans.I_PLATFORM_SORT;
                if (Contans.B_APPSTORE) {
                    platformNum = 4;
                }
                url = "http://stats.example/tower_point?id=" + AppDelegate.sharedApplication().homeManager.roleInfo.playerId + "&action=help" + iNum + "&plat=" + platformNum;
            }
            else if (Contans.I_PLATFORM_SORT == 2)
            {
                url = "http://stats.example/tower_point?id=" + AppDelegate.sharedApplication().homeManager.roleInfo.playerId + "&action=help" + iNum;
            }
            StartCoroutine(SendGet(url));
        }

        //地图上的ai点
        public List<AiMapCs> arrAi1Point = new List<AiMapCs>(); //第二和第三类 将不是数据table而是代码中的数据

        #region 全局设置游戏相关静态变量

        /**
        *正式运行游戏的
        **/
        public ushort iNowFrame = 1; //判断是否可以加帧用的，也是用来测试是帧长度没有达到游戏中的长度

        /// <summary>
        /// Last direction sent; getInputInfo compares each fresh reading with it.
        /// </summary>
        public Vector3 dir = Vector3.zero;
        /// <summary>
        /// Latest input direction, built on the x-z plane.
        /// </summary>
        private Vector3 dir_new = Vector3.zero;
        private Vector3 send_dir = Vector3.zero;
        public bool bTeamGame = true;
        /// <summary>
        /// Members per team, AI included, indexed by team minus one; checkAddAi balances on it and
        /// checkWinOrLose reads it.
        /// </summary>
        public int[] arrTeamNum = new int[3];//1队伍数量
        /// <summary>
        /// Humans per team counted at start and on joins; the result screens use 3 minus this as
        /// the number of bots to list.
        /// </summary>
        public int[] arrTeamPlayerNum = new int[3];//真实玩家数量，在开始游戏的时候需要这个，排行榜最后一次显示需要这个


        /**
        *双方第一滴血的玩家
        **/
        public int iFirstKill = -1;

        #endregion

        #region ////////////////////////////////网络操作 帧IO Action

        /// <summary>
        /// Only cleared in doTrueEnd.
        /// </summary>
        private List<byte[]> arrOp = new List<byte[]> { };

        /// <summary>
        /// Lowest frame number seen in reconnect batches, starting from 65535.
        /// </summary>
        private uint iReconnectFrameMin = 65535;
        /// <summary>
        /// Lowest frame number seen in live frames, starting from 65535.
        /// </summary>
        private uint iSerFrameMin = 65535;

        /// <summary>
        /// Last frame of the match; playWithFrame ends it on frame iEndFrame + 1.
        /// initGameWithPlayer replaces this default, the server can change it, and a local game
        /// sets it to the next frame when a team reaches 1000.
        /// </summary>
        uint iEndFrame = 3000; //游戏的最大的帧数，到这里进行比较结算

        #endregion
    }
}
