// ==========DragonBones.IAnimatable==========
namespace DragonBones
{
    /// <seealso cref="DragonBones.WorldClock"/>
    // Token: 0x02000062 RID: 98
    public interface IAnimatable
    {
        // Token: 0x06000777 RID: 1911
        void AdvanceTime(float passedTime);

        // Token: 0x170001BB RID: 443
        // (get) Token: 0x06000778 RID: 1912
        // Token: 0x06000779 RID: 1913
        WorldClock clock { get; set; }
    }
}
// ==========DragonBones.ActionType==========
namespace DragonBones
{
    // Token: 0x02000004 RID: 4
    public enum ActionType
    {
        // Token: 0x04000026 RID: 38
        Play,
        // Token: 0x04000027 RID: 39
        Frame = 10,
        // Token: 0x04000028 RID: 40
        Sound
    }
}
// ==========DragonBones.AnimationFadeOutMode==========
namespace DragonBones
{
    // Token: 0x02000009 RID: 9
    public enum AnimationFadeOutMode
    {
        // Token: 0x0400004B RID: 75
        None,
        // Token: 0x0400004C RID: 76
        SameLayer,
        // Token: 0x0400004D RID: 77
        SameGroup,
        // Token: 0x0400004E RID: 78
        SameLayerAndGroup,
        // Token: 0x0400004F RID: 79
        All,
        // Token: 0x04000050 RID: 80
        Single
    }
}
// ==========DragonBones.ArmatureType==========
namespace DragonBones
{
    // Token: 0x0200001E RID: 30
    public enum ArmatureType
    {
        // Token: 0x040000D3 RID: 211
        None = -1,
        // Token: 0x040000D4 RID: 212
        Armature,
        // Token: 0x040000D5 RID: 213
        MovieClip,
        // Token: 0x040000D6 RID: 214
        Stage
    }
}
// ==========DragonBones.BoundingBoxType==========
namespace DragonBones
{
    // Token: 0x0200000B RID: 11
    public enum BoundingBoxType
    {
        // Token: 0x0400005C RID: 92
        None = -1,
        // Token: 0x0400005D RID: 93
        Rectangle,
        // Token: 0x0400005E RID: 94
        Ellipse,
        // Token: 0x0400005F RID: 95
        Polygon
    }
}
// ==========DragonBones.CombineMeshInfo==========
namespace DragonBones
{
    // Token: 0x0200002F RID: 47
    public struct CombineMeshInfo
    {
        // Token: 0x0400014A RID: 330
        public UnitySlot proxySlot;

        // Token: 0x0400014B RID: 331
        public System.Collections.Generic.List<UnityEngine.CombineInstance> combines;

