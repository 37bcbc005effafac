/*
 * Loads CSV tables and runs the life cycle of collectible resources. RandomName, RechargeAwardCs
 * and Spc_Map parse GameUtils.LoadCsv text split on newlines. A Res is placed in fixed-point units
 * and may hop outward for 30 frames before it can be eaten. It is then either parked off-screen at
 * once or flown to its eater, and in both cases ends in ResManager.resDesList. MoGuFactory owns a
 * fixed set of spawn points and refills a free one every 400 updates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlvaTix
{
    public class RandomName
    {
        public int name;
        public static string[] arrName;

        public static void pareName()
        {
            // Every newline-split piece becomes an entry, including any header or empty trailing
            // piece.
            arrName = GameUtils.LoadCsv("random_name").Split('\n');
        }
    }

    public class RechargeAwardCs
    {
        public int iId;
        public int recharge;
        public int goldAward;
        public int cardAward;
        public string cardDes;
        public int skinCard1;
        public int skinCardNum1;
        public int skinCard2;
        public int skinCardNum2;
        public static Dictionary<int, RechargeAwardCs> arrRechargeAwardCs;

        /// <summary>
        /// Builds the table on the first call and reuses it after that; an unknown id returns null.
        /// Rows 1 to Length - 2 are read, so the first line and the last split piece are skipped. A
        /// non-numeric cell makes int.Parse throw, and a repeated id makes Dictionary.Add throw.
        /// </summary>
        public static RechargeAwardCs getRechargeAwardInfo(int iId)
        {
            if (arrRechargeAwardCs == null)
            {
                arrRechargeAwardCs = new Dictionary<int, RechargeAwardCs>();
                string[] lines = GameUtils.LoadCsv("rechargeAward").Split('\n');
                for (int i = 1; i < lines.Length - 1; i++)
                {
                    string[] cells = lines[i].Split(',');
                    RechargeAwardCs award = new RechargeAwardCs();
                    award.iId = int.Parse(cells[0]);
                    award.recharge = int.Parse(cells[1]);
                    award.goldAward = int.Parse(cells[2]);
                    award.cardAward = int.Parse(cells[3]);
                    award.cardDes = cells[4];
                    award.skinCard1 = int.Parse(cells[5]);
                    award.skinCardNum1 = int.Parse(cells[6]);
                    award.skinCard2 = int.Parse(cells[7]);
                    award.skinCardNum2 = int.Parse(cells[8]);
                    arrRechargeAwardCs.Add(award.iId, award);
                }
            }
            if (arrRechargeAwardCs.ContainsKey(iId))
            {
                return arrRechargeAwardCs[iId];
            }
            return null;
        }
    }

    public class Res : MonoBehaviour
    {
        public byte id;
        public Vector3 resVec;
        public Transform m_trans;
        private Transform use_trans;
        private float jumpSp;
        public bool bDes;
        public bool bRealDes;
        private ResManager resManager;
        public int iInListPos;
        public int iResPosX;
        public int iResPosY;
        private Transform eatFight;
        private Fight eatFightX;
        /// <summary>
        /// Depth used while flying to the eater.
        /// </summary>
        private float z;
        public int iNum;
        public Vector3 dropVec;
        public int iDropTimes;
        private int iPosXSp;
        private int iPosYSp;
        /// <summary>
        /// Child res&lt;iNum&gt; that is lifted during the hop; it is set only when Init runs with
        /// bDropVec.
        /// </summary>
        private Transform daiTrans;
        public BaoDianFactory myBaoDianFactory;
        public int iSort;
        public int iMubiaoX;
        public int iMubiaoY;
        private int num = 10;
        private Vector3 sp = Vector3.zero;
        public bool canEat = true;
        private float iSpeed = 0.1f;
        private float moveSpY = -0.019f;
        private float moveSpYAdd = 0.006f;
        /// <summary>
        /// Index into the owning MoGuFactory's points, or -1 when no factory spawned this item.
        /// </summary>
        public int iMoguPos = -1;

        /// <summary>
        /// Resets every per-use field, so the same object can be initialised again. The position is
        /// stored both on the transform and as iResPosX/Y scaled by 10000. iNum selects the child
        /// res&lt;iNum&gt; and is also kept as iSort.
        /// </summary>
        public void Init(Vector3 vec, Vector3 dropVec, ResManager resManager, int iInListPos, bool bDropVec, int iNum = 1)
        {
            this.resManager = resManager;
            m_trans = transform;
            m_trans.localPosition = vec;
            this.iInListPos = iInListPos;
            iResPosX = GameItemCs.castFloatToInt(vec.x * 10000f);
            iResPosY = GameItemCs.castFloatToInt(vec.y * 10000f);
            this.iNum = iNum;
            canEat = true;
            bDes = false;
            bRealDes = false;
            iSort = iNum;
            iDropTimes = 0;
            iMoguPos = -1;
            iPosXSp = 0;
            iPosYSp = 0;
            moveSpY = -0.019f;
            moveSpYAdd = 0.006f;
            myBaoDianFactory = null;
            z = 0f;
            eatFightX = null;
            eatFight = null;
            transform.Find("quan").gameObject.SetActive(false);
            // During a hop the item cannot be eaten and stays in resManager.allResList. Each frame
            // adds dropVec * 10000 / 30 to the fixed-point position.
            if (bDropVec)
            {
                this.dropVec = dropVec;
                iPosXSp = GameItemCs.castFloatToInt(dropVec.x * 10000f / 30f);
                iPosYSp = GameItemCs.castFloatToInt(dropVec.y * 10000f / 30f);
                iMubiaoX = iPosXSp;
                iMubiaoY = iPosYSp;
                canEat = false;
                iDropTimes = 30;
                resManager.allResList.Add(this);
                daiTrans = m_trans.Find("res" + iNum);
                daiTrans.localPosition = new Vector3(0f, 0.1f, 0f);
                // With the defaults, the start speed is -(0.006 * 15 - 0.1 / 30) ≈ -0.0867. Each
                // frame adds 0.006, and the child moves by the negation, so it rises while the
                // value is negative and falls afterwards. Over the 29 moving frames its y goes
                // from 0.1 to about 0.003.
                moveSpY = (moveSpYAdd * 30f / 2f - daiTrans.localPosition.y / 30f) * -1f;
            }
        }

        private void Start()
        {
        }

        /// <summary>
        /// Takes the item out of its owner list, which is either the BaoDianFactory or the
        /// ResManager entry at iInListPos. With no eater, the item is parked at (-1000, -1000) and
        /// queued in resDesList at once. Otherwise it joins allResList so updateByFrame can fly it
        /// to the eater.
        /// </summary>
        public void doDesRes(Transform eatFight)
        {
            m_trans.Find("quan").gameObject.SetActive(false);
            bDes = true;
            canEat = false;
            if (myBaoDianFactory != null)
            {
                myBaoDianFactory.doRemoveRes(this);
            }
            else
            {
                resManager.arrMgfMgr[iInListPos].arrResList.Remove(this);
            }
            if (eatFight == null)
            {
                transform.position = new Vector3(-1000f, -1000f, 0f);
                bRealDes = true;
                resManager.resDesList.Add(this);
                return;
            }
            this.eatFight = eatFight;
            eatFightX = eatFight.GetComponent<Fight>();
            resManager.allResList.Add(this);
        }

        public void updateByFrame()
        {
            if (bDes && !bRealDes)
            {
                Vector2 targetPos = new Vector2(eatFight.position.x, eatFight.position.y);
                Vector2 selfPos = new Vector2(transform.position.x, transform.position.y);
                // Arrival is checked on x and y only. Within 0.1 the item leaves allResList,
                // enters resDesList and is parked off-screen.
                if (Vector2.Distance(targetPos, selfPos) < 0.1f)
                {
                    bRealDes = true;
                    resManager.allResList.Remove(this);
                    resManager.resDesList.Add(this);
                    transform.position = new Vector3(-1000f, -1000f, 0f);
                }
                else
                {
                    // Steps 0.1 along the direction, then replaces z with the depth, which reaches
                    // its floor of -0.2 after four frames.
                    Vector3 direction = (eatFight.position - transform.position).normalized;
                    z -= 0.05f;
                    if (z <= -0.2f)
                    {
                        z = -0.2f;
                    }
                    transform.position += direction * iSpeed;
                    transform.position = new Vector3(transform.position.x, transform.position.y, z);
                }
            }
            // The counter starts at 30 and is decremented before each move. The item therefore
            // moves on 29 calls, and on the 30th it becomes eatable and leaves allResList without
            // moving.
            if (!bDes && !canEat && iDropTimes > 0)
            {
                iDropTimes--;
                if (iDropTimes == 0)
                {
                    canEat = true;
                    resManager.allResList.Remove(this);
                    return;
                }
                iResPosX += iPosXSp;
                iResPosY += iPosYSp;
                moveSpY += moveSpYAdd;
                daiTrans.localPosition += new Vector3(0f, moveSpY * -1f, 0f);
                m_trans.localPosition = new Vector3(iResPosX / 10000f, iResPosY / 10000f, 0f);
            }
        }

        /// <summary>
        /// Finishes the item immediately and parks it off-screen, without removing it from a
        /// factory list or from allResList.
        /// </summary>
        public void doDesByBdf()
        {
            bDes = true;
            bRealDes = true;
            canEat = false;
            resManager.resDesList.Add(this);
            transform.position = new Vector3(-1000f, -1000f, 0f);
        }
    }

    public class Spc_Map
    {
        public int iId;
        public int iWidth;
        public int iHeight;
        public int[] arrSort;
        public static string assetInfo;

        /// <summary>
        /// Only the raw text is cached; each call parses it again and returns a new list. The
        /// fourth cell is split on '|', so 3|5|7 becomes { 3, 5, 7 }.
        /// </summary>
        public static List<Spc_Map> getSpcMap()
        {
            if (assetInfo == null)
            {
                assetInfo = GameUtils.LoadCsv("spc_map");
            }
            string[] lines = assetInfo.Split('\n');
            List<Spc_Map> maps = new List<Spc_Map>();
            for (int i = 1; i < lines.Length - 1; i++)
            {
                string[] cells = lines[i].Split(',');
                Spc_Map map = new Spc_Map();
                map.iId = int.Parse(cells[0]);
                map.iWidth = int.Parse(cells[1]);
                map.iHeight = int.Parse(cells[2]);
                string[] sorts = cells[3].Split('|');
                map.arrSort = new int[sorts.Length];
                for (int j = 0; j < sorts.Length; j++)
                {
                    map.arrSort[j] = int.Parse(sorts[j]);
                }
                maps.Add(map);
            }
            return maps;
        }
    }

    public class MoGuFactory
    {
        public int iPosX;
        public int iPosY;
        public int iMakeTimes;
        public List<Res> arrResList;
        private Vector3[] arrPos;
        private ResManager resMgr;
        public int iSort;
        public List<Vector2> arrRandomPos;
        public int iLen;
        public int iLinePos;
        public bool bCanUpdate = true;

        /// <summary>
        /// The iMakeTimes argument is stored as iSort, the sort to spawn, and the iMakeTimes field
        /// keeps its old value. The length of arrPos sets iLen, the number of points.
        /// </summary>
        public void init(int iX, int iY, int iLinePos, ResManager resMgr, int iMakeTimes, Vector3[] arrPos)
        {
            this.arrPos = arrPos;
            this.resMgr = resMgr;
            this.iLinePos = iLinePos;
            iPosX = iX;
            iPosY = iY;
            arrResList = new List<Res>();
            iLen = arrPos.Length;
            iSort = iMakeTimes;
            bCanUpdate = true;
        }

        /// <summary>
        /// Fills every point, with the quan ring shown, then clears bCanUpdate so updateByFrame
        /// stops refilling. Sort 2 becomes 2 or 3 per item, because Next() is never negative.
        /// </summary>
        public void showAllRes()
        {
            for (int i = 0; i < iLen; i++)
            {
                Vector3 pos = arrPos[i];
                int sort = iSort;
                if (sort == 2)
                {
                    sort += resMgr.random.Next() % 2;
                }
                Res res = resMgr.MakeRes(pos, pos, resMgr.resPanel, sort, iLinePos).GetComponent<Res>();
                res.iMoguPos = i;
                res.transform.Find("quan").gameObject.SetActive(true);
                arrResList.Add(res);
            }
            bCanUpdate = false;
        }

        public void updateByFrame()
        {
            if (!bCanUpdate)
            {
                return;
            }
            iMakeTimes++;
            // When a randomly picked point is occupied, the method returns before resetting the
            // counter, so it tries again on the next call instead of after another 400.
            if (iMakeTimes >= 400)
            {
                if (arrResList.Count < iLen)
                {
                    int posIndex = resMgr.random.Next() % arrPos.Length;
                    for (int i = 0; i < arrResList.Count; i++)
                    {
                        if (arrResList[i].iMoguPos == posIndex)
                        {
                            return;
                        }
                    }
                    Vector3 pos = arrPos[posIndex];
                    int sort = iSort;
                    if (sort == 2)
                    {
                        sort += resMgr.random.Next() % 2;
                    }
                    Res res = resMgr.MakeRes(pos, pos, resMgr.resPanel, sort, iLinePos).GetComponent<Res>();
                    res.iMoguPos = posIndex;
                    arrResList.Add(res);
                }
                iMakeTimes = 0;
            }
        }
    }
}
