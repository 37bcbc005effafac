// ==========DragonBones.IAnimatable==========
namespace DragonBones
{
    /// <seealso cref="DragonBones.WorldClock"/>
    public interface IAnimatable
    {
        void AdvanceTime(float passedTime);

        WorldClock clock { get; set; }
    }
}
// ==========DragonBones.ActionType==========
namespace DragonBones
{
    public enum ActionType
    {
        Play,
        /// <summary>
        /// Frame is fixed at 10, so Sound is 11 while Play stays 0. Inserting a member before Sound
        /// changes its number.
        /// </summary>
        Frame = 10,
        Sound
    }
}
// ==========DragonBones.AnimationFadeOutMode==========
namespace DragonBones
{
    public enum AnimationFadeOutMode
    {
        None,
        SameLayer,
        SameGroup,
        SameLayerAndGroup,
        All,
        Single
    }
}
// ==========DragonBones.ArmatureType==========
namespace DragonBones
{
    public enum ArmatureType
    {
        /// <summary>
        /// None is -1, so Armature is 0. A field left at its default value is Armature, not None,
        /// and has to be set to None explicitly.
        /// </summary>
        None = -1,
        Armature,
        MovieClip,
        Stage
    }
}
// ==========DragonBones.BoundingBoxType==========
namespace DragonBones
{
    public enum BoundingBoxType
    {
        /// <summary>
        /// The same pattern applies here: the default value 0 is Rectangle, not None.
        /// </summary>
        None = -1,
        Rectangle,
        Ellipse,
        Polygon
    }
}
// ==========DragonBones.CombineMeshInfo==========
namespace DragonBones
{
    /// <summary>
    /// Being a struct that holds list references, a copy shares its combines and slots lists with
    /// the original. A default instance has both lists null.
    /// </summary>
    public struct CombineMeshInfo
    {
        public UnitySlot proxySlot;

        public System.Collections.Generic.List<UnityEngine.CombineInstance> combines;

