/*
 * Drives a player's overhead UI: a health bar with tick marks, an optional mount bar, a building
 * level badge and a row of counter icons, plus a separate QiziCs component. init must run first,
 * because it caches the child Transforms that every other method uses and resets the UI to its
 * non-building state. initBuildHp stores iLv, and initHpUi reads iLv later to tint its ticks, so
 * the order of these two calls decides the tick colour. QiziCs keeps a fixed-point position, an
 * animator and the Fight that holds it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class PlayerUiCs : MonoBehaviour
    {
        /// <summary>
        /// Palette indexed by building level 0 to 5, where index 0 is opaque black and is what init
        /// applies to HpBlackBg. A level outside 0..5 makes the indexing in initBuildHp and
        /// initHpUi throw IndexOutOfRangeException.
        /// </summary>
        public static Color[] arrColor = new Color[]
        {
            new Color(0f, 0f, 0f, 1f),
            new Color(0.3019608f, 0.36862746f, 0.43137255f, 1f),
            new Color(0.1764706f, 0.41568628f, 0.12156863f, 1f),
            new Color(0.18431373f, 0.4117647f, 0.60784316f, 1f),
            new Color(0.33333334f, 0.18431373f, 0.47843137f, 1f),
            new Color(0.4745098f, 0.25882354f, 0.12941177f, 1f)
        };

        private Transform m_trans;
        private Transform hp;
        private Transform hpKeduBg;
        private Transform mountHp;
        private Transform mountHpBg;
        private Transform mountHpBlackBg;
        private Transform mountKeduBg;
        private Transform zidan;
        private Transform shitou;
        private Transform langzhua;
        private Transform buildKuang;
        private Transform buildLv;
        private Transform[] arrHuo;
        private Transform blackBg;
        private Transform huo;
        /// <summary>
        /// init resets this to 0 and initBuildHp sets it; it picks the arrColor entry for the black
        /// background and the health ticks.
        /// </summary>
        private int iLv;

        /// <summary>
        /// Transform.Find returns null for a missing child, and the next SetActive or GetComponent
        /// call then throws, so the prefab needs every child named here. Afterwards the name is
        /// shown, and the level badge, huo icons, res and buff slots and all three weapon groups
        /// are hidden through chgWeaponBySort(0, 0).
        /// </summary>
        public void init()
        {
            iLv = 0;
            buildKuang = transform.Find("buildKuang");
            buildLv = transform.Find("buildLv");
            blackBg = transform.Find("HpBlackBg");
            blackBg.GetComponent<Image>().color = arrColor[0];
            buildKuang.gameObject.SetActive(false);
            buildLv.gameObject.SetActive(false);
            hp = transform.Find("Hp");
            hpKeduBg = transform.Find("HpKeduBg");
            mountHp = transform.Find("carHp");
            mountHpBg = transform.Find("carHpBg");
            mountHpBlackBg = transform.Find("carHpBlackBg");
            mountKeduBg = transform.Find("carKeduBg");
            huo = transform.Find("Huo");
            transform.Find("Hp").GetComponent<Image>().fillAmount = 1f;
            transform.Find("Hp").GetComponent<Image>().fillAmount = 1f;
            transform.Find("res1").gameObject.SetActive(false);
            transform.Find("res2").gameObject.SetActive(false);
            transform.Find("res3").gameObject.SetActive(false);
            transform.Find("buff1").gameObject.SetActive(false);
            transform.Find("buff2").gameObject.SetActive(false);
            transform.Find("buff3").gameObject.SetActive(false);
            transform.Find("name").gameObject.SetActive(true);
            huo.gameObject.SetActive(false);
            zidan = transform.Find("zidan");
            shitou = transform.Find("shitou");
            langzhua = transform.Find("langzhua");
            chgWeaponBySort(0, 0);
        }

        /// <summary>
        /// Switches to building mode: hides the name and shows the first iHuoLv of the three huo
        /// icons. It marks level iLv by showing only buildkuang&lt;iLv&gt; and lvKuang&lt;iLv&gt;.
        /// Level 0 shows no buildkuang, because those are numbered 1 to 5. The saved iLv also sets
        /// the colour of later initHpUi ticks.
        /// </summary>
        public void initBuildHp(int iLv, int iHuoLv)
        {
            huo.gameObject.SetActive(true);
            for (int i = 0; i < 3; i++)
            {
                huo.transform.Find("huo" + (i + 1)).gameObject.SetActive(i < iHuoLv);
            }
            transform.Find("name").gameObject.SetActive(false);
            this.iLv = iLv;
            buildKuang.gameObject.SetActive(true);
            buildLv.gameObject.SetActive(true);
            // Every frame is hidden first, so a repeat call with another level leaves only one
            // visible.
            for (int i = 0; i < 5; i++)
            {
                buildKuang.Find("buildkuang" + (i + 1)).gameObject.SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                buildLv.Find("lvKuang" + i).gameObject.SetActive(false);
            }
            if (iLv != 0)
            {
                buildKuang.Find("buildkuang" + iLv).gameObject.SetActive(true);
            }
            blackBg.GetComponent<Image>().color = arrColor[iLv];
            buildLv.Find("lvKuang" + iLv).gameObject.SetActive(true);
            buildLv.Find("lv").GetComponent<Text>().text = iLv.ToString();
        }

        /// <summary>
        /// Places one tick per full 200 hit points across a bar 70 units wide that starts at x =
        /// -35. Tick objects are reused by name, and the prefab is loaded only when one is missing.
        /// Example: iHp = 1000 gives 5 ticks spaced 70 / 5 = 14, at x = -21, -7, 7, 21 and 35. iHp
        /// below 200 gives no ticks, and 1199 still gives 5 because of integer division.
        /// </summary>
        public void initHpUi(int iHp)
        {
            int keduCount = iHp / 200;
            int keduSpace = keduCount > 0 ? 70 / keduCount : 0;
            // Ticks left over from an earlier, larger hit-point value would otherwise stay
            // visible.
            for (int i = 0; i < hpKeduBg.childCount; i++)
            {
                hpKeduBg.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < keduCount; i++)
            {
                // Every fourth tick (i = 4, 8, ...) is big. Big ticks are keyed by i / 4 and small
                // ones by i, so each series keeps its own names, and index 0 always stays small.
                if (i % 4 == 0 && i != 0)
                {
                    Transform kedu = hpKeduBg.Find("hp_kedu_big_" + (i / 4));
                    if (kedu == null)
                    {
                        kedu = AppFacade.panelMgr.InitUIPrefebByName("kedu_big", hpKeduBg).transform;
                        kedu.name = "hp_kedu_big_" + (i / 4);
                    }
                    else
                    {
                        kedu.gameObject.SetActive(true);
                    }
                    kedu.localPosition = new Vector3(-35 + (i + 1) * keduSpace, 40.1f, 0f);
                    // Uses whatever iLv held when this method was called.
                    kedu.GetComponent<Image>().color = arrColor[iLv];
                }
                else
                {
                    Transform kedu = hpKeduBg.Find("hp_kedu_sml_" + i);
                    if (kedu == null)
                    {
                        kedu = AppFacade.panelMgr.InitUIPrefebByName("kedu_sml", hpKeduBg).transform;
                        kedu.name = "hp_kedu_sml_" + i;
                    }
                    else
                    {
                        kedu.gameObject.SetActive(true);
                    }
                    kedu.localPosition = new Vector3(-35 + (i + 1) * keduSpace, 41.39f, 0f);
                    kedu.GetComponent<Image>().color = arrColor[iLv];
                }
            }
        }

        /// <summary>
        /// Makes the four mount bar objects visible, then lays out ticks the same way as initHpUi,
        /// using the mounthp_ names and their own heights. The tick colour is left unchanged.
        /// </summary>
        public void initMountHpUi(int iHp)
        {
            mountHp.gameObject.SetActive(true);
            mountHpBg.gameObject.SetActive(true);
            mountHpBlackBg.gameObject.SetActive(true);
            mountKeduBg.gameObject.SetActive(true);
            for (int i = 0; i < mountKeduBg.childCount; i++)
            {
                mountKeduBg.GetChild(i).gameObject.SetActive(false);
            }
            int keduCount = iHp / 200;
            int keduSpace = keduCount > 0 ? 70 / keduCount : 0;
            for (int i = 0; i < keduCount; i++)
            {
                if (i % 4 == 0 && i != 0)
                {
                    Transform kedu = mountKeduBg.Find("mounthp_kedu_big_" + (i / 4));
                    if (kedu == null)
                    {
                        kedu = AppFacade.panelMgr.InitUIPrefebByName("kedu_big", mountKeduBg).transform;
                        kedu.name = "mounthp_kedu_big_" + (i / 4);
                    }
                    else
                    {
                        kedu.gameObject.SetActive(true);
                    }
                    kedu.transform.localPosition = new Vector3(-35 + (i + 1) * keduSpace, 48.6f, 0f);
                }
                else
                {
                    Transform kedu = mountKeduBg.Find("mounthp_kedu_sml_" + i);
                    if (kedu == null)
                    {
                        kedu = AppFacade.panelMgr.InitUIPrefebByName("kedu_sml", mountKeduBg).transform;
                        kedu.name = "mounthp_kedu_sml_" + i;
                    }
                    else
                    {
                        kedu.gameObject.SetActive(true);
                    }
                    kedu.transform.localPosition = new Vector3(-35 + (i + 1) * keduSpace, 49.89f, 0f);
                }
            }
        }

        /// <summary>
        /// Ticks stay under mountKeduBg and are reused by the next initMountHpUi.
        /// </summary>
        public void hideMountHpUi()
        {
            mountHp.gameObject.SetActive(false);
            mountHpBg.gameObject.SetActive(false);
            mountHpBlackBg.gameObject.SetActive(false);
            mountKeduBg.gameObject.SetActive(false);
        }

        public void updateHpHealth()
        {
        }

        public void updateMountHpHealth()
        {
        }

        /// <summary>
        /// sort picks the visible group: 0 hides all three, 1 shows the first inumber of six zidan
        /// icons, 2 the first inumber of five shitou icons, and 3 the langzhua group. Any other
        /// sort leaves the display as it was.
        /// </summary>
        public void chgWeaponBySort(int sort, int inumber)
        {
            if (sort == 0)
            {
                zidan.gameObject.SetActive(false);
                shitou.gameObject.SetActive(false);
                langzhua.gameObject.SetActive(false);
            }
            else if (sort == 1)
            {
                zidan.gameObject.SetActive(true);
                shitou.gameObject.SetActive(false);
                langzhua.gameObject.SetActive(false);
                for (int i = 0; i < 6; i++)
                {
                    zidan.Find("zidan" + (i + 1)).gameObject.SetActive(i < inumber);
                }
            }
            else if (sort == 2)
            {
                zidan.gameObject.SetActive(false);
                shitou.gameObject.SetActive(true);
                langzhua.gameObject.SetActive(false);
                for (int i = 0; i < 5; i++)
                {
                    shitou.Find("shitou" + (i + 1)).gameObject.SetActive(i < inumber);
                }
            }
            else if (sort == 3)
            {
                zidan.gameObject.SetActive(false);
                shitou.gameObject.SetActive(false);
                langzhua.gameObject.SetActive(true);
                // Each langzhua slot counts two units. Slot i is full when inumber is at least 2i
                // + 2, and shows its _1 half icon when inumber equals 2i + 1. Example: inumber = 3
                // makes slot 0 full, slot 1 half and slots 2 to 4 hidden.
                for (int i = 0; i < 5; i++)
                {
                    Transform full = langzhua.Find("langzhua" + (i + 1));
                    Transform half = langzhua.Find("langzhua" + (i + 1) + "_1");
                    if (i * 2 + 1 < inumber)
                    {
                        full.gameObject.SetActive(true);
                        half.gameObject.SetActive(false);
                    }
                    else if (i * 2 < inumber)
                    {
                        half.gameObject.SetActive(true);
                        full.gameObject.SetActive(false);
                    }
                    else
                    {
                        full.gameObject.SetActive(false);
                        half.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public class QiziCs : MonoBehaviour
    {
        public int iPosX;
        public int iPosY;
        public Vector3 iRealPosition;
        public bool bCatch;
        private Animator animator;
        public Fight bCather;

        /// <summary>
        /// chgAnim uses this Animator, which comes from the child named Qizi.
        /// </summary>
        private void Awake()
        {
            animator = transform.Find("Qizi").GetComponent<Animator>();
        }

        /// <summary>
        /// Positions arrive scaled by 10000, so 15000, -5000 becomes (1.5, -0.5, 0). bCatch is
        /// cleared here, while bCather keeps its previous value.
        /// </summary>
        public void initQizi(int iPosX, int iPosY)
        {
            this.iPosX = iPosX;
            this.iPosY = iPosY;
            iRealPosition = new Vector3(this.iPosX / 10000f, this.iPosY / 10000f, 0f);
            bCatch = false;
        }

        public void chgAnim(string s)
        {
            animator.Play(s);
        }

        public void doBeCatch(Fight fight)
        {
            // doBeCatch and doBeDrop set the flag and the holder together.
            bCatch = true;
            bCather = fight;
        }

        public void doBeDrop()
        {
            bCatch = false;
            bCather = null;
        }
    }
}
