/*
 * Runs one pickup spawn point. initPrefabs must be called first, and Start then clones each prefab
 * as a child parked at (-1000, -1000). An outside caller drives updateToolManager each tick, and
 * createTool moves the chosen child to the local origin. doDes hands a taken tool to
 * updateByFrame, which flies it toward eatFight and parks it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace AlvaTix
{
    public class ToolManager : MonoBehaviour {

        /// <summary>
        /// Kind of spawn point: 2 rolls a random tool, 3 always gives sort 7 with p_xiangzi, and 4
        /// and 5 never spawn.
        /// </summary>
        public int iSort;
        public int iToolSort;
        public int iRefashTimes;
        public Transform m_trans;
        public bool bTool;
        /// <summary>
        /// Must be assigned by the caller before a sort 2 point first rolls, because it is not
        /// created here.
        /// </summary>
        public System.Random random;

        public static Transform sinker;
        public static Transform boomer;
        public static Transform jitui;
        public static Transform paopao;
        public static Transform boomwa;
        public static Transform quickwa;
        public static Transform xiangzi;
        public List<Res> arrTool;
        public GameObject tool;
        public int iPox;
        public int iPoy;
        public Transform flyTool;
        public Transform eatFight;
        /// <summary>
        /// Depth of the flying tool. It is never reset, so after the first flight it stays at the
        /// -0.2 clamp.
        /// </summary>
        private float z;
        public int iBoomNum;
        public bool bLock;

        public static ResManager resMgr;
        private MainGameManager mainGameManger;
        private AudioSource audioSource;
        private Transform p_sinker;
        private Transform p_boomer;
        private Transform p_paopao;
        private Transform p_jitui;
        private Transform p_boomwa;
        private Transform p_quickwa;
        private Transform p_xiangzi;

        public bool bInHelp;
        private float iSpeed = 0.1f;
        public int iHitDis = 25;

        public static void initPrefabs(ResManager res)
        {
            resMgr = res;
            sinker = (UnityEngine.Resources.Load("Prefabs/Res/sink") as GameObject).GetComponent<Transform>();
            boomer = (UnityEngine.Resources.Load("Prefabs/Res/boom") as GameObject).GetComponent<Transform>();
            paopao = (UnityEngine.Resources.Load("Prefabs/Res/paopao") as GameObject).GetComponent<Transform>();
            jitui = (UnityEngine.Resources.Load("Prefabs/Res/jitui") as GameObject).GetComponent<Transform>();
            boomwa = (UnityEngine.Resources.Load("Prefabs/Res/boomwa") as GameObject).GetComponent<Transform>();
            quickwa = (UnityEngine.Resources.Load("Prefabs/Res/quickwa") as GameObject).GetComponent<Transform>();
            xiangzi = (UnityEngine.Resources.Load("Prefabs/Res/xiangzi") as GameObject).GetComponent<Transform>();
        }
        
        void Start () {
            m_trans = transform;
            // Stores the position as integers at 10000 per world unit, so an x of 1.25 becomes
            // 12500.
            iPox = GameItemCs.castFloatToInt(transform.position.x * 10000);
            iPoy = GameItemCs.castFloatToInt(transform.position.y * 10000);
            mainGameManger = GameObject.Find("MainGame").GetComponent<MainGameManager>();

            p_sinker = Instantiate(sinker, transform);
            p_boomer = Instantiate(boomer, transform);
            p_paopao = Instantiate(paopao, transform);
            p_jitui = Instantiate(jitui, transform);
            p_boomwa = Instantiate(boomwa, transform);
            p_quickwa = Instantiate(quickwa, transform);
            p_xiangzi = Instantiate(xiangzi, transform);
            // Every clone is parked far off screen until createTool brings it to the origin.
            p_sinker.position = new Vector3(-1000, -1000, 0);
            p_boomer.position = new Vector3(-1000, -1000, 0);
            p_paopao.position = new Vector3(-1000, -1000, 0);
            p_jitui.position = new Vector3(-1000, -1000, 0);
            p_boomwa.position = new Vector3(-1000, -1000, 0);
            p_quickwa.position = new Vector3(-1000, -1000, 0);
            p_xiangzi.position = new Vector3(-1000, -1000, 0);
        }

        public void updateToolManager()
        {
            // The counter starts at 0, so the first call spawns at once. After doDes sets it to 1,
            // the next spawn comes when it reaches 1000, which is 999 counted ticks later, or 1500
            // for sort 3 points. The counter is frozen while a tool is shown.
            if (iRefashTimes % 1000 == 0 && iSort != 3 && iSort != 4 && iSort != 5 && tool == null)
            {
                createTool();
            }
            if (iRefashTimes % 1500 == 0 && iSort == 3 && tool == null)
            {
                createTool();
            }
            if (tool == null)
            {
                iRefashTimes++;
            }
            // Sort 7 tools never fly, so the flight step is skipped for them.
            if (iToolSort != 7)
            {
                updateByFrame();
            }
        }

        /// <summary>
        /// Fixes the tool sort and stops a sort 2 point from rolling a new one.
        /// </summary>
        public void doSetSortAndLock(int iLockSort)
        {
            bLock = true;
            iToolSort = iLockSort;
        }

        private void createTool()
        {
            // In help mode only the spawn at counter 0 happens, because doDes leaves the counter
            // at 1 or more.
            if (bInHelp && iRefashTimes != 0) return;
            if(iSort == 2 && !bLock)
            {
                // Rolls 0 to 99: below 30 gives sort 1, 30 to 59 sort 2, 60 to 74 sort 3, 75 to 89
                // sort 5, 90 to 94 sort 4, and 95 to 99 sort 6. For example, a roll of 80 gives
                // sort 5, which shows p_quickwa.
                int iTemp = random.Next() % 100;
                if(iTemp < 30)
                {
                    iToolSort = 1;
                }
                else if(iTemp < 60)
                {
                    iToolSort = 2;
                }
                else if(iTemp < 75)
                {
                    iToolSort = 3;
                }
                else if(iTemp < 90)
                {
                    iToolSort = 5;
                }
                else if(iTemp < 95)
                {
                    iToolSort = 4;
                }
                else if(iTemp < 100)
                {
                    iToolSort = 6;
                }
            }
            if (iSort == 3)
            {
                iToolSort = 7;
            }
            // Other points keep whatever iToolSort was already set. A value outside 1 to 7 leaves
            // temp null, and the dereference below then throws.
            Transform temp = null;
            if(iToolSort == 1)
            {
                temp = p_sinker;
            }
            else if(iToolSort == 2)
            {
                temp = p_boomer;
            }
            else if(iToolSort == 4)
            {
                temp = p_paopao;
            }
            else if(iToolSort == 3)
            {
                temp = p_jitui;
            }
            else if(iToolSort == 5)
            {
                temp = p_quickwa;
            }
            else if(iToolSort == 6)
            {
                temp = p_boomwa;
            }
            else if(iToolSort == 7)
            {
                // The AudioSource is added once, on the first box, as a fully 3D source heard
                // between 1 and 5 units. playSound relies on it existing.
                if (audioSource == null)
                {
                    audioSource = gameObject.AddComponent<AudioSource>();
                    audioSource.volume = 0.3f;
                    audioSource.minDistance = 1.0f;
                    audioSource.maxDistance = 5.0f;
                    audioSource.spatialBlend = 1.0f;
                }
                temp = p_xiangzi;
            }
            tool = temp.gameObject;
            if (iToolSort == 7)
            {
                tool.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                tool.transform.localPosition = new Vector3(0f, 0f, 0.1f);
            }
        }

        public void doDes(Transform eatFight, int iPlayerId = 0)
        {
            iRefashTimes = 1;
            // Sort 3 points only drop the reference, so the box child is left where it is and is
            // not flown.
            if (iSort != 3)
            {
                flyTool = tool.transform;
                this.eatFight = eatFight;
            }
            tool = null;
        }

        private void updateByFrame()
        {
            // Runs only while a taken tool is in flight. Each call moves it 0.1 world units toward
            // eatFight and lowers z by 0.05, down to -0.2.
            if (tool == null && flyTool != null)
            {
                // Within 0.1 units in xy, the tool is parked off screen and flyTool is cleared,
                // which ends the flight.
                if (Vector2.Distance(new Vector2(eatFight.position.x, eatFight.position.y), new Vector2(flyTool.position.x, flyTool.position.y)) < 0.1f)
                {
                    flyTool.position = new Vector3(-1000, -1000, 0);
                    flyTool = null;
                }
                else
                {
                    Vector3 v = (eatFight.position - flyTool.position).normalized;
                    z -= 0.05f;
                    if (z <= -0.2f)
                    {
                        z = -0.2f;
                    }
                    flyTool.position += v * iSpeed;
                    flyTool.position = new Vector3(flyTool.position.x, flyTool.position.y, z);
                }
            }
        }

        private void playSound(string name)
        {
            if (!AppDelegate.sharedApplication().bSoundEffect) return;
            audioSource.PlayOneShot(AppFacade.musicMgr.LoadAudioClip(name));
        }
    }
}
