using System.Collections.Generic;
using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// The bot brain of a fighter (added by Fight.setAi). Fight.doFrameAction calls updateByFrame
    /// once per logic step, dead or alive, so the bot runs in lockstep: every choice is drawn from
    /// the Random given to init (the match's shared stream, consumed in the same order on every
    /// client), and it only reads and changes logic state. Nothing here uses UnityEngine.Random or
    /// the clock.
    /// Every few steps the bot thinks:
    /// - low on health, or told to retreat (doCheTui): it falls back to a nearby ally or to where
    ///   it was born;
    /// - an enemy fighter or an enemy or neutral building within sight (Fight.getAttackDis, or the
    ///   whole map after doZongGong): it walks up to weapon range, stops and attacks, and now and
    ///   then casts its skill;
    /// - otherwise it walks from waypoint to waypoint (MainGameManager.arrAi1Point, following
    ///   AiMapCs.arrPoint where the map links them);
    /// - now and then it builds from one of its four slots (Fight.doUseSkill checks the cost).
    /// A bot that was never born is born here; later respawns are Fight's own countdown.
    /// </summary>
    public class PlayerAi : MonoBehaviour
    {
        // Steps between two decisions: THINK_MIN plus 0..THINK_RAND-1.
        private const int THINK_MIN = 10;
        private const int THINK_RAND = 20;
        // A waypoint counts as reached this close, in map units.
        private const int REACH_DIS = 5000;
        // Steps a retreat order lasts.
        private const int CHETUI_FRAMES = 500;
        // Steps spent walking to a random waypoint after getting stuck while chasing.
        private const int DETOUR_FRAMES = 100;
        // Chances in percent, per decision.
        private const int SKILL_CHANCE = 20;
        private const int BUILD_CHANCE = 25;

        private System.Random random;
        private Fight fight;
        private int iThinkTimes;
        private AiMapCs nowPoint;
        private int iCheTuiTimes;
        private int iDetourTimes;
        private bool bZongGong;
        private bool bHaveHome;
        private int iHomeX;
        private int iHomeY;
        private int iLastX;
        private int iLastY;

        public void init(System.Random random)
        {
            this.random = random;
            fight = GetComponent<Fight>();
        }

        public void updateByFrame()
        {
            if (fight.bDead)
            {
                if (!fight.bFirstBorn)
                {
                    fight.doReLive(0);
                }
                return;
            }
            if (!bHaveHome)
            {
                iHomeX = fight.iPosX;
                iHomeY = fight.iPosY;
                bHaveHome = true;
            }
            if (iCheTuiTimes > 0)
            {
                iCheTuiTimes--;
            }
            if (iDetourTimes > 0)
            {
                iDetourTimes--;
            }
            if (iThinkTimes > 0)
            {
                iThinkTimes--;
                return;
            }
            iThinkTimes = THINK_MIN + random.Next() % THINK_RAND;
            doThink();
        }

        /// <summary>
        /// Called by Fight.doResetInfo on every death: the next life starts fresh from its new
        /// birth point. A retreat order ends with the death; an all-out attack order stays.
        /// </summary>
        public void doResetInfo()
        {
            nowPoint = null;
            iCheTuiTimes = 0;
            iDetourTimes = 0;
            iThinkTimes = 0;
            bHaveHome = false;
        }

        /// <summary>
        /// Retreat order: fall back for CHETUI_FRAMES steps, and drop an all-out attack order.
        /// </summary>
        public void doCheTui()
        {
            iCheTuiTimes = CHETUI_FRAMES;
            bZongGong = false;
        }

        /// <summary>
        /// All-out attack order: chase the nearest enemy anywhere on the map, until a retreat
        /// order.
        /// </summary>
        public void doZongGong()
        {
            bZongGong = true;
            iCheTuiTimes = 0;
        }

        private void doThink()
        {
            bool bStuck = fight.move && fight.iPosX == iLastX && fight.iPosY == iLastY;
            iLastX = fight.iPosX;
            iLastY = fight.iPosY;
            if (bStuck && iDetourTimes == 0)
            {
                // Something blocks the straight way: walk to some waypoint for a while.
                iDetourTimes = DETOUR_FRAMES;
                nowPoint = randomPoint();
            }

            if (iDetourTimes > 0)
            {
                moveToPoint();
            }
            else if (iCheTuiTimes > 0 || fight.iHp * 4 < fight.getMaxHp())
            {
                Fight friend = fight.getCanHelpPlayer();
                if (iCheTuiTimes == 0 && friend != null)
                {
                    moveTo(friend.iPosX, friend.iPosY);
                }
                else
                {
                    moveTo(iHomeX, iHomeY);
                }
            }
            else
            {
                GameItemCs target = findTarget(bZongGong ? int.MaxValue : fight.getAttackDis());
                if (target != null)
                {
                    // Same measure as Fight.getAttackTarget: world distance times 10.
                    int iDis = GameItemCs.castFloatToInt(Vector3.Distance(target.iRealPosition, fight.iRealPosition) * 10f);
                    if (iDis < fight.weaponCs.range)
                    {
                        fight.SetMoveDir(0);
                        fight.shouldAttack(false);
                    }
                    else
                    {
                        moveTo(target.iPosX, target.iPosY);
                    }
                    if (random.Next() % 100 < SKILL_CHANCE)
                    {
                        fight.doUseSkill(5, false);
                    }
                }
                else
                {
                    if (nowPoint == null || GameItemCs.castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(nowPoint.iPosX, nowPoint.iPosY))) < REACH_DIS)
                    {
                        nowPoint = nextPoint();
                    }
                    moveToPoint();
                }
            }

            if (random.Next() % 100 < BUILD_CHANCE)
            {
                int iSlot = random.Next() % 4 + 1;
                if (fight.arrNowBuild[iSlot - 1] > 0)
                {
                    fight.doUseSkill(iSlot, false);
                }
            }
        }

        /// <summary>
        /// The nearest enemy fighter, or enemy or neutral building, closer than iMaxDis (world
        /// distance times 10), filtered by what the weapon may hit (target 1: no buildings,
        /// 2: buildings only). Null if there is none.
        /// </summary>
        private GameItemCs findTarget(int iMaxDis)
        {
            GameItemCs best = null;
            int iBest = iMaxDis;
            if (fight.weaponCs.target != 2)
            {
                List<Fight> arrFight = fight.mainGameManger.arrPlayerController;
                for (int i = 0; i < arrFight.Count; i++)
                {
                    Fight one = arrFight[i];
                    if (one.bDead || one.bAiDes || one.iPlayerTeam == fight.iPlayerTeam || one.bInShadow == 0)
                    {
                        continue;
                    }
                    int iDis = GameItemCs.castFloatToInt(Vector3.Distance(one.iRealPosition, fight.iRealPosition) * 10f);
                    if (iDis < iBest)
                    {
                        iBest = iDis;
                        best = one;
                    }
                }
            }
            if (fight.weaponCs.target != 1)
            {
                List<List<BuildCs>> arrMoreBuild = fight.mainGameManger.arrMoreBuild;
                for (int i = 0; i < arrMoreBuild.Count; i++)
                {
                    for (int j = 0; j < arrMoreBuild[i].Count; j++)
                    {
                        BuildCs bd = arrMoreBuild[i][j];
                        if (bd.bInShadow != 1 || !bd.bNeedBuild)
                        {
                            continue;
                        }
                        if (bd.belongFight != null && bd.belongFight.iPlayerTeam == fight.iPlayerTeam)
                        {
                            continue;
                        }
                        int iDis = GameItemCs.castFloatToInt(Vector3.Distance(bd.iRealPosition, fight.iRealPosition) * 10f);
                        if (iDis < iBest)
                        {
                            iBest = iDis;
                            best = bd;
                        }
                    }
                }
            }
            return best;
        }

        // The next waypoint: a linked neighbour of the current one if the map links them,
        // otherwise any waypoint.
        private AiMapCs nextPoint()
        {
            if (nowPoint != null && nowPoint.arrPoint != null && nowPoint.arrPoint.Length > 0)
            {
                return nowPoint.arrPoint[random.Next() % nowPoint.arrPoint.Length];
            }
            return randomPoint();
        }

        private AiMapCs randomPoint()
        {
            List<AiMapCs> arrPoint = fight.mainGameManger.arrAi1Point;
            if (arrPoint.Count == 0)
            {
                return null;
            }
            return arrPoint[random.Next() % arrPoint.Count];
        }

        private void moveToPoint()
        {
            if (nowPoint == null)
            {
                // A map without waypoints: head for the other side of the map.
                moveTo(-iHomeX, -iHomeY);
                return;
            }
            moveTo(nowPoint.iPosX, nowPoint.iPosY);
        }

        private void moveTo(int x, int y)
        {
            int dx = x - fight.iPosX;
            int dy = y - fight.iPosY;
            if (dx == 0 && dy == 0)
            {
                fight.SetMoveDir(0);
                return;
            }
            Vector3 dir = new Vector3(dx, dy, 0).normalized;
            // Rounded to 4 decimals as Fight.SetMoveDir does with its directions.
            dir = new Vector3(GameItemCs.castFloatToInt(dir.x * 10000) / 10000f, GameItemCs.castFloatToInt(dir.y * 10000) / 10000f, 0);
            fight.SetMoveDirByAi(dir);
        }
    }
}