        // Token: 0x0400014C RID: 332
        public System.Collections.Generic.List<UnitySlot> slots;
    }
}
// ==========DragonBones.DisplayType==========
namespace DragonBones
{
    // Token: 0x0200000F RID: 15
    public enum DisplayType
    {
        // Token: 0x0400006D RID: 109
        None = -1,
        // Token: 0x0400006E RID: 110
        Image,
        // Token: 0x0400006F RID: 111
        Armature,
        // Token: 0x04000070 RID: 112
        Mesh,
        // Token: 0x04000071 RID: 113
        BoundingBox,
        // Token: 0x04000072 RID: 114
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
    // Token: 0x02000017 RID: 23
    public enum OffsetMode
    {
        // Token: 0x040000AB RID: 171
        None,
        // Token: 0x040000AC RID: 172
        Additive,
        // Token: 0x040000AD RID: 173
        Override
    }
}
// ==========DragonBones.OutCode==========
namespace DragonBones
{
    // Token: 0x02000014 RID: 20
    internal enum OutCode
    {
        // Token: 0x040000A1 RID: 161
        InSide = 0,
        // Token: 0x040000A2 RID: 162
        Left = 1,
        // Token: 0x040000A3 RID: 163
        Right = 2,
        // Token: 0x040000A4 RID: 164
        Top = 4,
        // Token: 0x040000A5 RID: 165
        Bottom = 8
    }
}
// ==========DragonBones.SortingMode==========
namespace DragonBones
{
    // Token: 0x0200001A RID: 26
    public enum SortingMode
    {
        // Token: 0x040000B5 RID: 181
        SortByZ,
        // Token: 0x040000B6 RID: 182
        SortByOrder
    }
}
// ==========DragonBones.TweenState==========
namespace DragonBones
{
    // Token: 0x02000015 RID: 21
    internal enum TweenState
    {
        // Token: 0x040000A7 RID: 167
        None,
        // Token: 0x040000A8 RID: 168
        Once,
        // Token: 0x040000A9 RID: 169
        Always
    }
}
// ==========DragonBones.TweenType==========
namespace DragonBones
{
    // Token: 0x02000018 RID: 24
    public enum TweenType
    {
        // Token: 0x040000AF RID: 175
        None,
        // Token: 0x040000B0 RID: 176
        Line,
        // Token: 0x040000B1 RID: 177
        Curve,
        // Token: 0x040000B2 RID: 178
        QuadIn,
        // Token: 0x040000B3 RID: 179
        QuadOut,
        // Token: 0x040000B4 RID: 180
        QuadInOut
    }
}
// ==========AlvaTix.Animator_Action==========
namespace AlvaTix
{
    // Token: 0x02000075 RID: 117
    public enum Animator_Action
    {
        // Token: 0x04000119 RID: 281
        STAND,
        // Token: 0x0400011A RID: 282
        ATTACK,
        // Token: 0x0400011B RID: 283
        DEAD,
        // Token: 0x0400011C RID: 284
        SKILL,
        // Token: 0x0400011D RID: 285
        ATTACK2
    }
}
// ==========AlvaTix.BuildSort==========
namespace AlvaTix
{
    // Token: 0x02000092 RID: 146
    public enum BuildSort
    {
        // Token: 0x040001EE RID: 494
        Public,
        // Token: 0x040001EF RID: 495
        Private
    }
}
// ==========AlvaTix.Effect_Sort==========
namespace AlvaTix
{
    // Token: 0x0200007D RID: 125
    public enum Effect_Sort
    {
        // Token: 0x04000135 RID: 309
        BOOM = 1
    }
}
// ==========AlvaTix.Fight_Action==========
namespace AlvaTix
{
    // Token: 0x0200006E RID: 110
    public enum Fight_Action
    {
        // Token: 0x04000102 RID: 258
        ACTION_MOVE = 1,
        // Token: 0x04000103 RID: 259
        ACTION_ATTACK,
        // Token: 0x04000104 RID: 260
        ACTION_TOOL,
        // Token: 0x04000105 RID: 261
        ACTION_RELIVE = 5,
        // Token: 0x04000106 RID: 262
        ACTION_SELL,
        // Token: 0x04000107 RID: 263
        ACTION_USESKILL,
        // Token: 0x04000108 RID: 264
        ACTION_CHATINFO,
        // Token: 0x04000109 RID: 265
        ACTION_QUIT,
        // Token: 0x0400010A RID: 266
        ACTION_SELECT_SKILL = 4
    }
}
// ==========AlvaTix.HitTpe==========
namespace AlvaTix
{
    // Token: 0x02000065 RID: 101
    public enum HitTpe
    {
        // Token: 0x040000E3 RID: 227
        nothing,
        // Token: 0x040000E4 RID: 228
        notPass,
        // Token: 0x040000E5 RID: 229
        treeNotPass,
        // Token: 0x040000E6 RID: 230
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
    // Token: 0x02000087 RID: 135
    // (Invoke) Token: 0x06000376 RID: 886
    public delegate void CheckUpdateResult(int iStates);
}
// ==========AlvaTix.MoveState==========
namespace AlvaTix
{
    // Token: 0x02000064 RID: 100
    public enum MoveState
    {
        // Token: 0x040000E0 RID: 224
        normal,
        // Token: 0x040000E1 RID: 225
        jump,
        // Token: 0x040000E2 RID: 226
        tree
    }
}
// ==========AlvaTix.Pet_Sort==========
namespace AlvaTix
{
    // Token: 0x0200007E RID: 126
    public enum Pet_Sort
    {
        // Token: 0x04000136 RID: 310
        HUANGHUANG = 1,
        // Token: 0x04000137 RID: 311
        KAOPIGOU,
        // Token: 0x04000138 RID: 312
        JIUJIU,
        // Token: 0x04000139 RID: 313
        SHANDIANWAN,
        // Token: 0x0400013A RID: 314
        YOUYOU,
        // Token: 0x0400013B RID: 315
        SILAIMU,
        // Token: 0x0400013C RID: 316
        XIEXIE,
        // Token: 0x0400013D RID: 317
        ZUQIU,
        // Token: 0x0400013E RID: 318
        MIHONHYU,
        // Token: 0x0400013F RID: 319
        XIAHUREN,
        // Token: 0x04000140 RID: 320
        WUYANZHANGQI,
        // Token: 0x04000141 RID: 321
        DIQIUREN,
        // Token: 0x04000142 RID: 322
        MOGUXINGREN,
        // Token: 0x04000143 RID: 323
        MANWANGZHANHUI,
        // Token: 0x04000144 RID: 324
        GUFU,
        // Token: 0x04000145 RID: 325
        GOUGOU,
        // Token: 0x04000146 RID: 326
        LINGLING,
        // Token: 0x04000147 RID: 327
        HETUNJUN,
        // Token: 0x04000148 RID: 328
        FUKESI,
        // Token: 0x04000149 RID: 329
        LABITE,
        // Token: 0x0400014A RID: 330
        PANDA,
        // Token: 0x0400014B RID: 331
        DAKE,
        // Token: 0x0400014C RID: 332
        AISI,
        // Token: 0x0400014D RID: 333
        BABABA,
        // Token: 0x0400014E RID: 334
        XIAOLONG,
        // Token: 0x0400014F RID: 335
        PIGUYU,
        // Token: 0x04000150 RID: 336
        WUGENGLIULIU,
        // Token: 0x04000151 RID: 337
        GANSHI,
        // Token: 0x04000152 RID: 338
        CHANGSHENGYIN,
        // Token: 0x04000153 RID: 339
        FULANKENKEN,
        // Token: 0x04000154 RID: 340
        RONGHUAJUN,
        // Token: 0x04000155 RID: 341
        MAMIXIONG,
        // Token: 0x04000156 RID: 342
        YAOYAOXIANSHENG,
        // Token: 0x04000157 RID: 343
        GUIERZI
    }
}
// ==========AlvaTix.Player_Opts==========
namespace AlvaTix
{
    // Token: 0x0200005E RID: 94
    public enum Player_Opts
    {
        // Token: 0x040000B7 RID: 183
        NULL,
        // Token: 0x040000B8 RID: 184
        Attack = 2,
        // Token: 0x040000B9 RID: 185
        Skill1,
        // Token: 0x040000BA RID: 186
        Skill2,
        // Token: 0x040000BB RID: 187
        Skill3,
        // Token: 0x040000BC RID: 188
        Skill4,
        Q
    }
}
// ==========AlvaTix.SKILL_BUFFKEY==========
namespace AlvaTix
{
    // Token: 0x02000084 RID: 132
    public enum SKILL_BUFFKEY
    {
        // Token: 0x04000180 RID: 384
        OTHER_DAMAGE = 101,
        // Token: 0x04000181 RID: 385
        OTHER_HP_ADD,
        // Token: 0x04000182 RID: 386
        RES_ADD,
        // Token: 0x04000183 RID: 387
        BLOOD_ADD,
        // Token: 0x04000184 RID: 388
        EXP_ADD,
        // Token: 0x04000185 RID: 389
        JIYUN,
        // Token: 0x04000186 RID: 390
        QUICK_CD,
        // Token: 0x04000187 RID: 391
        MENG_MA_ADD,
        // Token: 0x04000188 RID: 392
        ARROW_TOWER_ADD,
        // Token: 0x04000189 RID: 393
        ARROW_TOWER_ADD_1,
        // Token: 0x0400018A RID: 394
        ARROW_STONE_CAR,
        // Token: 0x0400018B RID: 395
        SELF_RANGE_UP,
        // Token: 0x0400018C RID: 396
        DIANRAN,
        // Token: 0x0400018D RID: 397
        XUNMENGLONG_ADD,
        // Token: 0x0400018E RID: 398
        YINGDI_ADD,
        // Token: 0x0400018F RID: 399
        SHOUJI,
        // Token: 0x04000190 RID: 400
        TRAP_ADD,
        // Token: 0x04000191 RID: 401
        DICI_ADD,
        // Token: 0x04000192 RID: 402
        ARROW_CAR_ADD,
        // Token: 0x04000193 RID: 403
        PIG_ADD,
        // Token: 0x04000194 RID: 404
        SHANBI,
        // Token: 0x04000195 RID: 405
        DUOCHONG,
        // Token: 0x04000196 RID: 406
        YINGZITA_ADD,
        // Token: 0x04000197 RID: 407
        YINGFENSHEN_ADD,
        // Token: 0x04000198 RID: 408
        OTHER_SPEED,
        // Token: 0x04000199 RID: 409
        ATTACK_BUILD_ADD,
        // Token: 0x0400019A RID: 410
        PAOTA_ADD,
        // Token: 0x0400019B RID: 411
        PAOCHE_ADD,
        // Token: 0x0400019C RID: 412
        LUEDUO,
        // Token: 0x0400019D RID: 413
        TOUXI,
        // Token: 0x0400019E RID: 414
        DAOCAOREN_ADD,
        // Token: 0x0400019F RID: 415
        LIAZHUA_ADD,
        // Token: 0x040001A0 RID: 416
        BIANSHEN_ADD,
        // Token: 0x040001A1 RID: 417
        XINGXING_JIYUN,
        // Token: 0x040001A2 RID: 418
        XINGXING_ZHENDANG_ADD,
        // Token: 0x040001A3 RID: 419
        XINGXING_TOUSHI_ADD,
        // Token: 0x040001A4 RID: 420
        SHENGMINGSHU_ADD,
        // Token: 0x040001A5 RID: 421
        SUDUSHU_ADD,
        // Token: 0x040001A6 RID: 422
        JULONG_ADD,
        // Token: 0x040001A7 RID: 423
        LONGXUE_ADD,
        // Token: 0x040001A8 RID: 424
        YOULONG_ADD,
        // Token: 0x040001A9 RID: 425
        BAIHU_ADD,
        // Token: 0x040001AA RID: 426
        GUSHU_ADD,
        // Token: 0x040001AB RID: 427
        KAOROUJIA_ADD,
        // Token: 0x040001AC RID: 428
        WUYIZHILIAO_ADD,
        // Token: 0x040001AD RID: 429
        WUYI_LINSE,
        // Token: 0x040001AE RID: 430
        SHOUHU_TT_ADD,
        // Token: 0x040001AF RID: 431
        JUDU_TT_ADD,
        // Token: 0x040001B0 RID: 432
        JUMO_ADD,
        // Token: 0x040001B1 RID: 433
        GCS_XIULI_ADD,
        // Token: 0x040001B2 RID: 434
        GCS_JIANZAO_ADD,
        // Token: 0x040001B3 RID: 435
        GCS_ZHANCHE_ADD,
        // Token: 0x040001B4 RID: 436
        GCS_JIQIREN_ADD,
        // Token: 0x040001B5 RID: 437
        GCS_CHILUNTA_ADD,
        // Token: 0x040001B6 RID: 438
        MAGIC_HUOXI_ADD,
        // Token: 0x040001B7 RID: 439
        MAGIC_YANMO_ADD,
        // Token: 0x040001B8 RID: 440
        MAGIC_YUNSHI_ADD,
        // Token: 0x040001B9 RID: 441
        MAGIC_HUOYUANSU_ADD,
        // Token: 0x040001BA RID: 442
        COMMANDER_ARCHER_RANGE_ADD,
        // Token: 0x040001BB RID: 443
        COMMANDER_WARRIOR_MISS_ADD,
        // Token: 0x040001BC RID: 444
        COMMANDER_PASTOR_RANGE_ADD,
        // Token: 0x040001BD RID: 445
        COMMANDER_PASTOR_DEMAGE_ADD,
        // Token: 0x040001BE RID: 446
        MOGU_ATTACK_DAMAE = 180,
        // Token: 0x040001BF RID: 447
        MOGU_HP_ADD,
        // Token: 0x040001C0 RID: 448
        MOGU_SPEED_ADD,
        // Token: 0x040001C1 RID: 449
        MOGU_ATTACK_CD_ADD,
        // Token: 0x040001C2 RID: 450
        MOGU_HP_RECOUVER,
        // Token: 0x040001C3 RID: 451
        SPEED = 1,
        // Token: 0x040001C4 RID: 452
        CAR_SPEED,
        // Token: 0x040001C5 RID: 453
        DAMAGE,
        // Token: 0x040001C6 RID: 454
        HP_ADD = 7,
        // Token: 0x040001C7 RID: 455
        CAR_HP_ADD,
        // Token: 0x040001C8 RID: 456
        CAR_DAMAGE = 4,
        // Token: 0x040001C9 RID: 457
        JIANSHANG = 23,
        // Token: 0x040001CA RID: 458
        WEAPON_EXP_ADD = 30,
        // Token: 0x040001CB RID: 459
        CARD_EXP_ADD,
        // Token: 0x040001CC RID: 460
        PET_DAMAGE_ADD = 33,
        // Token: 0x040001CD RID: 461
        PET_DEAD,
        // Token: 0x040001CE RID: 462
        BUILD_REFASH_NOCD,
        // Token: 0x040001CF RID: 463
        SKILL_RECOVER_HEALTH,
        // Token: 0x040001D0 RID: 464
        BUILD_QUICK,
        // Token: 0x040001D1 RID: 465
        MEAT_ADD,
        // Token: 0x040001D2 RID: 466
        WOOD_ADD,
        // Token: 0x040001D3 RID: 467
        STONE_ADD,
        // Token: 0x040001D4 RID: 468
        DIAOLUO = 42,
        // Token: 0x040001D5 RID: 469
        MOUNT_HP_ADD = 45,
        // Token: 0x040001D6 RID: 470
        BUILD_HP_ADD,
        // Token: 0x040001D7 RID: 471
        BUILD_DAMAGE,
        // Token: 0x040001D8 RID: 472
        PET_HP_ADD
    }
}
// ==========AlvaTix.Skill_Term==========
namespace AlvaTix
{
    // Token: 0x02000068 RID: 104
    public enum Skill_Term
    {
        // Token: 0x040000F2 RID: 242
        Always,
        // Token: 0x040000F3 RID: 243
        Attack,
        // Token: 0x040000F4 RID: 244
        Use
    }
}
// ==========AlvaTix.Tool_Sort==========
namespace AlvaTix
{
    // Token: 0x02000079 RID: 121
    public enum Tool_Sort
    {
        // Token: 0x04000129 RID: 297
        TOOL_NULL
    }
}
// ==========AlvaTix.TrapSort==========
namespace AlvaTix
{
    // Token: 0x0200007B RID: 123
    public enum TrapSort
    {
        // Token: 0x0400012D RID: 301
        BS,
        // Token: 0x0400012E RID: 302
        BD,
        // Token: 0x0400012F RID: 303
        JD
    }
}
// ==========AlvaTix.TrapStates==========
namespace AlvaTix
{
    // Token: 0x0200007A RID: 122
    public enum TrapStates
    {
        // Token: 0x0400012B RID: 299
        WAIT,
        // Token: 0x0400012C RID: 300
        BOOM
    }
}
