using System.Collections.Generic;
using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// The resource pickups of a match (script on the MainGame map prefab, next to
    /// MainGameManager). It owns:
    /// - the resource fields (MoGuFactory), one per entry of arrResField, filled at the start and
    ///   refilled one spot every 400 steps (the tutorial's fields are not refilled);
    /// - the drops (BaoDianFactory) that deaths of fighters, buildings and bosses leave;
    /// - the Res objects: those in flight (allResList) and the parked ones kept for reuse
    ///   (resDesList);
    /// - the tutorial gates helpStatic1..3.
    /// All randomness comes from random, which is the match's lockstep Random (the same instance
    /// as MainGameManager.random), and everything runs inside the logic step.
    /// </summary>
    public class ResManager : MonoBehaviour
    {
        // Prefab of one pickup: a Res with children "quan" and "res1".."res3" (stone, wood, meat).
        // Fight only eats objects whose name contains "Res", and the pool names them by this path.
        public const string RES_PATH = "Res/Res";
        // Steps a drop stays on the ground before it vanishes.
        public const int BDF_LIFE_FRAMES = 1500;

        // Set in the map prefab. Each field is a child of MainGame: its localPosition is the
        // centre, its children's localPositions (relative to the field) are the spots.
        public Transform[] arrResField;
        // Resource sort of each field, same order as arrResField: 1 stone, 2 wood or meat (drawn
        // per pickup), 3 meat.
        public int[] arrResSort;
        // Tutorial gates ("Plane 1/men1..3"), closed at the start of the tutorial.
        public StaticCs helpStatic1;
        public StaticCs helpStatic2;
        public StaticCs helpStatic3;
        // Parent of the pickups; MainGame itself unless the prefab names another object with the
        // same local frame.
        public Transform resPanel;

        public System.Random random;
        public List<MoGuFactory> arrMgfMgr;
        public List<BaoDianFactory> arrBdfMgr;
        public List<Res> allResList;
        public List<Res> resDesList;
        private MainGameManager mainGameManager;

        /// <summary>
        /// Called once by MainGameManager.initGameWithPlayer, at the same point on every client.
        /// </summary>
        public void initResMgr(System.Random random, MainGameManager mainGameManager)
        {
            this.random = random;
            this.mainGameManager = mainGameManager;
            if (resPanel == null)
            {
                resPanel = transform;
            }
            arrMgfMgr = new List<MoGuFactory>();
            arrBdfMgr = new List<BaoDianFactory>();
            allResList = new List<Res>();
            resDesList = new List<Res>();
            if (arrResField != null)
            {
                for (int i = 0; i < arrResField.Length; i++)
                {
                    Transform field = arrResField[i];
                    Vector3[] arrPos = new Vector3[field.childCount];
                    for (int j = 0; j < field.childCount; j++)
                    {
                        arrPos[j] = field.localPosition + field.GetChild(j).localPosition;
                    }
                    MoGuFactory mgf = new MoGuFactory();
                    // The fifth argument is the resource sort (MoGuFactory keeps it as iSort).
                    mgf.init(GameItemCs.castFloatToInt(field.localPosition.x * 10000f), GameItemCs.castFloatToInt(field.localPosition.y * 10000f), i, this, arrResSort[i], arrPos);
                    arrMgfMgr.Add(mgf);
                    mgf.showAllRes();
                    // showAllRes stops the refill; a normal match refills its fields, the
                    // tutorial's stay as picked.
                    if (mainGameManager.iHelpNum == 0)
                    {
                        mgf.bCanUpdate = true;
                    }
                }
            }
            if (mainGameManager.iHelpNum != 0)
            {
                helpStatic1.doInit();
                helpStatic2.doInit();
                helpStatic3.doInit();
            }
        }

        /// <summary>
        /// One logic step: field refills, drop expiry, pickups in flight.
        /// </summary>
        public void updateResMgrWithFrame()
        {
            for (int i = 0; i < arrMgfMgr.Count; i++)
            {
                arrMgfMgr[i].updateByFrame();
            }
            for (int i = arrBdfMgr.Count - 1; i >= 0; i--)
            {
                if (arrBdfMgr[i].updateByFrame())
                {
                    arrBdfMgr.RemoveAt(i);
                }
            }
            // A pickup leaves allResList inside its own update, so the list is copied first.
            Res[] arrFly = allResList.ToArray();
            for (int i = 0; i < arrFly.Length; i++)
            {
                arrFly[i].updateByFrame();
            }
        }

        /// <summary>
        /// Makes one pickup of the given sort at pos (local to parent). If dropTo differs from pos
        /// it is thrown there first (30 steps, not edible in flight). linePos is its field's index
        /// in arrMgfMgr (-1 for a drop). A parked pickup is reused before a new one is made.
        /// </summary>
        public GameObject MakeRes(Vector3 pos, Vector3 dropTo, Transform parent, int sort, int linePos)
        {
            Res res;
            if (resDesList.Count > 0)
            {
                res = resDesList[resDesList.Count - 1];
                resDesList.RemoveAt(resDesList.Count - 1);
                allResList.Remove(res);
                res.transform.SetParent(parent);
            }
            else
            {
                res = AppFacade.panelMgr.InitUIPrefebByName(RES_PATH, parent).GetComponent<Res>();
            }
            for (int i = 1; i <= 3; i++)
            {
                res.transform.Find("res" + i).gameObject.SetActive(i == sort);
            }
            res.Init(pos, dropTo - pos, this, linePos, dropTo != pos, sort);
            return res.gameObject;
        }

        /// <summary>
        /// Drops resources at pos (map position in world units): arrNum holds the bundle counts
        /// {stone, wood, meat}, one pickup per bundle, thrown up to 0.6 units away (plus dir).
        /// The pickups form one BaoDianFactory; bBoss marks a boss drop (more experience).
        /// </summary>
        public void doBoomMeat(Vector3 pos, int[] arrNum, Vector3 dir, bool bBoss)
        {
            BaoDianFactory bdf = new BaoDianFactory();
            bdf.init(GameItemCs.castFloatToInt(pos.x * 10000f), GameItemCs.castFloatToInt(pos.y * 10000f), bBoss, this);
            for (int sort = 1; sort <= 3; sort++)
            {
                for (int n = 0; n < arrNum[sort - 1]; n++)
                {
                    int iDropX = random.Next() % 12001 - 6000;
                    int iDropY = random.Next() % 12001 - 6000;
                    Vector3 dropTo = pos + new Vector3(iDropX / 10000f, iDropY / 10000f, 0f) + dir;
                    Res res = MakeRes(pos, dropTo, resPanel, sort, -1).GetComponent<Res>();
                    bdf.addRes(res);
                }
            }
            if (bdf.arrResList.Count > 0)
            {
                arrBdfMgr.Add(bdf);
            }
        }

        /// <summary>
        /// End of the match: removes every pickup and forgets the factories.
        /// </summary>
        public void doDesRes()
        {
            HashSet<Res> arrAll = new HashSet<Res>();
            if (allResList != null)
            {
                arrAll.UnionWith(allResList);
                arrAll.UnionWith(resDesList);
                for (int i = 0; i < arrMgfMgr.Count; i++)
                {
                    arrAll.UnionWith(arrMgfMgr[i].arrResList);
                }
                for (int i = 0; i < arrBdfMgr.Count; i++)
                {
                    arrAll.UnionWith(arrBdfMgr[i].arrResList);
                }
                allResList.Clear();
                resDesList.Clear();
                arrMgfMgr.Clear();
                arrBdfMgr.Clear();
            }
            foreach (Res res in arrAll)
            {
                if (res != null)
                {
                    Destroy(res.gameObject);
                }
            }
        }
    }
}
