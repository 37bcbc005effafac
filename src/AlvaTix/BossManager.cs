/*
 * Runs a stationary boss enemy. init builds the boss's UI and places it, and wasBorn resets it to
 * full health. An outside caller drives updateByFrame once per tick: it counts down the respawn,
 * death and status timers, then picks the nearest target, turns toward it and fires. Damage
 * arrives through beAttackByWeapon and beAttackByBuild, which share the same death handling: iSort
 * 1 and 2 drop resources and respawn after a timer, while iSort 3 shrinks, then shows
 * remindQicheng and spins. Positions are integers scaled by 10000 alongside iRealPosition, and
 * distances are compared after multiplying world units by 10.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

namespace AlvaTix
{
    public class BossManager : GameItemCs
    {
        private Animator anim;
        private MainGameManager mainGameManager;


        /// <summary>
        /// Frames left of the hit flash. Update writes this count times 0.1 into the shader's
        /// _Value1 (5 gives 0.5) and writes 0 once it reaches 0.
        /// </summary>
        public int iHitEffectTimes = 0;
        private SkinnedMeshRenderer m_Material;

        public bool bWasBorn = false;
        /// <summary>
        /// Current health: 1000 while iHelpNum is nonzero, 1500 otherwise. It can go below zero on
        /// the killing hit.
        /// </summary>
        private int iHp;

        private int iMaxHp;

        //位于角色上的ui

        private Transform playerUi;
        private PlayerUiCs playerUiCs;

        //起程提示
        private Transform remindQicheng;



        /// <summary>
        /// Selects the boss variant: the weapon id is 37 + iSort, the loot slot is iSort - 1, and 3
        /// takes the remindQicheng path instead of respawning, so death handling needs a value from
        /// 1 to 3.
        /// </summary>
        private int iSort;


        /// <summary>
        /// Respawn countdown in updateByFrame ticks, set to 1500 when an iSort 1 or 2 boss dies;
        /// wasBorn runs when it reaches 0.
        /// </summary>
        public int iNextTimes = 0;

        private Canvas _canvas;

        /// <summary>
        /// Ticks until the death animation ends. With 60, iSort 1 and 2 hide the model at the end;
        /// with 30, iSort 3 shows remindQicheng. While it is nonzero, the Update spin is held off.
        /// </summary>
        private int iDeadAnimTimes = 0;//死亡动画


        //标记效果
        private Transform biaojiEffect;


        //毒效果
        private Transform duEffect;
        /// <summary>
        /// Ticks of Du left. While it is above 0, each tick where the count mod 150 is 1 deals 10
        /// percent of max health.
        /// </summary>
        public int iDuTimes = 0;
        public Fight iBeDuFight = null;




        /// <summary>
        /// Set by addBiaoji while Biaoji is active; it raises incoming damage by 30 percent in both
        /// damage paths.
        /// </summary>
        private bool bBiaojiSuper = false;





        //攻击cd
        int iAttackTimes = 0;
        Transform attackTarget;
        Weapon weaponCs;
        //人物模型（角度旋转目标）
        public Transform model;
        /// <summary>
        /// Facing angle in whole degrees, which doRot and doShot turn into a direction vector; 0
        /// matches the model's rest rotation of 270 about y.
        /// </summary>
        int iManAngle = 0;
        /// <summary>
        /// Cooldown ticks before checkAttack may start a new swing, set to the weapon's shotTimer
        /// times 5.
        /// </summary>
        int iCdTimes = 0;
        //出海
        public bool bCanqicheng = false;
        /// <summary>
        /// Set by wasBronByHelp; from then on, checkBorn never respawns the boss on its timer.
        /// </summary>
        bool bByHelp = false;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Projects the boss's world position through Camera.main into the /UIPanel canvas, so the
        /// health bar sits 100 units above it and remindQicheng 120 units above it.
        /// </summary>
        void updateUiPos()
        {
            if (playerUi != null)
            {
                Vector2 vPosition;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas.transform as RectTransform, Camera.main.WorldToScreenPoint(m_trans.position), _canvas.worldCamera, out vPosition);
                (playerUi as RectTransform).anchoredPosition = vPosition + new Vector2(0, 100);
            }

            if (remindQicheng != null && remindQicheng.gameObject.activeSelf)
            {
                Vector2 vPosition;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvas.transform as RectTransform, Camera.main.WorldToScreenPoint(m_trans.position), _canvas.worldCamera, out vPosition);
                (remindQicheng as RectTransform).anchoredPosition = vPosition + new Vector2(0, 120);
            }



        }

        /// <summary>
        /// Must run once before any other call. It resolves the /UIPanel canvas, the Man model with
        /// its boos1 renderer and Animator, picks the weapon, creates the health UI, then places
        /// and spawns the boss. If the scene lacks those objects, the chained Find and GetComponent
        /// calls throw.
        /// </summary>
        public void init(MainGameManager mainGameManager, int iSort,int iPosX,int iPosY)
        {
            iItemSort = 3;
            this._canvas = transform.Find("/UIPanel").GetComponent<Canvas>();
            this.iSort = iSort;
            m_trans = transform;
            m_trans.localEulerAngles = new Vector3(0, -90, 90);
            this.mainGameManager = mainGameManager;

            model = m_trans.Find("Man");
            m_Material = model.Find("boos1").GetComponent<SkinnedMeshRenderer>();
            anim = model.GetComponent<Animator>();

            // Weapon id is 37 + iSort, so iSort 1 gives 38 and iSort 2 gives 39, the two ids
            // doShot handles separately.
            weaponCs = Weapon.getWeaponById(37 + iSort, null);

            playerUi = AppFacade.panelMgr.InitUIPrefebByName("Role/PlayerUI", GameObject.Find("/UIPanel").transform).transform;
            // As first sibling, the bar is drawn behind the later children of UIPanel.
            playerUi.SetAsFirstSibling();

            playerUi.Find("name").gameObject.SetActive(false);

            playerUiCs = playerUi.GetComponent<PlayerUiCs>();
            playerUi.Find("Hp").GetComponent<Image>().color = Color.grey;


            // Only the iSort 3 boss gets remindQicheng, created hidden. updateUiPos and wasBorn
            // check it for null, while doHaiguiHide and the iSort 3 branch of updateByFrame use it
            // directly.
            if (iSort == 3)
            {
                //刷新起程提示
                remindQicheng = AppFacade.panelMgr.InitUIPrefebByName("Role/RemindQicheng", GameObject.Find("/UIPanel").transform).transform;
                remindQicheng.name = "Role/RemindQicheng";
                remindQicheng.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                remindQicheng.gameObject.SetActive(false);
                remindQicheng.SetAsFirstSibling();

            }

            // iPosX and iPosY are fixed-point at 10000 per world unit, so 25000 becomes 2.5.
            // iRealPosition is the point targeting and shooting measure from.
            iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
            wasBorn(iPosX, iPosY);


        }



        /// <summary>
        /// Resets every combat and status counter, restores full health, moves the boss to the
        /// given fixed-point position, shows the model and bar, and plays birth. It is used by
        /// init, by checkBorn when the timer runs out, and by wasBronByHelp.
        /// </summary>
        public void wasBorn(int iPosX,int iPosY)
        {

            if (remindQicheng != null)
            {
                remindQicheng.gameObject.SetActive(false);
            }

            model.localScale = new Vector3(1, 1, 1);
            model.localEulerAngles = new Vector3(0, 0, 0);
            bCanqicheng = false;

            iCdTimes = 0;
            iManAngle = 0;
            model.localEulerAngles = new Vector3(0, 270, 0);
            iAttackTimes = 0;
            attackTarget = null;
            iBeAttackDis = 1;
            iDuTimes = 0;

            if (mainGameManager.iHelpNum != 0)
            {
                iHp = 1000;
                iMaxHp = 1000;
            }
            else
            {
                iHp = 1500;
                iMaxHp = 1500;
            }

            bWasBorn = true;
            bBiaojiTimes = 0;
            bBiaojiSuper = false;
            iBeDuFight = null;

            this.iPosX = iPosX;
            this.iPosY = iPosY;
            transform.localPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);

            model.gameObject.SetActive(true);
            playerUi.gameObject.SetActive(true);
            anim.Play("birth");

            // This gives 1 here; the damage paths recompute it the same way, so 600 of 1500 gives
            // 0.4.
            playerUi.Find("Hp").GetComponent<Image>().fillAmount = iHp * 1f / iMaxHp;
            this.playerUiCs.init();
            this.playerUiCs.transform.Find("name").gameObject.SetActive(false);

            this.playerUiCs.initHpUi(iMaxHp);


        }

        // Update is called once per frame
        void Update()
        {

            updateUiPos();

            // Counts the flash down one rendered frame at a time. The value is written only while
            // the count is above 1 and reset to 0 when it hits 0, so a flash of 5 shows 0.5, 0.4,
            // 0.3, 0.2, then 0.
            if (iHitEffectTimes > 0)
            {
                if (iHitEffectTimes > 1)
                {
                    m_Material.material.SetFloat("_Value1", iHitEffectTimes * 0.1f);
                }
                iHitEffectTimes--;
                if (iHitEffectTimes == 0)
                {
                    m_Material.material.SetFloat("_Value1", 0);
                }
            }


            // Once the iSort 3 boss has finished its death animation and bCanqicheng is set, the
            // model turns 0.6 degrees about y every rendered frame. The spin stops when wasBorn or
            // doHaiguiHide clears bCanqicheng.
            if (iSort == 3 && bCanqicheng && iDeadAnimTimes == 0)
            {
                float iAngle = model.localEulerAngles.y;

                model.localEulerAngles = new Vector3(0, iAngle + 0.6f, 0);
            }

        }

        /// <summary>
        /// Applies bullet damage and is ignored while the boss is dead. The order is: hit number,
        /// Biaoji scaling, health loss, healing through the bullet's Fight when its buff entry 103
        /// is nonzero, bar update, help-flow triggers, then either death handling or a Du check.
        /// </summary>
        public override void beAttackByWeapon(BulletCs bulletCs)
        {
            if (bWasBorn == false)
            {
                return;
            }

            // Only the local player's bullets show a number, and it shows the damage before Biaoji
            // scaling.
            if (bulletCs.bByPlayer && bulletCs.belongFight == mainGameManager.m_fight)
            {
                addHitNum(bulletCs.damage, false);
            }

            int iHurtNum = bulletCs.damage;


            if (bBiaojiSuper)
            {
                // With bBiaojiSuper set, 100 damage becomes 130.
                iHurtNum = castFloatToInt(iHurtNum * 1.3f);
            }

            iHp -= iHurtNum;

            //转移炮塔生命值
            if (bulletCs.belongFight != null && bulletCs.belongFight.arrBuffKey[103] != 0)
            {
                if (bulletCs.bByPlayer == true)
                {
                    // Heals half the dealt damage times buff entry 103 as a percentage: 200 damage
                    // with a value of 50 gives 200 * 0.5 * 0.5 = 50.
                    int iAddHealth = castFloatToInt(iHurtNum * 0.5f * (bulletCs.belongFight.arrBuffKey[103] / 100f));
                    bulletCs.belongFight.doHealthChg(iAddHealth);
                }
                else if (bulletCs.weapon != null)
                {
                    // Bullets not fired by a player heal only for weapon id 25, and the heal goes
                    // to the Fight's first pet, if it has one.
                    if (bulletCs.weapon.iId == 25)
                    {//如果是电磁炮
                        int iAddHealth = castFloatToInt(iHurtNum * 0.5f * (bulletCs.belongFight.arrBuffKey[103] / 100f));
                        if (bulletCs.belongFight.pets.Count != 0)
                        {
                            bulletCs.belongFight.pets[0].iHp += iAddHealth;
                            //超过生命值按生命值计算
                            bulletCs.belongFight.pets[0].updateHealth();
                        }
                    }
                }
            }


            playerUi.Find("Hp").GetComponent<Image>().fillAmount = iHp * 1f / iMaxHp;

            // Help step 18 advances when a hit leaves health at 800 or below.
            if (iHp <= 800 && mainGameManager.iHelpNum == 18)
            {
                mainGameManager.doChgHelp();
            }

            if (iHp <= 0)
            {
                //探索引导
                if (mainGameManager.iHelpNum == 20)
                {
                    mainGameManager.doChgHelp();
                }

                // For iSort 1 or 2, this starts the 1500-tick respawn, drops resources at
                // iRealPosition, hides the bar, plays dead for 60 ticks, and clears Biaoji and Du.
                // iSort 1 drops 10 in slot 0; iSort 2 drops 8 in slot 1 and 2 in slot 2.
                if (iSort != 3)
                {
                    iNextTimes = 150 * 10;
                    bWasBorn = false;

                    int[] iArrNum = new int[3];
                    float lastmeatbonus = 1f;
                    if (iSort == 2)
                    {
                        iArrNum[iSort - 1] = castFloatToInt(8f * lastmeatbonus);
                        iArrNum[2] = 2;
                    }
                    else
                    {
                        iArrNum[iSort - 1] = castFloatToInt(10f * lastmeatbonus);
                    }


                    mainGameManager.resoureManager.doBoomMeat(iRealPosition, iArrNum, new Vector3(0, 0, 0), true);
                    playerUi.gameObject.SetActive(false);

                    anim.Play("dead");
                    iDeadAnimTimes = 60;

                    removeBiaoji();
                    removeDu();
                }
                else
                {


                    // iSort 3 sets no respawn timer. It plays Suoke, shrinks the model to 0.75 and
                    // raises it by 0.2; after 30 ticks, updateByFrame shows remindQicheng.
                    bWasBorn = false;
                    playerUi.gameObject.SetActive(false);

                    iDeadAnimTimes = 30;
                    anim.Play("Suoke");


                    model.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    model.localPosition = new Vector3(0, 0.2f, 0);

                    removeBiaoji();
                    removeDu();
                }
            }
            else
            {
                // Du is applied only by a hit that leaves the boss alive, and doShangdu ignores it
                // while Du is already running.
                if (bulletCs.bDuWeapon == true)
                {
                    doShangdu(bulletCs.belongFight);
                }
            }
        }


        /// <summary>
        /// Takes damage from non-bullet sources, including Du ticks from updateByFrame. It follows
        /// beAttackByWeapon's flow without healing, help triggers or new Du, and its hit number
        /// shows the damage after Biaoji scaling.
        /// </summary>
        public override void beAttackByBuild(int damage, Fight attackFight, bool bByPlayer = false, int iKillSort = 0)
        {


            if (bWasBorn == false)
            {
                return;
            }

            if (bBiaojiSuper)
            {
                damage = castFloatToInt(damage * 1.3f);
            }

            if (bByPlayer && attackFight == mainGameManager.m_fight)
            {
                addHitNum(damage, false);
            }

            iHp -= damage;



            playerUi.Find("Hp").GetComponent<Image>().fillAmount = iHp * 1f / iMaxHp;

            if (iHp <= 0)
            {
                if (iSort != 3)
                {

                    iNextTimes = 150 * 10;
                    bWasBorn = false;

                    int[] iArrNum = new int[3];
                    float lastmeatbonus = 1f;
                    iArrNum[iSort - 1] = castFloatToInt(10f * lastmeatbonus);
                    if (iSort == 2)
                    {
                        iArrNum[iSort - 1] = castFloatToInt(8f * lastmeatbonus);
                        iArrNum[2] = 2;
                    }
                    else
                    {
                        iArrNum[iSort - 1] = castFloatToInt(10f * lastmeatbonus);
                    }


                    mainGameManager.resoureManager.doBoomMeat(iRealPosition, iArrNum, new Vector3(0, 0, 0), true);
                    playerUi.gameObject.SetActive(false);

                    anim.Play("dead");
                    iDeadAnimTimes = 60;

                    removeBiaoji();
                    removeDu();
                }
                else
                {


                    bWasBorn = false;
                    playerUi.gameObject.SetActive(false);

                    iDeadAnimTimes = 30;
                    anim.Play("Suoke");


                    model.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    model.localPosition = new Vector3(0, 0.2f, 0);

                    removeBiaoji();
                    removeDu();
                }

            }
        }

        //检测是否重生


        public void checkBorn()
        {
            // After a revive through wasBronByHelp, the timer is skipped, so no later death
            // respawns the boss from here.
            if (bByHelp)
            {
                return;
            }

            // Counts one tick per updateByFrame call; respawn happens on the call that takes it
            // from 1 to 0, 1500 calls after death.
            if (iNextTimes > 0)
            {
                iNextTimes--;
                if (iNextTimes == 0)
                {
                    wasBorn(iPosX, iPosY);
                }
            }
        }


        /// <summary>
        /// Respawns at once at the stored position and clears any pending respawn timer.
        /// </summary>
        public void wasBronByHelp()
        {
            iNextTimes = 0;
            wasBorn(iPosX, iPosY);
            bByHelp = true;
        }

        /// <summary>
        /// Per-tick logic called from outside. The respawn, death and Biaoji timers run even while
        /// the boss is dead; targeting, turning, attacking and Du damage run only while it is
        /// alive.
        /// </summary>
        public void updateByFrame()
        {
            checkBorn();

            //死亡动画
            if (iDeadAnimTimes > 0)
            {
                iDeadAnimTimes--;
                if (iDeadAnimTimes == 0)
                {
                    if (iSort == 3)
                    {
                        // Only iSort 3 reaches here, and it is the only variant with
                        // remindQicheng; setting bCanqicheng starts the Update spin.
                        remindQicheng.gameObject.SetActive(true);
                        bCanqicheng = true;

                    }
                    else
                    {
                        model.gameObject.SetActive(false);
                    }
                }
            }

            // Biaoji lasts 100 ticks from addBiaoji, after which removeBiaoji also clears the 1.3
            // damage factor.
            if (bBiaojiTimes > 0)
            {
                bBiaojiTimes--;
                if (bBiaojiTimes == 0)
                {
                    removeBiaoji();
                }
            }

            if (bWasBorn == false)
            {
                return;
            }

            //1.获取目标
            getAttackTarget();
            //2.转动方向
            doRot();
            //检测攻击
            checkAttack();

            //判断是否中毒要计算毒伤害
            if (iDuTimes > 0)
            {
                // Damage lands when the count mod 150 is 1. A 750-tick Du hits at 601, 451, 301,
                // 151 and 1, five times 10 percent of max health, which is 150 each at 1500. It
                // goes through beAttackByBuild with bByPlayer false, so no number shows, and it
                // can kill the boss.
                if (iDuTimes % 150 == 1)
                {
                    beAttackByBuild(castFloatToInt(iMaxHp * 0.1f), iBeDuFight, false, 0);
                }
                iDuTimes--;
                if (iDuTimes == 0)
                {
                    if (duEffect != null)
                    {
                        duEffect.GetComponent<EffectCtr>().doDes();
                        duEffect = null;
                    }
                }
            }

        }


        //显示伤害数字

        public void addHitNum(int iNum, bool bBaoji)
        {
            // Nothing shows while the loading object is active. Numbers spawn under the bar's
            // parent at the bar's position; bBaoji selects the other prefab, placed 100 units
            // lower. Callers in this class always pass false.
            if (mainGameManager.loading.gameObject.activeSelf)
            {
                return;
            }
            if (bBaoji)
            {
                GameObject prefabNum = AppFacade.panelMgr.InitUIPrefebByName("Num/BjNum", playerUi.parent);
                prefabNum.transform.SetAsFirstSibling();
                prefabNum.transform.localPosition = playerUi.localPosition - new Vector3(0, 100, 0);
                NumCtr numCtr = prefabNum.GetComponent<NumCtr>();
                numCtr.updateNum(iNum);
                numCtr.doBegin();
            }
            else
            {
                GameObject prefabNum = AppFacade.panelMgr.InitUIPrefebByName("Num/PgNum", playerUi.parent);
                prefabNum.transform.SetAsFirstSibling();
                prefabNum.transform.localPosition = playerUi.localPosition;
                NumCtr numCtr = prefabNum.GetComponent<NumCtr>();
                numCtr.updateNum(iNum);
                numCtr.doBegin();
            }
        }


        //添加标记
        public override void addBiaoji(bool bSuper)
        {
            // A new Biaoji is ignored while one is running, so neither its 100-tick timer nor its
            // super flag is refreshed.
            if (bBiaojiTimes == 0)
            {
                bBiaojiSuper = bSuper;
                bBiaojiTimes = 100;
                biaojiEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Biaoji", (this as GameItemCs).transform).transform;
                biaojiEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Biaoji", false, 60);
            }
        }

        /// <summary>
        /// Clears the damage factor and timer and destroys the effect. It also works when no effect
        /// exists, as on death or in doHaiguiHide.
        /// </summary>
        public void removeBiaoji()
        {
            bBiaojiSuper = false;
            bBiaojiTimes = 0;
            if (biaojiEffect != null)
            {

                biaojiEffect.GetComponent<EffectCtr>().doDes();
                biaojiEffect = null;
            }
        }



        /// <summary>
        /// Starts Du for 750 ticks, stretched by the attacker's buff entry 147 as a percentage, so
        /// 20 gives 900 ticks and six damage ticks. It returns false and changes nothing if Du is
        /// already running.
        /// </summary>
        public bool doShangdu(Fight fight)
        {

            if (iDuTimes > 0)
            {
                return false;
            }
            iDuTimes = 150 * 5;
            iBeDuFight = fight;

            if (iBeDuFight != null)
            {
                iDuTimes = castFloatToInt(iDuTimes * (1 + iBeDuFight.arrBuffKey[147] / 100f));
            }

            if (duEffect == null)
            {
                duEffect = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Du", (this as GameItemCs).transform).transform;
                duEffect.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Du", false, 60);
            }
            return true;
        }

        public void removeDu()
        {
            iDuTimes = 0;
            if (duEffect != null)
            {
                duEffect.GetComponent<EffectCtr>().doDes();
                duEffect = null;
            }
        }

        public void getAttackTarget()
        {
            // Keeps the current target for the whole swing, so the shot goes where the swing
            // began.
            if (iAttackTimes > 0)
            {
                return;
            }
            int minDistance = 0;
            int api1 = 0;
            attackTarget = null;

            minDistance = 65535;


            // Scans the buildings in the blocks from getCanCheckBuild, then each player's pets and
            // the player, then arrOtherBuild, keeping the nearest in weapon range. A later
            // candidate must be strictly closer, so ties keep the earlier one.
            List<int> arrCheckBlock = mainGameManager.getCanCheckBuild(iPosX,iPosY);
            for (int i = 0; i < arrCheckBlock.Count; i++)
            {
                List<BuildCs> arrB = mainGameManager.arrMoreBuild[arrCheckBlock[i]];
                for (int p = 0; p < arrB.Count; p++)
                {
                    BuildCs container = arrB[p];
                    // Only buildings with bInShadow 1, bNeedBuild set and an owning Fight are
                    // candidates.
                    if (container.bInShadow == 1 && container.bNeedBuild && container.belongFight != null)
                    {

                        //判断是否看到
                        int iDis = castFloatToInt(Vector3.Distance(container.iRealPosition, iRealPosition) * 10f);

                        //攻击距离大于离雷达距离，则可以观测到
                        if (iDis < weaponCs.range)
                        {
                            //寻找最近的距离
                            bool bSuccess = false;

                            if (iDis < minDistance)
                            {
                                bSuccess = true;
                            }
                            if (bSuccess)
                            {
                                minDistance = iDis;
                                // api1 only records that something was chosen; if it stays 0, the
                                // target is cleared at the end.
                                api1 = p + 1;
                                attackTarget = container.m_trans;
                            }
                        }
                    }
                }
            }

            //再判断玩家
            for (int i = 0; i < mainGameManager.arrPlayerController.Count; i++)
            {
                Fight fight = mainGameManager.arrPlayerController[i];
                if (fight.bInShadow == 1 && fight.bDead == false && fight != this)
                {
                    int iRadarLength = 0;


                    //判断目标是否炮台为目标
                    //先判断炮台，如果有炮台为目标则直接命中炮台
                    if (fight.pets.Count != 0)
                    {
                        for (int j = 0; j < fight.pets.Count; j++)
                        {
                            BuildCs container = fight.pets[j];
                            //判断是否看到
                            int iDis = castFloatToInt(Vector3.Distance(container.iRealPosition, iRealPosition) * 10f);


                            //攻击距离大于离雷达距离，则可以观测到
                            if (iDis < weaponCs.range + iRadarLength)
                            {
                                //寻找最近的距离
                                bool bSuccess = false;

                                if (iDis < minDistance)
                                {
                                    bSuccess = true;
                                }
                                if (bSuccess)
                                {
                                    minDistance = iDis;
                                    api1 = i + 1;
                                    attackTarget = container.m_trans;

                                }
                            }
                        }
                    }
                    //判断玩家

                    int iDistance = castFloatToInt(Vector3.Distance(fight.iRealPosition, iRealPosition) * 10f);

                    //攻击距离大于离雷达距离，则可以观测到
                    if (iDistance < minDistance && iDistance < weaponCs.range + iRadarLength)
                    {
                        //如果玩家是炮塔状态则不能直接滴

                        if (fight.rideTower == null)
                        {

                            minDistance = iDistance;
                            api1 = i + 1;
                            attackTarget = fight.m_trans;

                        }

                    }
                }
            }



            //加载中心点关联建筑
            for (int i = 0; i < mainGameManager.arrOtherBuild.Count; i++)
            {
                BuildCs container = mainGameManager.arrOtherBuild[i];
                if (container.bInShadow == 1 && container.bNeedBuild && container.belongFight != null)
                {

                    //判断是否看到
                    int iDis = castFloatToInt(Vector3.Distance(container.iRealPosition, iRealPosition) * 10f);

                    //攻击距离大于离雷达距离，则可以观测到
                    if (iDis < weaponCs.range)
                    {
                        //寻找最近的距离
                        bool bSuccess = false;

                        if (iDis < minDistance)
                        {
                            bSuccess = true;
                        }
                        if (bSuccess)
                        {
                            minDistance = iDis;
                            api1 = i + 1;
                            attackTarget = container.m_trans;
                        }
                    }
                }
            }


            if (api1 == 0)
            {
                attackTarget = null;
            }
        }

        public void doRot()
        {
            // Frozen during a swing, so the model keeps the facing the shot uses.
            if (iAttackTimes > 0)
            {
                return;
            }

            Vector3 tagPos = Vector3.zero;

            // Turns straight to the target in one step; with no target, it resets iManAngle and
            // the rest pose.
            if (attackTarget != null)
            {
                GameItemCs itemCs = attackTarget.GetComponent<GameItemCs>();
                tagPos = new Vector3((itemCs.iRealPosition - iRealPosition).x, (itemCs.iRealPosition - iRealPosition).y, 0);
                Vector3 manDirection = new Vector3(0, 1, 0);
                // Facing vector is (0,1) rotated by iManAngle about -z, with y then flipped; at 0
                // that gives (0,-1).
                Vector3 nowManDirection = Quaternion.AngleAxis(iManAngle, new Vector3(0, 0, -1)) * manDirection;
                nowManDirection.y *= -1;

                float iAngle = Vector3.Angle(nowManDirection, tagPos);

                // The z sign of the cross product picks the turn direction. The unsigned angle is
                // rounded to whole degrees, added to iManAngle, and applied to the model about its
                // forward axis.
                float iRotSing = Vector3.Cross(nowManDirection, tagPos).z;
                int rotSing = 1;
                if (iRotSing < 0)
                {
                    rotSing = -1;
                }

                int iDisAngle = castFloatToInt(rotSing * iAngle);
                iManAngle += iDisAngle;
                model.Rotate(Vector3.forward, iDisAngle);
            }
            else
            {
                iManAngle = 0;
                model.localEulerAngles = new Vector3(0, 270, 0);
            }
        }

        /// <summary>
        /// 检测攻击
        /// </summary>
        public void checkAttack()
        {
            // Starts a swing when the cooldown is 0 and a target exists. The swing length is
            // total/1000 divided by 0.02, so 1000 gives about 50 ticks, and the cooldown is
            // shotTimer times 5 ticks.
            if (iCdTimes == 0)
            {
                if (attackTarget != null)
                {


                    iAttackTimes = castFloatToInt((weaponCs.total / 1000f) / 0.02f);

                    iCdTimes = weaponCs.shotTimer * 5;
                    anim.Play("attack");
                }
            }
            else if (iCdTimes > 0)
            {
                iCdTimes--;
            }


            if (iAttackTimes > 0)
            {
                iAttackTimes--;
                // The shot fires when the countdown reaches the share left by release in tenths:
                // with 50 ticks and release 4, that is 50 * 0.6 = 30, or 20 ticks into the swing.
                if (iAttackTimes == castFloatToInt((weaponCs.total / 1000f) / 0.02f * (1 - weaponCs.release
                    / 10f)))
                {

                    doShot();
                }
            }
        }

        public void doShot()
        {
            // Spawns the weapon's bullet prefab beside the boss, aims it along iManAngle, hands it
            // the target and base damage, and registers it in mainGameManager.arrBullet.
            int iPX = 0;
            int iPY = 0;
            int damage = weaponCs.damage_base;
            GameObject bullet = AppFacade.panelMgr.InitUIPrefebByName(weaponCs.path,
                base.transform.parent);

            Vector3 modelDirection = Vector3.zero;
            //先判断类型
            if (weaponCs.iId == 38 || weaponCs.iId == 39)
            {
                //如果是双火箭则一次释放左右两排
                Vector3 tagDirection = new Vector3(0, 1, 0);
                // Weapon ids 38 and 39 fire from 45 degrees clockwise of the facing, 0.3 units
                // out; other weapons fire straight ahead, 0.75 units out.
                modelDirection = Quaternion.AngleAxis(iManAngle + 45, new Vector3(0, 0, -1)) * tagDirection;
                modelDirection.y *= -1;
                modelDirection = modelDirection.normalized;
                // The direction is cut to four decimals, so the spawn point matches the
                // 10000-scaled integers iPX and iPY passed to the bullet.
                modelDirection = new Vector3(castFloatToInt(modelDirection.x * 10000) / 10000f, castFloatToInt(modelDirection.y * 10000) / 10000f, 0);
                float iLong = 0.3f;
                Vector3 realPos = iRealPosition + modelDirection * iLong;
                bullet.transform.localPosition = realPos;

                iPX = castFloatToInt(realPos.x * 10000);
                iPY = castFloatToInt(realPos.y * 10000);

            }
            else
            {
                //非火箭则直接发射
                Vector3 tagDirection = new Vector3(0, 1, 0);
                modelDirection = Quaternion.AngleAxis(iManAngle, new Vector3(0, 0, -1)) * tagDirection;
                modelDirection.y *= -1;
                modelDirection = modelDirection.normalized;
                modelDirection = new Vector3(castFloatToInt(modelDirection.x * 10000) / 10000f, castFloatToInt(modelDirection.y * 10000) / 10000f, modelDirection.z);
                float iLong = 0.75f;
                Vector3 realPos = iRealPosition + modelDirection * iLong;
                bullet.transform.localPosition = realPos;

                iPX = castFloatToInt(realPos.x * 10000);
                iPY = castFloatToInt(realPos.y * 10000);
            }

            bullet.GetComponent<BulletCs>().initBulletInfo(-1, -1, modelDirection, weaponCs, attackTarget, null, damage, iPX, iPY);


            // The final position is rebuilt from those integers, so the drawn bullet sits at the
            // fixed-point spot it was initialised with.
            bullet.transform.localPosition = new Vector3(iPX / 10000f, iPY / 10000f, 0);

            //保存
            mainGameManager.arrBullet.Add(bullet.GetComponent<BulletCs>());
        }

        //海贼团 隐藏起来
        public void doHaiguiHide()
        {
            // Needs remindQicheng, which only the iSort 3 boss creates. It hides the model and
            // prompt and clears bCanqicheng, which stops the Update spin.
            removeBiaoji();
            model.gameObject.SetActive(false);
            remindQicheng.gameObject.SetActive(false);
            bCanqicheng = false;
        }
    }
}
