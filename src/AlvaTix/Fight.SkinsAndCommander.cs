/*
 * Part of the Fight class that swaps a fighter's textures and attachments by role and skin,
 * decides when the AI attacks, and runs the role 13 commander actions: creating a mount from build
 * info 77 and switching a follower between anchored and following. chgSkin and chgBianshenSkin
 * take textures from PanelManager.arrSkinTexture, with the row at roleCs.iId - 1 and the slot
 * worked out from iSkinSort. The commander methods find this fighter's nearest follower (build ids
 * 74, 75 or 76) through GetCommanderNearlySinglePet, then play a flag effect and, for the player,
 * refresh the skill icon. A failed command sets iSkillCd to 0 and returns false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlvaTix {   
	public partial class Fight : GameItemCs {
        //玩家打怪击退速度
        public int hitBackSp = 140;

        Vector3 vec_move = Vector3.zero;

        /// <summary>
        /// 人移动速度
        /// </summary>
        int moveSp = 120;

        /// <summary>
        /// 旋转速度
        /// </summary>
        float rotaSp = 1380f;

        /// <summary>
        /// 血量
        /// </summary>
        public int iHp = 100;

        /// <summary>
        /// 血量显示;
        /// </summary>
        public int iHpPro = 100;

        /// <summary>
        /// 血量总共
        /// </summary>
        public int iMaxHp = 100;

        /// <summary>
        /// 原先血量
        /// </summary>
        public int iOldHp = 100;

        /// <summary>
        /// 体力
        /// </summary>
        public int iTili = 100;

        /// <summary>
        /// 体力改变测试
        /// </summary>
        int iTiliPro = 100;

        /// <summary>
        /// 体力总共
        /// </summary>
        int iTiliMax = 100;

        /// <summary>
        /// 击杀玩家得分；
        /// </summary>
        public int iDeadScore = 320;

        /// <summary>
        /// 攻击范围
        /// </summary>
        int iAttackDis = 60;

        int iBig = 1;

        string debugInfo = "";

        /// <summary>
        /// 人角度
        /// </summary>
        public int iManAngle = 180;

        /// <summary>
        /// 坐骑角度
        /// </summary>
        public int iMountAngle = 180;

        /// <summary>
        /// 是否死亡
        /// </summary>
        public bool bDead = true;

        public int iEatDis = 35;

        public int iHitDis = 12;

        public Vector3 bNextDir = Vector3.zero;

        string killMeName = "";

        public string sAddString = "";

        /// <summary>
        /// 金币加成
        /// </summary>
        public float goldAdd = 1f;

        float moveSpYAdd = 0.007f;

        int iWeaponAttackTimes = 6;

        /// <summary>
        /// Used as a flag by thinkAttack: a fighter with role 5 may attack only while this equals
        /// 1. Other roles ignore it.
        /// </summary>
        public int bInShadow = 1;

        /// <summary>
        /// 石头数量
        /// </summary>
        public int iStoneNum = 100;

        /// <summary>
        /// 木头数量
        /// </summary>
        public int iWoodNum = 100;

        /// <summary>
        /// 肉数量
        /// </summary>
        public int iMeatNum = 100;

        public static int hp_cell_len = 6;

        /// <summary>
        /// 改变皮肤
        /// </summary>
        public void chgSkin() {
            // Role 7 keeps two textures per skin. The normal one is at slot (iSkinSort - 1) * 2
            // and the alternate at the next slot, which chgBianshenSkin uses. For example, skin 3
            // uses slot 4 here and slot 5 there.
            if (roleCs.iId == 7) {
                // When bChgBuild is null, the fixed moxing1 texture replaces the skin row.
                if (bChgBuild == null) {
                    manMesh.SetTexture("_MainTex", PanelManager.moxing1);
                } else {
                    manMesh.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][(iSkinSort - 1) * 2]);
                }
            } else if (roleCs.iId == 12) {
                // Every role except 7 uses one texture per skin at slot iSkinSort - 1. iSkinSort
                // is therefore 1-based, and 0 would index slot -1 and fail.
                manMesh.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                // Role 12 skins switch the two WeaponHandPos effect objects and the maozi child.
                // Skin 1 hides all three. Skin 2 shows and retextures both effects. Skin 3 shows
                // and retextures maozi. Any other value leaves them as they were.
                if (iSkinSort == 1) {
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                    man.Find("maozi").gameObject.SetActive(false);
                } else if (iSkinSort == 2) {
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff1.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.GetComponent<WeaponHandPos>().otherEff2.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.Find("maozi").gameObject.SetActive(false);
                } else if (iSkinSort == 3) {
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                    man.Find("maozi").GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.Find("maozi").gameObject.SetActive(true);
                }
            } else if (roleCs.iId == 1) {
                // Role 1 skins switch bianzi, both effect objects (retextured through their jian1
                // and jian2 children) and toukui. Skins 2, 3 and 5 hide all four. Skin 1 shows
                // bianzi and both effects. Skin 4 shows bianzi and only otherEff2. Skin 6 shows
                // bianzi and a retextured toukui.
                manMesh.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                if (iSkinSort == 1) {
                    man.Find("bianzi").gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff1.Find("jian1").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.GetComponent<WeaponHandPos>().otherEff2.Find("jian2").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.Find("toukui").gameObject.SetActive(false);
                } else if (iSkinSort == 2) {
                    man.Find("bianzi").gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                    man.Find("toukui").gameObject.SetActive(false);
                } else if (iSkinSort == 3) {
                    man.Find("bianzi").gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                    man.Find("toukui").gameObject.SetActive(false);
                } else if (iSkinSort == 4) {
                    man.Find("bianzi").gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(true);
                    // Find still reaches children of a hidden object, so both jian textures are
                    // set even while otherEff1 is inactive.
                    man.GetComponent<WeaponHandPos>().otherEff1.Find("jian1").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.GetComponent<WeaponHandPos>().otherEff2.Find("jian2").GetComponent<MeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.Find("toukui").gameObject.SetActive(false);
                } else if (iSkinSort == 5) {
                    man.Find("bianzi").gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                    man.Find("toukui").gameObject.SetActive(false);
                } else if (iSkinSort == 6) {
                    man.Find("bianzi").gameObject.SetActive(true);
                    man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                    man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                    man.Find("toukui").GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
                    man.Find("toukui").gameObject.SetActive(true);
                }
            } else {
                // All remaining roles only swap the main texture. Their attachments stay
                // untouched.
                manMesh.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][iSkinSort - 1]);
            }
        }

        /// <summary>
        /// 改变变身皮肤
        /// </summary>
        public void chgBianshenSkin() {
            // Only roles 7 and 12 are handled. For any other role this method changes nothing.
            if (roleCs.iId == 7) {
                manMesh.SetTexture("_MainTex", PanelManager.arrSkinTexture[roleCs.iId - 1][(iSkinSort - 1) * 2 + 1]);
            } else if (roleCs.iId == 12) {
                // Role 12 uses the fixed moxing4 texture whatever iSkinSort is, and hides all
                // three attachments. A later chgSkin call shows them again for skins 2 and 3.
                manMesh.SetTexture("_MainTex", PanelManager.moxing4);
                man.GetComponent<WeaponHandPos>().otherEff1.gameObject.SetActive(false);
                man.GetComponent<WeaponHandPos>().otherEff2.gameObject.SetActive(false);
                man.Find("maozi").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// AI攻击检测
        /// </summary>
        public void thinkAttack() {
            // While iHelpNum is nonzero, the attack also requires autoAttack. Both branches
            // otherwise need a zero iAttackCd, and bInShadow == 1 for role 5. checkAction is
            // evaluated last, so it runs only once the other checks have passed.
            if (mainGameManger.iHelpNum !=0) {
                if (mainGameManger.autoAttack && iAttackCd == 0 && (roleCs.iId != 5 || bInShadow == 1) && checkAction(Fight_Action.ACTION_ATTACK)) {
                    shouldAttack(true);
                }
            } else {
                if (iAttackCd == 0) {
                    if (roleCs.iId != 5 || bInShadow == 1) {
                        if (checkAction(Fight_Action.ACTION_ATTACK)) {
                            shouldAttack(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检查主公战马
        /// </summary>
        public void checkCommanderWarHorse() {
            // Acts only for role 13 without a mount, so repeated calls do nothing once the horse
            // exists.
            if (roleCs.iId == 13 && mount == null) {
                // Build info 77 supplies the prefab path and the sound, and is stored as
                // mountInfo.
                BuildInfo buildWarHorse = BuildInfo.getBuildInfoByIdSelf(77);
                mount = AppFacade.panelMgr.InitUIPrefebByName(buildWarHorse.path, transform, iRealPosition).transform;
                // The null check lets prefabs without a yinying child through.
                if (mount.Find("yinying") != null) {
                    mount.Find("yinying").gameObject.SetActive(false);
                }
                mount_anim = mount.GetComponent<Animator>();
                mount.GetComponent<CarPos>().carWeaponPos.localEulerAngles = new Vector3(-90, -90, -90);
                mountSeat = mount.GetComponent<CarPos>().carWeaponPos;
                // Zeroing the local position puts the mount at the fighter's origin, whatever
                // position it was created at.
                mount.localPosition = Vector3.zero;
                mountInfo = buildWarHorse;
                iMountHp = getMaxMountHp();
                // chgMount, Rot and the animator state reset run only after mount, mount_anim,
                // mountSeat, mountInfo and iMountHp are all assigned.
                chgMount(true);
                Rot();
                man_ani.SetInteger("state", 0);
                PlaySounds(buildWarHorse.sound1);
            }

        }

        /// <summary>
        /// 获取最近的单兵
        /// </summary>
        /// <param name="pet"></param>
        /// <returns></returns>
        public int GetCommanderNearlySinglePet(out BuildCs pet) {
            // Returns the distance to the nearest follower owned by this fighter, times 100 and
            // rounded, and puts that follower in pet. If none is found, pet stays null and
            // int.MaxValue is returned. Only the cells from getCanCheckBuild around iPosX/iPosY
            // are scanned. For example, 0.734 world units gives 73.
            int mindis = int.MaxValue;
            pet = null;
            List<int> checkList = mainGameManger.getCanCheckBuild(iPosX, iPosY);
            for (int i = 0; i < checkList.Count; i++) {
                List<BuildCs> arrBld = mainGameManger.arrMoreBuild[checkList[i]];
                for (int k = 0; k < arrBld.Count; k++) {
                    BuildCs build = arrBld[k];
                    // Only followers whose belongFight is this fighter count. The z value is
                    // dropped when the Vector3 positions convert to Vector2.
                    if (build.belongFight != null && build.belongFight == this) {
                        if (build.buildInfo != null) {
                            if (build.buildInfo.iId == 74 || build.buildInfo.iId == 75 || build.buildInfo.iId == 76) {
                                int dis = castFloatToInt(Vector2.Distance(iRealPosition, build.iRealPosition) * 100f);
                                // The strict less-than keeps the first follower found when two are
                                // equally close.
                                if (dis < mindis) {
                                    mindis = dis;
                                    pet = build;
                                }
                            }
                        }
                    }
                }
            }
            return mindis;
        }

        /// <summary>
        /// 主公发动控制随行南总
        /// </summary>
        public bool doCommanderControlPet() {
            // Other roles get false without any change to iSkillCd.
            if (roleCs.iId != 13) {
                return false;
            }
            // With a follower already in pets, the first one is anchored where it stands if
            // checkBuildCan allows it, with a FlagPut effect on the follower. Otherwise the
            // nearest owned follower within 100 is made to follow, with a FlagTake effect on this
            // fighter.
            if (pets != null && pets.Count != 0) {
                BuildCs follower = pets[0];
                if (!checkBuildCan(follower)) {
                    if (bPlayer) {
                        mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("当前位置放置随从冲突");
                    }
                    iSkillCd = 0;
                    return false;
                }
                follower.doAnchorSet();
                GameObject flagEff = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Flag", follower.transform);
                flagEff.transform.localPosition = Vector3.zero;
                flagEff.transform.localEulerAngles = Vector3.zero;
                flagEff.transform.Find("lingqi1").GetComponent<Animator>().Play("FlagPut");
                // The anchor flag plays with a null fight. The follow flag below passes this
                // fighter instead.
                flagEff.GetComponent<EffectCtr>().doPlayByFight(null, "Effect/P_Flag",true,120);
                // Only the player's fighter refreshes the icon. UpdateCommanderSkillIcon picks the
                // icon by whether pets has entries.
                if (bPlayer) {
                    UpdateCommanderSkillIcon();
                }
            } else {
                BuildCs nearlyPet=null;
                int mindis = GetCommanderNearlySinglePet(out nearlyPet);
                // 100 is one world unit, because GetCommanderNearlySinglePet scales distance by
                // 100. With no follower, mindis is int.MaxValue and nearlyPet is null.
                if ((nearlyPet!=null) && mindis <= 100) {
                    nearlyPet.doAnchorFollow();
                    GameObject flagEff = AppFacade.panelMgr.InitUIPrefebByName("Effect/P_Flag", transform);
                    flagEff.transform.localPosition = Vector3.zero;
                    flagEff.transform.localEulerAngles = Vector3.zero;
                    flagEff.transform.Find("lingqi1").GetComponent<Animator>().Play("FlagTake");
                    flagEff.GetComponent<EffectCtr>().doPlayByFight(this, "Effect/P_Flag",true,120);
                    if (bPlayer) {
                        UpdateCommanderSkillIcon();
                    }
                } else {
                    if (bPlayer) {
                        mainGameManger.uiPanel.Find("UI/Info_Remind").GetComponent<InfoRemind>().doShowInfo("当前范围没有可以跟随的随从");
                    }
                    iSkillCd = 0;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 将旗框增加给附近的宠物
        /// </summary>
        private void AddEffectToNearlyPet() {
            // Shows the P_Suicongdingwei marker on the nearest owned follower within 100. This
            // happens only for the player and only while pets is null or empty, which is the case
            // where doCommanderControlPet would pick a follower up.
            BuildCs nearlyPet = null;
            int mindis = GetCommanderNearlySinglePet(out nearlyPet);
            if (pets == null||pets.Count==0) {
                if (nearlyPet != null && mindis <= 100&&bPlayer) {
                    nearlyPet.m_trans.Find("P_Suicongdingwei").gameObject.SetActive(true);
                }
            }
            
        }

        /// <summary>
        /// 更行释放指挥
        /// </summary>
        public void UpdateCommanderSkillIcon() {
            // Icon 28 is shown while pets has any entry. Icon 27 is shown when pets is null or
            // empty, matching the two branches of doCommanderControlPet.
            if (pets != null && pets.Count != 0) {
                mainGameManger.chgSkillIcon(28);
            } else {
                mainGameManger.chgSkillIcon(27);
            }
        }
    }
}
