/*
 * Drives one particle effect. doPlayByFight activates and restarts it and can arm a frame
 * countdown. Update releases it when the system stops or the countdown runs out. doDes either
 * deactivates the object when iSort is 1 or returns it to the pool, and bInEffect keeps one play
 * from being released twice.
 */
using DG.Tweening;
using UnityEngine;

namespace AlvaTix
{
    public class EffectCtr : MonoBehaviour
    {
        private ParticleSystem ss = null;
        // 默认类型:非1为pool对象
        public int iSort = 0;

        private bool bInEffect;
        private MainGameManager mainGameManager;
        public string iKey;
        private Fight fight;
        private int iAutoDisTimes = 0;
        // Use this for initialization
        void Start()
        {
            ss = GetComponent<ParticleSystem>();
            mainGameManager = GameObject.Find("MainGame").GetComponent<MainGameManager>();
        }

        // Update is called once per frame
        void Update()
        {
            // Depends on ss having been set by Start or doPlayByFight.
            if (ss.isStopped)
            {
                doDes();
            }
            else
            {
                if (iAutoDisTimes > 0)
                {
                    iAutoDisTimes--;
                    if (iAutoDisTimes == 0)
                    {
                        doDes();
                    }
                }
            }
        }

        public void doPlayByFight(Fight fight, string iKey,bool bDesAuto = false,int time = 60)
        {
            // Fetched again because doPlayByFight can run before Start.
            ss = GetComponent<ParticleSystem>();
            this.fight = fight;
            this.iKey = iKey;
            gameObject.SetActive(true);
            bInEffect = true;
            // Advances the system by 0.01 s before playing.
            ss.Simulate(0.01f);

            ss.Play();
            iAutoDisTimes = 0;
            if (bDesAuto)
            {
                // time counts frames, 60 by default.
                iAutoDisTimes = time;
            }
        }

        public void doDes()
        {
            // Update calls this every frame once the system stops, so the flag makes later calls
            // do nothing.
            if (!bInEffect)
                return;
            if (iSort == 1)
            {
                gameObject.SetActive(false);
            }
            else
            {
                if (gameObject != null)
                    AppFacade.panelMgr.doDesPoolGameObject(gameObject);
            }

            bInEffect = false;
        }
    }
}
