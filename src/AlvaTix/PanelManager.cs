/*
 * Loads Unity prefabs, skin textures and icon sprites into static tables, keeps pools of pre-built
 * GameObjects keyed by name, and hands out instances by that name. Start builds the panel and item
 * name lists. initPrefabs then fills the prefab cache once, taking those panels and items from
 * asset bundle files in persistent data or from Resources. initPool parks a few instances of each
 * pooled name off-screen under a given parent. InitUIPrefebByName takes from a pool first and
 * otherwise instantiates from the cache or Resources, renaming the object to the requested name.
 * doDesPoolGameObject later uses that name to return the object to its pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
namespace AlvaTix
{ 
public class PanelManager : Manager
{
    /// <summary>
    /// Resolved lazily by the Parent property and read only by ClosePanel; initPool's parameter of
    /// the same name shadows this field and never sets it.
    /// </summary>
    private Transform parent;                 //面板管理的父节点
    /// <summary>
    /// Shared by all instances. Keys are Resources paths with the leading "Prefabs/" dropped (for
    /// example "Num/num0"), or bare panel and item names for bundle-loaded entries. A value can be
    /// null when Resources.Load finds nothing, because the key is added anyway.
    /// </summary>
    public static Dictionary<string,GameObject> arrLoadedPrfabs;
    /// <summary>
    /// Each key is also the name given to every object handed out for it, which is how
    /// doDesPoolGameObject finds the list to return an object to. Lists are used front-first by
    /// InitUIPrefebByName.
    /// </summary>
    public Dictionary<string, List<GameObject>> arrPoolInfo;
    /// <summary>
    /// True only while initPool is filling the pools, so InitUIPrefebByName always instantiates
    /// fresh objects then instead of taking from a pool.
    /// </summary>
    public bool bInitPool = false;
    public static Texture moxing1, moxing2, moxing3, moxing4, moxing5;
    public static Texture[] arrTexture = null;
    /// <summary>
    /// Sized for 13 pairs: index i*2 holds the "_lan" icon and i*2+1 the "_lv" icon for entry i+1.
    /// </summary>
    public static Sprite[] arrSprite = null;
    /// <summary>
    /// Parent given to the last initPool call; objects returned by doDesPoolGameObject are moved
    /// back under it.
    /// </summary>
    public Transform tempParent;
    /// <summary>
    /// Thirteen lists, where list i holds the skin textures for UnlockCs id i+1; list 6 holds two
    /// textures per skin.
    /// </summary>
    public static List<List<Texture>> arrSkinTexture;
    /// <summary>
    /// Builds the name lists that GetArrGameObject and AddABResouce search. initPrefabs reaches
    /// AddABResouce, which loops over arrPanelName and so needs these lists to exist first.
    /// </summary>
    private void Start()
    {
        WriteABDic();
    }

    void Update()
    {
    }

    /// <summary>
    /// Does its work only while arrLoadedPrfabs is null, so later calls do nothing and the cache
    /// stays shared across instances and scenes. Dictionary.Add throws on a duplicate key, and the
    /// guard keeps these fixed keys from being added twice.
    /// </summary>
    public static void initPrefabs()
    {
        if (arrLoadedPrfabs == null)
        {
            // Runs before the skin loop below, which reads UnlockCs.arrUnlockCs entries 1 through
            // 13.
            UnlockCs.GetUnlockCsByIdSelf(1);
            arrLoadedPrfabs = new Dictionary<string, GameObject>();
            //数字模型
            arrLoadedPrfabs.Add("Num/num0", Resources.Load("Prefabs/Num/num0") as GameObject);
            // Resources paths are relative to a Resources folder; a missing asset gives null, and
            // the "as GameObject" cast keeps it null instead of throwing.
            arrLoadedPrfabs.Add("Num/num1", Resources.Load("Prefabs/Num/num1") as GameObject);
            arrLoadedPrfabs.Add("Num/num2", Resources.Load("Prefabs/Num/num2") as GameObject);
            arrLoadedPrfabs.Add("Num/num3", Resources.Load("Prefabs/Num/num3") as GameObject);
            arrLoadedPrfabs.Add("Num/num4", Resources.Load("Prefabs/Num/num4") as GameObject);
            arrLoadedPrfabs.Add("Num/num5", Resources.Load("Prefabs/Num/num5") as GameObject);
            arrLoadedPrfabs.Add("Num/num6", Resources.Load("Prefabs/Num/num6") as GameObject);
            arrLoadedPrfabs.Add("Num/num7", Resources.Load("Prefabs/Num/num7") as GameObject);
            arrLoadedPrfabs.Add("Num/num8", Resources.Load("Prefabs/Num/num8") as GameObject);
            arrLoadedPrfabs.Add("Num/num9", Resources.Load("Prefabs/Num/num9") as GameObject);

            //小怪显示的图片
            for (int i = 4; i < 21; ++i)
            {
                // Covers 4 through 20, which is 17 keys such as "UI/Conbar/4".
                arrLoadedPrfabs.Add("UI/Conbar/" + i, Resources.Load("Prefabs/UI/Conbar/" + i) as GameObject);
            }

            for (int i = 50; i < 83; ++i)
            {
                // Covers 50 through 82, which is 33 more keys; numbers 21 to 49 get no entry.
                arrLoadedPrfabs.Add("UI/Conbar/" + i, Resources.Load("Prefabs/UI/Conbar/" + i) as GameObject);
            }

            //建筑
            arrLoadedPrfabs.Add("Building/ArrowTower", Resources.Load("Prefabs/Building/ArrowTower") as GameObject);
            arrLoadedPrfabs.Add("Building/Boom", Resources.Load("Prefabs/Building/Boom") as GameObject);
            arrLoadedPrfabs.Add("Building/buildIcon", Resources.Load("Prefabs/Building/buildIcon") as GameObject);
            arrLoadedPrfabs.Add("Building/buildIconPc", Resources.Load("Prefabs/Building/buildIconPc") as GameObject);
            arrLoadedPrfabs.Add("Building/CanonTower", Resources.Load("Prefabs/Building/CanonTower") as GameObject);
            arrLoadedPrfabs.Add("Building/Farm", Resources.Load("Prefabs/Building/Farm") as GameObject);
            arrLoadedPrfabs.Add("Building/Hospital", Resources.Load("Prefabs/Building/Hospital") as GameObject);
            arrLoadedPrfabs.Add("Building/Juma1", Resources.Load("Prefabs/Building/Juma1") as GameObject);
            arrLoadedPrfabs.Add("Building/KongStone", Resources.Load("Prefabs/Building/KongStone") as GameObject);
            arrLoadedPrfabs.Add("Building/mine", Resources.Load("Prefabs/Building/mine") as GameObject);
            arrLoadedPrfabs.Add("Building/Mutouren", Resources.Load("Prefabs/Building/Mutouren") as GameObject);
            arrLoadedPrfabs.Add("Building/Pig", Resources.Load("Prefabs/Building/Pig") as GameObject);
            arrLoadedPrfabs.Add("Building/playerIcon", Resources.Load("Prefabs/Building/playerIcon") as GameObject);
            arrLoadedPrfabs.Add("Building/qibaofu", Resources.Load("Prefabs/Building/qibaofu") as GameObject);
            arrLoadedPrfabs.Add("Building/Shadow", Resources.Load("Prefabs/Building/Shadow") as GameObject);
            arrLoadedPrfabs.Add("Building/Shadow2", Resources.Load("Prefabs/Building/Shadow2") as GameObject);
            arrLoadedPrfabs.Add("Building/Shitouren", Resources.Load("Prefabs/Building/Shitouren") as GameObject);
            arrLoadedPrfabs.Add("Building/Shuijing1", Resources.Load("Prefabs/Building/Shuijing1") as GameObject);
            arrLoadedPrfabs.Add("Building/Shuijing2", Resources.Load("Prefabs/Building/Shuijing2") as GameObject);
            arrLoadedPrfabs.Add("Building/Straw", Resources.Load("Prefabs/Building/Straw") as GameObject);
            arrLoadedPrfabs.Add("Building/TempBuild", Resources.Load("Prefabs/Building/TempBuild") as GameObject);
            arrLoadedPrfabs.Add("Building/Thorn", Resources.Load("Prefabs/Building/Thorn") as GameObject);
            arrLoadedPrfabs.Add("Building/Trap", Resources.Load("Prefabs/Building/Trap") as GameObject);
            arrLoadedPrfabs.Add("Building/Tree1", Resources.Load("Prefabs/Building/Tree1") as GameObject);
            arrLoadedPrfabs.Add("Building/Tree2", Resources.Load("Prefabs/Building/Tree2") as GameObject);
            arrLoadedPrfabs.Add("Building/Tree3", Resources.Load("Prefabs/Building/Tree3") as GameObject);
            arrLoadedPrfabs.Add("Building/village", Resources.Load("Prefabs/Building/village") as GameObject);
            arrLoadedPrfabs.Add("Building/warning", Resources.Load("Prefabs/Building/warning") as GameObject);

            //建筑怪物
            arrLoadedPrfabs.Add("Building/Archer", Resources.Load("Prefabs/Building/Archer") as GameObject);
            arrLoadedPrfabs.Add("Building/Warrior", Resources.Load("Prefabs/Building/Warrior") as GameObject);
            arrLoadedPrfabs.Add("Building/Pastor", Resources.Load("Prefabs/Building/Pastor") as GameObject);
            //人物

            arrLoadedPrfabs.Add("Role/Man", Resources.Load("Prefabs/Role/Man") as GameObject);
            arrLoadedPrfabs.Add("Role/Lucy", Resources.Load("Prefabs/Role/Lucy") as GameObject);
            arrLoadedPrfabs.Add("Role/Dodo", Resources.Load("Prefabs/Role/Dodo") as GameObject);
            arrLoadedPrfabs.Add("Role/CowBoy", Resources.Load("Prefabs/Role/CowBoy") as GameObject);
            arrLoadedPrfabs.Add("Role/Ninja", Resources.Load("Prefabs/Role/Ninja") as GameObject);
            arrLoadedPrfabs.Add("Role/Kong", Resources.Load("Prefabs/Role/Kong") as GameObject);
            arrLoadedPrfabs.Add("Role/Farmer", Resources.Load("Prefabs/Role/Farmer") as GameObject);
            arrLoadedPrfabs.Add("Role/Lieshou", Resources.Load("Prefabs/Role/Lieshou") as GameObject);
            arrLoadedPrfabs.Add("Role/Longqi", Resources.Load("Prefabs/Role/Longqi") as GameObject);
            arrLoadedPrfabs.Add("Role/Wuyi", Resources.Load("Prefabs/Role/Wuyi") as GameObject);
            arrLoadedPrfabs.Add("Role/Commander", Resources.Load("Prefabs/Role/Commander") as GameObject);

            //SML
            arrLoadedPrfabs.Add("Mogu/MouguHong", Resources.Load("Prefabs/Mogu/MouguHong") as GameObject);
            arrLoadedPrfabs.Add("Mogu/MouguLv", Resources.Load("Prefabs/Mogu/MouguLv") as GameObject);
            arrLoadedPrfabs.Add("Mogu/MouguHuang", Resources.Load("Prefabs/Mogu/MouguHuang") as GameObject);
            arrTexture = new Texture[20];
            arrSprite = new Sprite[26];
            moxing1 = Resources.Load("model/Farmer/nongfu", typeof(Texture)) as Texture;
            moxing2 = Resources.Load("model/Wolf/langren_1", typeof(Texture)) as Texture;
            moxing3 = Resources.Load("model/Magic/fashi01", typeof(Texture)) as Texture;
            moxing4 = Resources.Load("model/Magic/yanmo", typeof(Texture)) as Texture;
            moxing5 = Resources.Load("Resources/Skin/buildskin/buildSkin_tex_13_4_4", typeof(Texture)) as Texture;
            arrSkinTexture = new List<List<Texture>>();
            // i runs 0 to 12 for UnlockCs ids 1 to 13, and each id gets one texture per entry in
            // its arrSkins. For example, i=0 and j=0 loads "Skin/skin_tex_1_1". A missing file
            // adds null, which keeps list positions aligned with skin indices.
            for (int i = 0; i < 13; ++i)
            {
                List<Texture> arrTexList = new List<Texture>();
                for (int j = 0; j < UnlockCs.arrUnlockCs[i + 1].arrSkins.Length; ++j)
                {
                    Texture tmpTex = Resources.Load("Skin/skin_tex_" + (i + 1) + "_" + (j + 1), typeof(Texture)) as Texture;
                    arrTexList.Add(tmpTex);
                    // For id 7 each main texture is followed by its "_1" variant. With j=0 the
                    // list gets "skin_tex_7_1" and then "skin_tex_7_1_1", so this list has twice
                    // as many entries as arrSkins and the main textures sit at even positions.
                    if (i == 6)
                    {
                        //阿星士兵有黄色尘土
                        Texture tmpTex2 = Resources.Load("Skin/skin_tex_" + (i + 1) + "_" + (j + 1) + "_1", typeof(Texture)) as Texture;
                        arrTexList.Add(tmpTex2);
                    }
                }
                arrSkinTexture.Add(arrTexList);
            }

            // At i=12 the writes go to indices 24 and 25, which fills all 26 slots of arrSprite.
            for(int i=0;i<13;++i)
            {
                arrSprite[i * 2] = Resources.Load("images/UI/sml_icon_" + (i + 1) + "_lan", typeof(Sprite)) as Sprite;
                arrSprite[i * 2 + 1] = Resources.Load("images/UI/sml_icon_" + (i + 1) + "_lv", typeof(Sprite)) as Sprite;
            }

            // Must come after the dictionary is created because it adds the bundle panels and
            // items into it.
            AddABResouce();
        }
    }

    //初始化 对象池

    public void initPool(Transform parent)
    {
        // Kept so that objects returned later go back under the same parent that the pools were
        // built under.
        tempParent = parent;
        bInitPool = true;
        // Reusing the dictionary keeps one instance across calls. Clear only drops the lists, and
        // objects still in them are not destroyed here; desPool is the method that destroys them.
        if (arrPoolInfo == null)
        {
            arrPoolInfo = new Dictionary<string, List<GameObject>>();
        }
        else
        {
            arrPoolInfo.Clear();
        }

        // One pool of five per distinct building path; the ContainsKey check skips a path that a
        // second BuildInfo shares.
        foreach (BuildInfo bi in BuildInfo.arrBuildInfo.Values)
        {
            if (!arrPoolInfo.ContainsKey(bi.path))
            {
                List<GameObject> lst = new List<GameObject>();
                for (int i = 0; i < 5; ++i)
                {
                    // InitUIPrefebByName returns null when no prefab is found, and the position
                    // assignment on the next line would then throw a NullReferenceException and
                    // stop the rest of the fill.
                    GameObject go = InitUIPrefebByName(bi.path, parent);
                    // Parks the object far off-screen. The object stays active, and this is the
                    // same spot doDesPoolGameObject uses for returned objects.
                    go.transform.position = new Vector3(-1000, -1000, 0);
                    lst.Add(go);
                }
                arrPoolInfo.Add(bi.path, lst);
            }
        }

        //玩家头像
        List<GameObject> playerUiPool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/PlayerUI", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            playerUiPool.Add(go);
        }
        // The fixed keys from here on use Add without a ContainsKey check, so a building or weapon
        // path equal to one of them makes Add throw an ArgumentException.
        arrPoolInfo.Add("Role/PlayerUI", playerUiPool);

        //光
        List<GameObject> pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_qibaofu", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_qibaofu", pool);

        //滚动火炮
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_fangun", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_fangun", pool);

        //云
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_yun", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_yun", pool);

        //减速
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_jiansu", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_jiansu", pool);

        //回血
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_huixue", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_huixue", pool);

        //钩子
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_Langzhua", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_Langzhua", pool);

        //破坏火焰
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_Jianzao", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_Jianzao", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_Jianzao1", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_Jianzao1", pool);

        //跳跃
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_Jump2", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_Jump2", pool);

        //狂暴
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_kuangbao", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_kuangbao", pool);

        //盾牌
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_dun", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_dun", pool);

        //冲锋
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_chongci", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_chongci", pool);

        // Weapon pools are filled after the effect pools and skip any path already pooled, for
        // example a path shared with a building. Unlike the other pools, their objects are also
        // deactivated; InitUIPrefebByName turns them back on when it hands one out.
        foreach (Weapon wp in Weapon.arrWeapon.Values)
        {
            if (!arrPoolInfo.ContainsKey(wp.path))
            {
                List<GameObject> lst = new List<GameObject>();
                for (int i = 0; i < 5; ++i)
                {
                    GameObject go = InitUIPrefebByName(wp.path, parent);
                    go.transform.position = new Vector3(-1000, -1000, 0);
                    go.gameObject.SetActive(false);
                    lst.Add(go);
                }
                arrPoolInfo.Add(wp.path, lst);
            }
        }

        //炸弹警告符号
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/ExplodeWarning", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/ExplodeWarning", pool);

        //炸弹爆炸
        pool = new List<GameObject>();
        for (int i = 0; i < 5; ++i)
        {
            GameObject go = InitUIPrefebByName("Effect/P_Explode", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Effect/P_Explode", pool);
        //组队 领主
        pool = new List<GameObject>();
        // The "Role/SmlPlayer" pool gets ten objects, and each role pool after it gets three.
        for (int i = 0; i < 10; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/SmlPlayer", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/SmlPlayer", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Man", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Man", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Lucy", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Lucy", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Dodo", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Dodo", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/CowBoy", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/CowBoy", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Ninja", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Ninja", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Kong", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Kong", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Farmer", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Farmer", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Lieshou", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Lieshou", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Longqi", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Longqi", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Wuyi", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Wuyi", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/GcShi", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/GcShi", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Magic", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Magic", pool);
        pool = new List<GameObject>();
        for (int i = 0; i < 3; ++i)
        {
            GameObject go = InitUIPrefebByName("Role/Commander", parent);
            go.transform.position = new Vector3(-1000, -1000, 0);
            pool.Add(go);
        }
        arrPoolInfo.Add("Role/Commander", pool);

        // Reached only if every step above succeeds. An exception partway through leaves the flag
        // true, so later InitUIPrefebByName calls keep instantiating instead of drawing from the
        // pools.
        bInitPool = false;
    }
   
    public void desPool()
    {
        // Destroys only objects currently sitting in the pools; objects handed out and not
        // returned are left alone. It needs initPool to have run first, because arrPoolInfo is
        // null before that.
        foreach (KeyValuePair<string, List<GameObject>> kv in arrPoolInfo)
        {
            List<GameObject> tmpList = kv.Value;
            for (int i = tmpList.Count - 1; i >= 0; --i)
            {
                Destroy(tmpList[i]);
            }
            tmpList.Clear();
        }
        arrPoolInfo.Clear();
    }
    //重复使用
    public void doDesPoolGameObject(GameObject go)
    {
        // Looks the pool up by the object's name, which InitUIPrefebByName set to the pool key.
        // There is no duplicate check, so returning the same object twice puts it in the list
        // twice and it can later be handed out twice. The object stays active and is only moved
        // off-screen.
        go.transform.position = new Vector3(-1000, -1000, 0);
        if (arrPoolInfo.ContainsKey(go.name))
        {
            arrPoolInfo[go.name].Add(go);
            go.transform.SetParent(tempParent);
            // Resets child parts by name fragment. A name containing "YunshiTa" skips the second
            // branch even though it also contains "Yunshi". A missing child makes Find return
            // null, and the SetActive call then throws.
            if (go.name.Contains("Zhanche"))
            {
                go.transform.Find("effect").gameObject.SetActive(false);
            }
            else if (go.name.Contains("Yunshi") && !go.name.Contains("YunshiTa"))
            {
                go.transform.Find("img").gameObject.SetActive(false);
            }
            else if (go.name.Contains("Dapaozidan"))
            {
                go.transform.Find("img").gameObject.SetActive(false);
            }

         }
        else
        {
            if (go != null)
            {
                // Objects whose name has no pool are destroyed, so anything not created through a
                // pooled key cannot be reused.
                Destroy(go);
            }
        }
    }
    /// <summary>
    /// A destroyed Transform compares equal to null through Unity's overloaded equality. After a
    /// scene change this property therefore searches again for the object tagged "GuiCamera". It
    /// stays null if no such object exists.
    /// </summary>
    Transform Parent
    {
        get
        {
            if (parent == null)
            {
                //如果从别的场景回来，搜索新的场景
                GameObject gui = GameObject.FindWithTag("GuiCamera");
                if (gui != null)
                {
                    parent = gui.transform;
                }
            }
            return parent;
        }
    }

    /// <summary>
    /// Appends "Panel", so "Mail" looks for a child named "MailPanel". Transform.Find with a plain
    /// name searches only direct children of Parent. The panel is destroyed rather than pooled, and
    /// nothing happens when the child is missing.
    /// </summary>
    public void ClosePanel(string name)
    {
        string panelName = name + "Panel";
        Transform trans = Parent.Find(panelName);
        if (trans == null) { return; }
        Destroy(trans.gameObject);
    }

    //预制体初始化
    public GameObject InitUIPrefebByName(string sName, Transform parent)
    {
        // Places the object at local position zero under the parent and leaves its layer
        // unchanged.
        return InitUIPrefebByName(sName, parent, new Vector3(0, 0, 0));
    }

    public GameObject InitUIPrefebByName(string sName, Transform parent, Vector3 pos, int iLayer = -1)
    {

        GameObject trans = null;
        // Takes from a pool only when no fill is running, the pools exist and the name has a list.
        // An empty list leaves trans null, so the code below instantiates a new object instead.
        if (!bInitPool && arrPoolInfo != null && arrPoolInfo.ContainsKey(sName))
        {
            List<GameObject> tmpLst = arrPoolInfo[sName];
            if (tmpLst.Count > 0)
            {
                trans = tmpLst[0];
                tmpLst.Remove(trans);
            }
        }
        if (trans == null)
        {
            //创建克隆体
            GameObject prefab;
            // A cached null for a bundle panel or item name gets one more load through
            // GetArrGameObject on each request. A successful load is written back to the cache so
            // later requests do not repeat it.
            if (arrLoadedPrfabs != null && arrLoadedPrfabs.ContainsKey(sName))
            {
                prefab = arrLoadedPrfabs[sName];
                if (prefab == null && (arrPanelName.Contains(sName) || arrPanelItemName.Contains(sName)))
                {
                    GameObject tmpPrefab = GetArrGameObject(sName);
                    Debug.LogError("添加" + sName);
                    if (tmpPrefab != null)
                    {
                        prefab = tmpPrefab;
                        arrLoadedPrfabs[sName] = tmpPrefab;
                        Debug.LogError("重新添加完成" + sName);
                    }
                }
            }
            else
            {
                // A name with no cache entry is loaded from "Prefabs/" plus the name on every miss
                // and is not added to the cache. For bundle names this path differs from the
                // ABPanel path that GetArrGameObject uses.
                prefab = Resources.Load("Prefabs/" + sName) as GameObject;
            }
            if (prefab == null)
            {
                Debug.LogError("没有找到prefab" + sName);
                // Callers receive null here, and initPool does not check for it.
                return null;
            }
            // Instantiates with the prefab's own rotation. After SetParent, localPosition is
            // overwritten with pos, so pos ends up relative to the parent. For example, pos
            // (1,2,0) under an unrotated, unscaled parent at (10,0,0) lands at world (11,2,0).
            trans = UnityEngine.Object.Instantiate(prefab, pos, prefab.transform.rotation) as GameObject;
            if (iLayer != -1)
                trans.layer = iLayer;
            if (parent != null)
            {
                trans.transform.SetParent(parent);
            }

            // Index 0 of GetComponents<Transform> is the object's own Transform; the scale is then
            // forced back to one after parenting.
            Transform tmpTran = trans.GetComponents<Transform>()[0];
            tmpTran.localPosition = pos;
            tmpTran.localScale = new Vector3(1, 1, 1);
            prefab = null;
        }
        else
        {
            if (parent != null)
            {
                trans.transform.SetParent(parent);
            }
            Transform tmpTran = trans.GetComponents<Transform>()[0];
            tmpTran.localPosition = pos;
            tmpTran.localScale = new Vector3(1, 1, 1);
        }
        // Renaming replaces Unity's "(Clone)" suffix with the request key, for example
        // "Effect/P_dun", which doDesPoolGameObject needs to find the matching pool.
        trans.name = sName;
        trans.SetActive(true);

        return trans;
    }
    private static List<string> arrPanelName;

    private static List<string> arrPanelItemName;

    /// <summary>
    /// Maps each bundle file name to the list of object names stored in it; nothing in this class
    /// reads it.
    /// </summary>
    private static Dictionary<string, List<string>> dicABNameAnd;

    private static void WriteABDic()
    {
        // Rebuilt on every Start, so the static lists are replaced each time, and the new
        // dictionary keeps Add from throwing.
        dicABNameAnd = new Dictionary<string, List<string>>();

        List<string> panelNames = new List<string>();
        panelNames.Add("Panel_AdAwardMoneyPanel");
        panelNames.Add("Panel_BuildUpgradePanel");
        panelNames.Add("Panel_CardsCollectPanel");
        panelNames.Add("Panel_FreeMarketPanel");
        panelNames.Add("Panel_FriendPanel");
        panelNames.Add("Panel_GetCardPanel");
        panelNames.Add("Panel_HeroPanel");
        panelNames.Add("Panel_LevelUpPanel");
        panelNames.Add("Panel_MailPanel");
        panelNames.Add("Panel_MarketPanel");
        panelNames.Add("Panel_MissionPanel");
        panelNames.Add("Panel_NewHeroPanel");
        panelNames.Add("Panel_PlayerInfoManager");
        panelNames.Add("Panel_QianDaoPanel");
        panelNames.Add("Panel_RankPanel");
        panelNames.Add("Panel_RelaxModePanel");
        panelNames.Add("Panel_RotatePanel");
        panelNames.Add("Panel_SettingPanel");
        panelNames.Add("Panel_StorePanel");
        panelNames.Add("Panel_SumRechargePanel");
        panelNames.Add("Panel_TeamGamePanelNew");
        panelNames.Add("Panel_TehuiPanel");
        panelNames.Add("Panel_RechargePanel");
        arrPanelName = panelNames;
        dicABNameAnd.Add("panel.mo", arrPanelName);

        List<string> itemNames = new List<string>();
        itemNames.Add("Item_card_item");
        itemNames.Add("Item_friend_apply_item");
        itemNames.Add("Item_friend_item");
        itemNames.Add("Item_friend_search");
        itemNames.Add("Item_game_friend_item");
        itemNames.Add("Item_hero_toggle_item");
        itemNames.Add("Item_mail_card_item");
        itemNames.Add("Item_mail_hero_item");
        itemNames.Add("Item_mail_money_item");
        itemNames.Add("Item_mail_toggle_item");
        itemNames.Add("Item_Message_info");
        itemNames.Add("Item_mission_item");
        itemNames.Add("Item_pvp_his_item");
        itemNames.Add("Item_rank_item");
        arrPanelItemName = itemNames;
        dicABNameAnd.Add("item.mo", arrPanelItemName);
    }

    /// <summary>
    /// Picks the bundle file and the Resources fallback path from whichever list holds the name.
    /// For example, "Panel_MailPanel" maps to "panel.mo" and "Prefabs/ABPanel/Panel_MailPanel". Any
    /// other name returns null without touching the disk.
    /// </summary>
    private static GameObject GetArrGameObject(string objName)
    {
        string fileName;
        string abPath;

        if (arrPanelName.Contains(objName))
        {
            fileName = "panel.mo";
            abPath = "Prefabs/ABPanel/" + objName;
            Debug.LogError("获得AB包名" + fileName);
        }
        else if (arrPanelItemName.Contains(objName))
        {
            fileName = "item.mo";
            abPath = "Prefabs/ABPanelItem/" + objName;
            Debug.LogError("获得AB包名" + fileName);
        }
        else
        {
            return null;
        }

        GameObject prefab;

        // The bundle file is read from Contans.PATH_FILE under the persistent data folder.
        string urlFile = Application.persistentDataPath + "/" + Contans.PATH_FILE + "/" + fileName;
        FileInfo fileInfo = new FileInfo(urlFile);
        if (fileInfo.Exists)
        {

            // The bundle is opened and then unloaded on every call, so loading each name opens the
            // file again. Unload(false) releases the bundle but keeps assets already loaded from
            // it, so the prefab returned here stays usable.
            AssetBundle ab = AssetBundle.LoadFromFile(urlFile);
            prefab = ab.LoadAsset<GameObject>(objName);
            ab.Unload(false);
            Debug.LogError("下载地址的ab加载");
            // An asset missing from the downloaded bundle falls back to the copy in Resources.
            if (prefab == null)
            {
                prefab = Resources.Load(abPath) as GameObject;
                Debug.LogError("本地加载");
            }

            return prefab;
        }
        else
        {
            // Without a downloaded file, only the Resources copy is tried, and the result can be
            // null.
            prefab = Resources.Load(abPath) as GameObject;
            Debug.LogError("本地资源加载");
            return prefab;
        }
    }



    /// <summary>
    /// Uses Add, which throws if a name is already a key, so this works only once per new cache, as
    /// initPrefabs arranges. A name that loads as null gets no key, and a later InitUIPrefebByName
    /// call for it falls back to a plain Resources load.
    /// </summary>
    public static void AddABResouce()
    {
        foreach (string objName in arrPanelName)
        {
            GameObject prefab = GetArrGameObject(objName);
            Debug.LogError("添加"+objName);
            if (prefab != null)
            {
                arrLoadedPrfabs.Add(objName, prefab);
                Debug.LogError("添加完成" + objName);
            }
        }

        foreach (string objName in arrPanelItemName)
        {
            GameObject prefab = GetArrGameObject(objName);
            Debug.LogError("添加"+objName);
            if (prefab != null)
            {
                arrLoadedPrfabs.Add(objName, prefab);
                Debug.LogError("添加完成" + objName);
            }
        }
    }

}
}