        public System.Collections.Generic.List<UnitySlot> slots;
    }
}
// ==========DragonBones.DisplayType==========
namespace DragonBones
{
    public enum DisplayType
    {
        /// <summary>
        /// None is -1 here too, so default(DisplayType) is Image.
        /// </summary>
        None = -1,
        Image,
        Armature,
        Mesh,
        BoundingBox,
        Path
    }
}
// ==========DragonBones.ListenerDelegate==========
namespace DragonBones
{
    /// <summary>
    /// One handler signature serves many event kinds: the string names which event fired, and T
    /// fixes the payload type for that listener. A handler attached to several kinds should branch
    /// on the type string rather than assume which event it got.
    /// </summary>
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
// ==========DragonBones.OffsetMode==========
namespace DragonBones
{
    public enum OffsetMode
    {
        None,
        Additive,
        Override
    }
}
// ==========DragonBones.OutCode==========
namespace DragonBones
{
    internal enum OutCode
    {
        /// <summary>
        /// Each value is a single bit so codes combine with |. A point past both the left and top
        /// edges gets Left | Top = 5, and InSide (0) means no bit is set, so test members with
        /// &amp; rather than ==.
        /// </summary>
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }
}
// ==========DragonBones.SortingMode==========
namespace DragonBones
{
    public enum SortingMode
    {
        SortByZ,
        SortByOrder
    }
}
// ==========DragonBones.TweenState==========
namespace DragonBones
{
    internal enum TweenState
    {
        None,
        Once,
        Always
    }
}
// ==========DragonBones.TweenType==========
namespace DragonBones
{
    public enum TweenType
    {
        None,
        Line,
        Curve,
        QuadIn,
        QuadOut,
        QuadInOut
    }
}
// ==========AlvaTix.Animator_Action==========
namespace AlvaTix
{
    public enum Animator_Action
    {
        STAND,
        ATTACK,
        DEAD,
        SKILL,
        ATTACK2
    }
}
// ==========AlvaTix.BuildSort==========
namespace AlvaTix
{
    public enum BuildSort
    {
        Public,
        Private
    }
}
// ==========AlvaTix.Effect_Sort==========
namespace AlvaTix
{
    public enum Effect_Sort
    {
        /// <summary>
        /// BOOM is the only member and equals 1, so the default value 0 names no member.
        /// </summary>
        BOOM = 1
    }
}
// ==========AlvaTix.Fight_Action==========
namespace AlvaTix
{
    public enum Fight_Action
    {
        ACTION_MOVE = 1,
        ACTION_ATTACK,
        ACTION_TOOL,
        ACTION_RELIVE = 5,
        ACTION_SELL,
        ACTION_USESKILL,
        ACTION_CHATINFO,
        ACTION_QUIT,
        /// <summary>
        /// This member is listed last but is 4, which fills the gap left by fixing RELIVE at 5. The
        /// full order is MOVE 1, ATTACK 2, TOOL 3, SELECT_SKILL 4, RELIVE 5, SELL 6, USESKILL 7,
        /// CHATINFO 8, QUIT 9, and no two members share a value.
        /// </summary>
        ACTION_SELECT_SKILL = 4
    }
}
// ==========AlvaTix.HitTpe==========
namespace AlvaTix
{
    public enum HitTpe
    {
        nothing,
        notPass,
        treeNotPass,
        tree
    }
}
// ==========AlvaTix.CheckUpdateResult==========
// <summary>
/// 检测更新回调
/// https://docs.unity3d.com/ScriptReference/Events.UnityEvent_1.html
/// unity委托隐式转换
/// </summary>
// 
namespace AlvaTix
{
    public delegate void CheckUpdateResult(int iStates);
}
// ==========AlvaTix.MoveState==========
namespace AlvaTix
{
    public enum MoveState
    {
        normal,
        jump,
        tree
    }
}
// ==========AlvaTix.Pet_Sort==========
namespace AlvaTix
{
    public enum Pet_Sort
    {
        /// <summary>
        /// Numbering starts at 1 and runs without gaps to GUIERZI = 34. Value 0, the default, names
        /// no pet, and inserting a member shifts every later value.
        /// </summary>
        HUANGHUANG = 1,
        KAOPIGOU,
        JIUJIU,
        SHANDIANWAN,
        YOUYOU,
        SILAIMU,
        XIEXIE,
        ZUQIU,
        MIHONHYU,
        XIAHUREN,
        WUYANZHANGQI,
        DIQIUREN,
        MOGUXINGREN,
        MANWANGZHANHUI,
        GUFU,
        GOUGOU,
        LINGLING,
        HETUNJUN,
        FUKESI,
        LABITE,
        PANDA,
        DAKE,
        AISI,
        BABABA,
        XIAOLONG,
        PIGUYU,
        WUGENGLIULIU,
        GANSHI,
        CHANGSHENGYIN,
        FULANKENKEN,
        RONGHUAJUN,
        MAMIXIONG,
        YAOYAOXIANSHENG,
        GUIERZI
    }
}
// ==========AlvaTix.Player_Opts==========
namespace AlvaTix
{
    public enum Player_Opts
    {
        NULL,
        /// <summary>
        /// Value 1 is skipped: NULL is 0, Attack is 2, Skill1 to Skill4 are 3 to 6, and Q is 7.
        /// </summary>
        Attack = 2,
        Skill1,
        Skill2,
        Skill3,
        Skill4,
        Q
    }
}
// ==========AlvaTix.SKILL_BUFFKEY==========
namespace AlvaTix
{
    public enum SKILL_BUFFKEY
    {
        /// <summary>
        /// Implicit values count on from the last explicit one, so this run covers 101 to 162 and
        /// ends at COMMANDER_PASTOR_DEMAGE_ADD. Inserting a member inside a run renumbers the rest
        /// of that run.
        /// </summary>
        OTHER_DAMAGE = 101,
        OTHER_HP_ADD,
        RES_ADD,
        BLOOD_ADD,
        EXP_ADD,
        JIYUN,
        QUICK_CD,
        MENG_MA_ADD,
        ARROW_TOWER_ADD,
        ARROW_TOWER_ADD_1,
        ARROW_STONE_CAR,
        SELF_RANGE_UP,
        DIANRAN,
        XUNMENGLONG_ADD,
        YINGDI_ADD,
        SHOUJI,
        TRAP_ADD,
        DICI_ADD,
        ARROW_CAR_ADD,
        PIG_ADD,
        SHANBI,
        DUOCHONG,
        YINGZITA_ADD,
        YINGFENSHEN_ADD,
        OTHER_SPEED,
        ATTACK_BUILD_ADD,
        PAOTA_ADD,
        PAOCHE_ADD,
        LUEDUO,
        TOUXI,
        DAOCAOREN_ADD,
        LIAZHUA_ADD,
        BIANSHEN_ADD,
        XINGXING_JIYUN,
        XINGXING_ZHENDANG_ADD,
        XINGXING_TOUSHI_ADD,
        SHENGMINGSHU_ADD,
        SUDUSHU_ADD,
        JULONG_ADD,
        LONGXUE_ADD,
        YOULONG_ADD,
        BAIHU_ADD,
        GUSHU_ADD,
        KAOROUJIA_ADD,
        WUYIZHILIAO_ADD,
        WUYI_LINSE,
        SHOUHU_TT_ADD,
        JUDU_TT_ADD,
        JUMO_ADD,
        GCS_XIULI_ADD,
        GCS_JIANZAO_ADD,
        GCS_ZHANCHE_ADD,
        GCS_JIQIREN_ADD,
        GCS_CHILUNTA_ADD,
        MAGIC_HUOXI_ADD,
        MAGIC_YANMO_ADD,
        MAGIC_YUNSHI_ADD,
        MAGIC_HUOYUANSU_ADD,
        COMMANDER_ARCHER_RANGE_ADD,
        COMMANDER_WARRIOR_MISS_ADD,
        COMMANDER_PASTOR_RANGE_ADD,
        COMMANDER_PASTOR_DEMAGE_ADD,
        /// <summary>
        /// The count restarts at 180, so the MOGU_ members are 180 to 184 and no member has 163 to
        /// 179.
        /// </summary>
        MOGU_ATTACK_DAMAE = 180,
        MOGU_HP_ADD,
        MOGU_SPEED_ADD,
        MOGU_ATTACK_CD_ADD,
        MOGU_HP_RECOUVER,
        /// <summary>
        /// The low-numbered keys that follow are out of order: SPEED 1, CAR_SPEED 2, DAMAGE 3,
        /// HP_ADD 7 and CAR_HP_ADD 8, while CAR_DAMAGE is listed after them but is 4.
        /// </summary>
        SPEED = 1,
        CAR_SPEED,
        DAMAGE,
        HP_ADD = 7,
        CAR_HP_ADD,
        CAR_DAMAGE = 4,
        JIANSHANG = 23,
        /// <summary>
        /// CARD_EXP_ADD is 31, PET_DAMAGE_ADD to STONE_ADD run 33 to 40, and MOUNT_HP_ADD to
        /// PET_HP_ADD run 45 to 48. No member has 32, 41, 43 or 44, and no two members share a
        /// value.
        /// </summary>
        WEAPON_EXP_ADD = 30,
        CARD_EXP_ADD,
        PET_DAMAGE_ADD = 33,
        PET_DEAD,
        BUILD_REFASH_NOCD,
        SKILL_RECOVER_HEALTH,
        BUILD_QUICK,
        MEAT_ADD,
        WOOD_ADD,
        STONE_ADD,
        DIAOLUO = 42,
        MOUNT_HP_ADD = 45,
        BUILD_HP_ADD,
        BUILD_DAMAGE,
        PET_HP_ADD
    }
}
// ==========AlvaTix.Skill_Term==========
namespace AlvaTix
{
    public enum Skill_Term
    {
        Always,
        Attack,
        Use
    }
}
// ==========AlvaTix.Tool_Sort==========
namespace AlvaTix
{
    public enum Tool_Sort
    {
        TOOL_NULL
    }
}
// ==========AlvaTix.TrapSort==========
namespace AlvaTix
{
    public enum TrapSort
    {
        BS,
        BD,
        JD
    }
}
// ==========AlvaTix.TrapStates==========
namespace AlvaTix
{
    public enum TrapStates
    {
        WAIT,
        BOOM
    }
}
