/*
 * Drives one pooled projectile whose position is kept as integers, with 10000 units per world
 * unit. Planar movement and hit tests use these integer steps, while the child "img" node carries
 * only the visual height and rotation. initBulletInfo must run first on every reuse: it caches
 * scene nodes, resets counters and flags, picks the aim point (a fixed point or a live target),
 * and works out the planar speed and a per-frame height change. The game loop then calls
 * updateBulletFrame each logic step. That call checks whether a locked target's spawn count
 * changed, then either moves the bullet and tests for arrival, or, for weapons 33 and 37, runs a
 * drop-in countdown. On arrival the bullet either damages its target directly or sweeps everything
 * within the explode radius through checkBoom, or along its path through checkHuolongCollor for
 * weapon 35. Unity's Update only re-orients the visuals each rendered frame. doDis hides the
 * bullet, and doTrueDis hands it back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace AlvaTix
{
    /// <summary>
    /// Uses iPosX, iPosY, iRealPosition, iBornTimes, m_trans and castFloatToInt from GameItemCs.
    /// iRealPosition is recomputed as the integer position divided by 10000 after every move.
    /// </summary>
    public class BulletCs : GameItemCs
    {
        /// <summary>
        /// Child "img", found in initBulletInfo. Every visual height offset (local z) and rotation
        /// goes on this node rather than on the root, so planar position and height stay
        /// independent.
        /// </summary>
        private Transform _trans;//翻转动画节点


        /// <summary>
        /// Counted up in Update for weapons other than 33, and reset to 0 on each init.
        /// </summary>
        private int iTimes = 0;//当前子弹计时

        /// <summary>
        /// False while in flight. When true, updateBulletFrame skips moving and hit tests. doDis
        /// sets it back to true.
        /// </summary>
        public bool bDes = true;//子弹是否消失
        /// <summary>
        /// Gates both Update and updateBulletFrame. It starts true (see Awake) so a pooled bullet
        /// does nothing until initBulletInfo clears it.
        /// </summary>
        public bool bTrueDes = true;//是否真正死亡        

        /// <summary>
        /// Planar unit direction, with each component cut to four decimals through castFloatToInt.
        /// doMove multiplies it by moveSp to get an integer step.
        /// </summary>
        public Vector3 moveVc;//移动向量

        /// <summary>
        /// Players and owned buildings whose iPlayerTeam equals this value are skipped by the
        /// damage sweeps.
        /// </summary>
        public int iTeamId;//队伍ID

        /// <summary>
        /// Read for iId branching, lockTarget, explode radius, speed, parabola and target filter.
        /// The update paths dereference it without a null check once bTrueDes is false.
        /// </summary>
        public Weapon weapon;//武器配置文件

        /// <summary>
        /// Looked up at the scene path /MainGame on each init. Supplies the loading-panel check and
        /// every list the damage sweeps walk.
        /// </summary>
        MainGameManager mainGameManger;

        /// <summary>
        /// Only ever reset to 0 in initBulletInfo.
        /// </summary>
        int iRealDesTime = 0;

        /// <summary>
        /// Target component taken from the transform passed to initBulletInfo. It is not cleared,
        /// so a null argument keeps the previous one. Locked bullets, weapon 30 and weapons 1, 28
        /// and 41 all read it.
        /// </summary>
        GameItemCs moveToTrans;

        /// <summary>
        /// Aim point in integer units. For lockTarget 0 it is fixed at init. For locked bullets it
        /// stays 0 until an exploding hit copies the target position in. checkBoom places its
        /// effect here.
        /// </summary>
        int iToPosX, iToPosY;

        /// <summary>
        /// Needed for weapons 1, 28 and 41 (iManAngle) and for mount or tower launch heights.
        /// </summary>
        public Fight belongFight;//承担我这个子弹的玩家

        /// <summary>
        /// Planar step per logic frame in integer units: 300 moves 0.03 world units. Set to
        /// weapon.speed * 20 at init. It can be changed later by the parabola clamp or the weapon
        /// 30 acceleration.
        /// </summary>
        int moveSp = 300;         // 子弹移动速度,
        /// <summary>
        /// Per-frame change of img's local z, applied in doMove. It also tilts weapons 3, 5, 18,
        /// 30, 31 and 42 in Update by value / 0.05 * 27 degrees, so 0.05 gives 27.
        /// </summary>
        float moveSpY = -0.019f;//竖直方向移动量
        /// <summary>
        /// Added to moveSpY each frame only in doMove's arc branch, which turns a constant climb
        /// rate into an arc.
        /// </summary>
        float moveSpYAdd = 0.0015f;//竖直方向移动增量
        
        /// <summary>
        /// Rest pose of img, captured once by doInit and restored on every init. oldPos.z is also
        /// the height where doMove's descent clamp stops.
        /// </summary>
        private Vector3 oldPos;
        private Vector3 oldErg;

        /// <summary>
        /// Optional shadow child. Update copies img's rotation onto it, except for weapon 30.
        /// </summary>
        Transform yinying;
        private int iCheckFrame = 0;
        /// <summary>
        /// A value of 1 swaps img to its "super" child, doubles damage, and picks the second
        /// explosion variant for weapon 22.
        /// </summary>
        public int bSuper = 0;//是否是超级子弹
        /// <summary>
        /// Flight length in frames for parabola weapons, 0 otherwise. doMove treats any value above
        /// 0 as "follow the arc" instead of "descend to oldPos.z".
        /// </summary>
        int iDisTimes;
        /// <summary>
        /// Turns the trail green instead of translucent white.
        /// </summary>
        public bool bDuWeapon = false;

        /// <summary>
        /// Frame countdown. Starts at 30 for weapon 30 (climb, then accelerate) and at 50 for
        /// weapons 33 and 37 (drop-in). Set to 0 for other weapons.
        /// </summary>
        public int iFlyTimes;

        public int iBuildSort;
        /// <summary>
        /// Doubled at init when bSuper is 1.
        /// </summary>
        public int damage;

        /// <summary>
        /// Ground warning marker spawned at init for exploding fixed-aim weapons. checkBoom returns
        /// it to the pool, and init clears the reference first.
        /// </summary>
        public Transform explpdeWarn;

        /// <summary>
        /// Only when this is true does an owner's mount change the launch height.
        /// </summary>
        public bool bByPlayer;
        // Use this for initialization
        void Awake()
        {  
            // Keeps a freshly created bullet inert until initBulletInfo runs.
            bTrueDes = true;
        }

        /// <summary>
        /// Objects already damaged by weapon 35's sweep during this flight, so each is hit only
        /// once. Cleared on init and in doDis.
        /// </summary>
        public List<GameItemCs> arrHaveHitFight;

        private bool bInit = false;
        /// <summary>
        /// 初始化一些数据，
        /// </summary>
        void doInit()
        {
            // Runs once per object, so later reuses restore img to its first-seen pose rather than
            // capturing the pose a previous flight left behind.
            if (!bInit)
            {
                bInit = true;
                 oldPos = _trans.localPosition;
                 oldErg = _trans.localEulerAngles;
            }
        }

        /// <summary>  
        /// 同样是控制子弹转向
        /// </summary>
        void Update()
        {
            // Hidden or not-yet-initialized bullets skip all visual work.
            if (bTrueDes)
            {
                return;
            }

            // Weapon 33 is excluded here because checkZaluo alone drives its img.
            if (weapon != null && weapon.iId != 33)
            {
                iTimes++;
                {
                    if (weapon != null && (weapon.iId == 1 || weapon.iId == 28 || weapon.iId == 41))
                    {
                        // Weapons 1, 28 and 41 turn by -900 × Time.fixedDeltaTime degrees about
                        // img's local right axis on every call, on top of the facing set once at
                        // init.
                        _trans.Rotate(Vector3.right, -900 * Time.fixedDeltaTime, Space.Self);
                    }
                    else
                    {
                        // Aims at the fixed point for unlocked weapons, or at the target's current
                        // position for locked ones. Measured from the root's local position.
                        Vector3 ttpos = Vector3.zero;
                        if (weapon.lockTarget == 0)
                        {
                            ttpos = new Vector3(iToPosX / 10000f, iToPosY / 10000f, 0f);
                        }
                        else
                        {
                            ttpos = moveToTrans.iRealPosition;
                        }

                        Vector3 currentDirection = ttpos - m_trans.localPosition;
                        currentDirection = currentDirection.normalized;
                        // Quantized to four decimals, like every other direction in this class.
                        currentDirection = new Vector3(castFloatToInt(currentDirection.x * 10000f) / 10000f, castFloatToInt(currentDirection.y * 10000f) / 10000f, 0f);

                        Vector3 newDirection = currentDirection;
                        Vector3 toTarget = new Vector3(1f, 0, 0);


                        // Signed angle from +x. The z of the cross product gives the side, so
                        // (0,1) gives 90 and (0,-1) gives -90. The result goes through
                        // castFloatToInt to whole degrees.
                        float Angle_v_v = Vector3.Angle(toTarget, newDirection);//求出夹角角度
                        float s = Vector3.Cross(toTarget, newDirection).z; //利用叉积求方向
                        int s2 = 1;
                        if (s < 0)
                        {
                            s2 = -1;
                        }
                        int rote = castFloatToInt(s2 * Angle_v_v);

                        // Each branch resets img to the weapon's base pose before the world-z turn
                        // below, so the turn never accumulates across frames.
                        if (weapon.iId == 6)
                        {
                            _trans.localEulerAngles = new Vector3(180f, 270f, 0);
                        }
                        else if (weapon.iId == 14)
                        {
                            _trans.localEulerAngles = new Vector3(180f, 270f, 90);
                        }
                        else if (weapon.iId == 30)
                        {                            
                            // For weapon 30, while iFlyTimes is 1 to 15 the nose tips 6 degrees
                            // per remaining frame (10 gives -60). Above 15 it sits at -90. After
                            // the countdown it tilts with moveSpY.
                            if (iFlyTimes > 0)
                            {
                                if (iFlyTimes <= 15)
                                {
                                    _trans.localEulerAngles = new Vector3(90f, -90, -6 * (iFlyTimes));
                                }
                                else
                                {
                                    _trans.localEulerAngles = new Vector3(90f, -90, -90);
                                }
                            }
                            else
                            {
                                _trans.localEulerAngles = new Vector3(90f, -90, moveSpY / 0.05f * 27);
                            }
                        }
                        else if (weapon != null && (weapon.iId == 3 || weapon.iId == 5 || weapon.iId == 18 || weapon.iId == 31 || weapon.iId == 42))
                        {
                            _trans.localEulerAngles = new Vector3(90f, 270f, moveSpY / 0.05f * 27);
                        }
                        else if (weapon.iId == 35)
                        {
                            _trans.localEulerAngles = new Vector3(0f, 90, -90);                            
                        }
                        else
                        {
                            _trans.localEulerAngles = new Vector3(90f, 270f, 0);
                        }
                        // Swings the base pose to face the aim direction.
                        _trans.Rotate(Vector3.forward, rote, Space.World);
                    }
                   

                    // //将当前面向这过去

                    if (yinying != null && weapon.iId != 30)
                    {
                        // The shadow mirrors the final rotation so both turn together.
                        yinying.localEulerAngles = _trans.localEulerAngles;
                    }
                }
            }
        }
       

        /// <summary>
        /// 手动调用的，act内部轮循
        /// </summary>
        public void updateBulletFrame()
        {
            // Nothing runs until initBulletInfo has cleared this flag, or after doDis sets it.
            if (bTrueDes)
            {
                return;
            }

            // Runs before movement, so a bullet ended by checkDis is hidden this frame and bDes
            // then blocks the rest.
            checkDis();//子弹距离检测
            if (!bDes)
            {
                // Weapons 33 and 37 never move in the plane. They only play the drop-in and then
                // run checkBoom around their start position.
                if (weapon != null && weapon.iId != 33 && weapon.iId != 37)//不能是狙击子弹
                {
                    // Moves first, then tests arrival, so the hit test sees this frame's position.
                    doMove();
                    checkColler();
                }
                else
                {                    
                    checkZaluo();
                }
            }
        }

        /// <summary>
        /// 要做的事情，1.把本该做的丢在update.2剩下的才丢出来
        /// </summary>
        public void initBulletInfo(int iPlayerId, int iTeamId, Vector3 moveVc, Weapon weapon, Transform moveToTs, Fight belongFight, int damage, int itempX, int itempY, bool bByPlayer = false, int bSuper = 0, bool bDuWeapon = false, int iBuildSort = 0)
        {            
            // Scene lookups are repeated on every reuse. Everything below depends on these
            // references.
            mainGameManger = transform.Find("/MainGame").GetComponent<MainGameManager>();
            _trans = transform.Find("img");
            m_trans = this.transform;
            yinying = m_trans.Find("yinying");

            this.bByPlayer = bByPlayer;
            this.iTeamId = iTeamId;
            // For every weapon except 1, 28 and 41, this value is replaced further down by the
            // unit direction toward the aim point.
            this.moveVc = moveVc.normalized;
            this.moveVc = new Vector3(castFloatToInt(moveVc.x * 10000f) / 10000f, castFloatToInt(moveVc.y * 10000f) / 10000f, 0f);
            this.weapon = weapon;
            if (moveToTs != null)
            {
                moveToTrans = moveToTs.GetComponent<GameItemCs>();
            }
            this.belongFight = belongFight;
            this.damage = damage;
            this.bSuper = bSuper;
            this.bDuWeapon = bDuWeapon;
            this.iBuildSort = iBuildSort;
            iFlyTimes = 0;

            // Must run before img's pose is restored below, so the captured rest pose exists on
            // the first use.
            doInit();//初始化一些数据，
            //只做一次动作

            if (_trans.Find("eff") != null && _trans.Find("eff").GetComponent<TrailRenderer>() != null)
            {
                // Duplicate-weapon bullets get a green trail; others get white at 70% opacity.
                if (bDuWeapon)
                {
                    _trans.Find("eff").GetComponent<TrailRenderer>().startColor = Color.green;
                    _trans.Find("eff").GetComponent<TrailRenderer>().endColor = Color.green;
                }
                else
                {
                    _trans.Find("eff").GetComponent<TrailRenderer>().startColor = new Color(1f, 1f, 1f, 0.7f);
                    _trans.Find("eff").GetComponent<TrailRenderer>().endColor = new Color(1f, 1f, 1f, 0.7f);
                }
                // Clearing drops trail points left from the previous flight of this pooled object.
                _trans.Find("eff").GetComponent<TrailRenderer>().Clear();
            }
            // Puts img back to its rest pose before the weapon-specific offsets below are added.
            _trans.localEulerAngles = oldErg;
            _trans.localPosition = oldPos;

            explpdeWarn = null;
            iToPosX = 0;
            iToPosY = 0;
            // lockTarget 0 freezes the aim point now; locked weapons chase the target instead.
            if (weapon.lockTarget == 0)
            {
                // Weapon 35 aims past its start along the launch vector as passed in, scaled by
                // weapon.speedXishu. For example, start (0,0), vector (1,0) and speedXishu 50000
                // give aim (50000,0), 5 world units away.
                if (weapon.iId == 35)
                {
                    iToPosX = itempX + castFloatToInt(moveVc.x * weapon.speedXishu);
                    iToPosY = itempY + castFloatToInt(moveVc.y * weapon.speedXishu);
                }
                else
                {
                    // Other fixed-aim weapons aim at where the target stands now. Later target
                    // movement does not change this point.
                    iToPosX = moveToTrans.iPosX;
                    iToPosY = moveToTrans.iPosY;

                    if (weapon.explode != 0)
                    {                        
                        // Skipped while the loading panel is shown. The marker's "yuan" circle
                        // scales by 0.006 per explode unit, so explode 100 gives 0.6.
                        if (!mainGameManger.loading.gameObject.activeSelf)
                        {
                            explpdeWarn = AppFacade.panelMgr.InitUIPrefebByName("Effect/ExplodeWarning", this.transform.parent).transform;
                            explpdeWarn.localPosition = new Vector3(iToPosX / 10000f, iToPosY / 10000f, 0f);
                            explpdeWarn.Find("yuan").localScale = new Vector3(0.006f * weapon.explode, 0.006f * weapon.explode, 0f);
                        }
                    }
                }
            }
            else
            {
                // Records the target's spawn count. checkDis ends the flight if it changes.
                iBornTimes = moveToTrans.iBornTimes;
            }

            // Clearing both flags makes updateBulletFrame and Update start acting on this bullet.
            bDes = false;
            bTrueDes = false;

            iTimes = 0;
            iRealDesTime = 0;
            // Resets the defaults before the weapon-specific overrides below.
            moveSp = 300;         // 子弹移动速度,
            moveSpY = -0.019f;//竖直方向移动量
            moveSpYAdd = 0.0015f;//竖直方向移动增量

            // Start position in integer units. iRealPosition mirrors it in world units, so 25000
            // becomes 2.5.
            iPosX = itempX;
            iPosY = itempY;
            iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0f);
            iDisTimes = 0;

            if (arrHaveHitFight == null)
            {
                arrHaveHitFight = new List<GameItemCs>();
            }
            else
            {
                arrHaveHitFight.Clear();
            }
           
            // Only toggles the visuals if the prefab has a "normal" child, but damage is doubled
            // either way.
            if (bSuper == 1)
            {
                if (this._trans.Find("normal") != null)
                {
                    this._trans.Find("normal").gameObject.SetActive(false);
                    this._trans.Find("super").gameObject.SetActive(true);
                }
                // Doubling right after damage was assigned from the argument means each init
                // doubles exactly once.
                this.damage = this.damage * 2;
            }
            else
            {
                if (this._trans.Find("normal") != null)
                {
                    this._trans.Find("normal").gameObject.SetActive(true);
                    this._trans.Find("super").gameObject.SetActive(false);
                }                
            }


            // bulletBornZ is img's starting z offset. bChangeEulerAngles asks for moveSpY to be
            // computed further down so that the offset is undone by arrival.
            bool bChangeEulerAngles = false;
            float bulletBornZ = 0f;
            // Player shots from a mount start at the owner's man height, adjusted per weapon.
            // Weapon 36 adds no offset and keeps the 0.03 rate.
            if (belongFight != null && belongFight.mount != null && bByPlayer)
            {
                if (weapon.iId == 22)
                {
                     _trans.localPosition = _trans.localPosition + new Vector3(0f, 0f, belongFight.man.position.z + 0.2f);
                    bulletBornZ = belongFight.man.position.z + 0.2f;
                    bChangeEulerAngles = true;
                }
                else if (weapon.iId == 24)
                {
                     _trans.localPosition = _trans.localPosition + new Vector3(0f, 0f, belongFight.man.position.z - 0.1f);
                    bulletBornZ = belongFight.man.position.z - 0.2f;
                    bChangeEulerAngles = true;
                }
                else if (weapon.iId == 36)
                {
                    bulletBornZ = 0f;
                    bChangeEulerAngles = false;
                }
                else
                {
                     _trans.localPosition = _trans.localPosition + new Vector3(0f, 0f, belongFight.man.position.z);
                    bulletBornZ = belongFight.man.position.z;
                    bChangeEulerAngles = true;
                }
                 moveSpY = 0.03f;
            }
            else if (belongFight != null && belongFight.rideTower != null)
            {
                // A tower rider's bullets start at the rider's man height.
                _trans.localPosition = _trans.localPosition + new Vector3(0f, 0f, belongFight.man.position.z);
                  bulletBornZ = belongFight.man.position.z;
                  moveSpY = 0.03f;
                  bChangeEulerAngles = true;                
            }
            else
            {
                if (weapon.iId == 23)
                {
                    _trans.localPosition = _trans.localPosition + new Vector3(0f, 0f, -0.56f);
                    bulletBornZ = -0.56f;
                     moveSpY = 0.03f;
                     bChangeEulerAngles = true;
                }
                else if (weapon.iId == 3)
                {
                    _trans.localPosition = _trans.localPosition + new Vector3(0f, 0f, -0.3f);
                    bulletBornZ = -0.3f;
                    moveSpY = 0.03f;
                    bChangeEulerAngles = true;
                }
                // Zeroes the rate for every launch that is neither from a mount nor from a tower,
                // including weapons 23 and 3 just above. Those two still get a rate from
                // bChangeEulerAngles further down.
                moveSpY = 0;
            }
            Vector3 ttpos = Vector3.zero;

            if (weapon.iId == 1 || weapon.iId == 28 || weapon.iId == 41)
            {
                // Weapons 1, 28 and 41 face along the owner's iManAngle. For example, 90 gives x =
                // -90 - (90 - 180) = 0. belongFight must not be null here.
                _trans.localEulerAngles = new Vector3(-90 - (((belongFight.iManAngle % 360) - 180)), 90f, 90);
                ttpos = moveToTrans.iRealPosition;
            }
            else
            {
                if (weapon.lockTarget == 0)
                {
                    ttpos = new Vector3(iToPosX / 10000f, iToPosY / 10000f, 0f);
                }
                else
                {
                    ttpos = moveToTrans.iRealPosition;
                }

                // The initial direction is measured from the start position, not from the root
                // transform.
                Vector3 currentDirection = ttpos - iRealPosition;
                currentDirection = currentDirection.normalized;
                currentDirection = new Vector3(castFloatToInt(currentDirection.x * 10000f) / 10000f, castFloatToInt(currentDirection.y * 10000f) / 10000f, 0f);

                // Replaces the launch vector, so movement heads straight at the aim point.
                this.moveVc = currentDirection;
                Vector3 toTarget = new Vector3(1f, 0, 0);


                float Angle_v_v = Vector3.Angle(toTarget, moveVc);//求出夹角角度
                float s = Vector3.Cross(toTarget, moveVc).z; //利用叉积求方向
                int s2 = 1;
                if (s < 0)
                {
                    s2 = -1;
                }
                int rote = castFloatToInt(s2 * Angle_v_v);

                if (weapon.iId == 6)
                {
                    _trans.localEulerAngles = new Vector3(180f, 270f, 0);
                }
                else if (weapon.iId == 14)
                {
                    _trans.localEulerAngles = new Vector3(180f, 270f, 90);
                }
                else if (weapon.iId == 30)
                {
                    _trans.localEulerAngles = new Vector3(90f, -90, -90);
                    // Starts weapon 30's 30-frame climb countdown used by doMove and Update.
                    iFlyTimes = 30;
                }
                else if (weapon.iId == 35)
                {                    
                    _trans.localEulerAngles = new Vector3(0f, 90, -90);
                }
                else if (weapon.iId == 33 || weapon.iId == 37)
                {
                    // Weapons 33 and 37 place img high at (1.25, 0, -5) with 50 frames for
                    // checkZaluo to bring it down.
                    _trans.localEulerAngles = new Vector3(0f, 0, 0f);
                    iFlyTimes = 50;
                    _trans.localPosition = new Vector3(1.25f, 0, (-5));
                    _trans.gameObject.SetActive(true);
                }
                else
                {
                    _trans.localEulerAngles = new Vector3(90f, 270f, 0);
                }//将当前面向这过去

                _trans.Rotate(Vector3.forward, rote, Space.World);                
            }            
            // Speed 15 gives 300 integer units per frame.
            moveSp = weapon.speed * 20;

            if (weapon.iId == 30)
            {
                // Weapon 30 starts still and is accelerated by doMove during its countdown.
                moveSp = 0;
            }
            if (weapon.iId == 31)
            {
                bChangeEulerAngles = true;
            }

            if (bChangeEulerAngles)
            {
                 // Frames to arrival equal the world distance × 10000 / moveSp. For example, 3
                 // units at 300 gives 100 frames, so a born z of -0.56 yields moveSpY 0.0056,
                 // cancelling the offset by arrival. A result of 0 falls back to 0.05.
                 int iDistance = castFloatToInt(Vector2.Distance(ttpos, iRealPosition) * 10000f / moveSp);
                 if (iDistance == 0)
                 {
                     moveSpY = 0.05f;
                 }
                 else
                 {
                     moveSpY = bulletBornZ / iDistance * -1f;
                 }
            }

            if (weapon.parabola == 1)
            {
                // Arc weapons restart img at z -0.5 and fly distance / moveSp frames, computed
                // directly in integer units.
                _trans.localPosition = new Vector3(0f, 0f, -0.5f);
                int iDistance = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(iToPosX, iToPosY)) / moveSp);
                // Shots shorter than 5 frames are stretched to exactly 5 by setting moveSp to
                // distance / 5. For example, 1000 units at 300 would be 3 frames, so moveSp
                // becomes 200.
                if (iDistance <= 5)
                {
                    iDistance = 5;
                    moveSp = castFloatToInt(Vector2.Distance(new Vector2(iPosX, iPosY), new Vector2(iToPosX, iToPosY))) / iDistance;
                }
                
                iDisTimes = iDistance;
                moveSpYAdd = 0.0035f;
                // moveSpY starts at -0.0035 × frames / 2 and grows 0.0035 each frame. For 20
                // frames it starts at -0.035 and reaches 0 after 10, so the arc ends near its
                // starting height.
                moveSpY = moveSpYAdd * iDisTimes / 2 * -1f;				
            }
        }

        /// <summary>
        /// 子弹销毁
        /// </summary>
        public void doDis()
        {
            // Hides the object but leaves it in the scene; doTrueDis is what hands it back to the
            // pool.
            bTrueDes = true;
            this.gameObject.SetActive(false);
            bDes = true;


            // Empties the hit list so the next flight can hit the same objects again.
            if (arrHaveHitFight != null)
            {
                arrHaveHitFight.Clear();
            }
        }

        private void checkZaluo()
        {
            // img slides linearly from (1.25, 0, -5) at 50 frames left to (0.025, 0, -0.1) at 1.
            // On the frame the count reaches 0, checkBoom runs around the unmoved iPosX, iPosY.
            if (iFlyTimes > 0)
            {
                _trans.localPosition = new Vector3(0.025f * iFlyTimes, 0, -0.1f * iFlyTimes);
                iFlyTimes--;
                if (iFlyTimes == 0)
                {
                    checkBoom();
                }
            }
        }

        /// <summary>
        /// 移动
        /// </summary>
        private void doMove()
        {
            // Weapon 30 climbs, speeds up, then homes and descends.
            if (weapon.iId == 30)
            {
                if (iFlyTimes > 0)
                {
                    // Each climb frame moves img by -0.021 plus 0.0007 per elapsed frame: -0.021
                    // at 30, growing to about -0.0413 at 1.
                    _trans.localPosition += new Vector3(0f, 0f, -0.021f + (iFlyTimes - 30) * 0.0007f);
                    iFlyTimes--;
                    // Planar speed resets at 15. The increment below then adds 50 per frame,
                    // reaching 750 by the end of the countdown.
                    if (iFlyTimes == 15)
                    {
                        moveSp = 0;
                    }
                    if (iFlyTimes == 0)
                    {
                        Vector3 ttpos = Vector3.zero;
                        if (weapon.lockTarget == 0)
                        {
                            ttpos = new Vector3(iToPosX / 10000f, iToPosY / 10000f, 0f);
                        }
                        else
                        {
                            ttpos = moveToTrans.iRealPosition;
                        }
                        // Once the countdown ends, the descent rate becomes 0.8 divided by the
                        // frames to arrival at the current speed, or 0.05 if that is under one
                        // frame.
                        int iDistance = castFloatToInt(Vector2.Distance(ttpos, iRealPosition) * 10000f / moveSp);
                        if (iDistance == 0)
                        {
                            moveSpY = 0.05f;
                        }
                        else
                        {
                            moveSpY = 0.8f / iDistance;
                        }
                    }
                }

                if (iFlyTimes <= 15 && iFlyTimes > 0)
                {
                    moveSp += 50;
                }
                // Weapon 30 homes on moveToTrans every frame regardless of lockTarget. While
                // moveSp is 0 it stays in place.
                Vector3 currentDirection = moveToTrans.iRealPosition - iRealPosition;
                currentDirection = currentDirection.normalized;
                currentDirection = new Vector3(castFloatToInt(currentDirection.x * 10000f) / 10000f, castFloatToInt(currentDirection.y * 10000f) / 10000f, currentDirection.z);
                moveVc = currentDirection;

                int disX = castFloatToInt(moveVc.x * moveSp);
                int disY = castFloatToInt(moveVc.y * moveSp);

                iPosX += disX;
                iPosY += disY;

                iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
                m_trans.localPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
                // Arc weapons apply the growing rate unconditionally. Otherwise img moves only
                // while below oldPos.z and is snapped to it on overshoot.
                if (iDisTimes > 0 && moveSpY != 0)
                {
                    moveSpY += moveSpYAdd;


                    _trans.localPosition += new Vector3(0f, 0f, moveSpY);
                }
                else if (moveSpY != 0 && _trans.localPosition.z < oldPos.z)
                {
                    _trans.localPosition += new Vector3(0f, 0f, moveSpY);

                    if (_trans.localPosition.z > oldPos.z)
                    {
                        _trans.localPosition = new Vector3(_trans.localPosition.x, _trans.localPosition.y, oldPos.z);
                    }
                }
            }
            else
            {
                // Locked weapons re-aim at the target each frame. Unlocked ones keep the direction
                // set at init.
                if (weapon.lockTarget == 1)
                {
                    if (moveToTrans != null)
                    {
                        Vector3 currentDirection = moveToTrans.iRealPosition - iRealPosition;
                        currentDirection = currentDirection.normalized;
                        currentDirection = new Vector3(castFloatToInt(currentDirection.x * 10000f) / 10000f, castFloatToInt(currentDirection.y * 10000f) / 10000f, currentDirection.z);
                        moveVc = currentDirection;
                    }
                }

                // For example, moveVc (0.6, 0.8) at moveSp 300 adds 180 and 240 integer units,
                // which is 0.018 and 0.024 world units.
                int disX = castFloatToInt(moveVc.x * moveSp);
                int disY = castFloatToInt(moveVc.y * moveSp);

                iPosX += disX;
                iPosY += disY;

                iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
                m_trans.localPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
                if (iDisTimes > 0 && moveSpY != 0)
                {
                    moveSpY += moveSpYAdd;


                    _trans.localPosition += new Vector3(0f, 0f, moveSpY);
                }
                else if (moveSpY != 0 && _trans.localPosition.z < oldPos.z)
                {
                    // Non-arc bullets launched with a negative offset descend toward their rest
                    // height.
                    _trans.localPosition += new Vector3(0f, 0f, moveSpY);

                    if (_trans.localPosition.z > oldPos.z)
                    {
                        // Snaps to oldPos.z so the visual never passes its rest height.
                        _trans.localPosition = new Vector3(_trans.localPosition.x, _trans.localPosition.y, oldPos.z);
                    }
                }
            }
        }

        /// <summary>
        /// 检测是否碰撞
        /// </summary>
        public void checkColler()
        {
            if (weapon.lockTarget == 1)
            {
                // A hit needs a planar gap under 0.2 world units. The distance × 100 is cast, so
                // 0.19 gives 19 and hits, while 0.2 gives 20 and does not.
                if (castFloatToInt(Vector2.Distance(new Vector2(moveToTrans.iRealPosition.x, moveToTrans.iRealPosition.y), new Vector2(iRealPosition.x, iRealPosition.y)) * 100) < 20)
                {
                   

                    if (weapon.explode != 0)
                    {
                        // Copies the target's position into the aim so checkBoom places its effect
                        // there. The damage sweep still centers on the bullet.
                        iToPosX = moveToTrans.iPosX;
                        iToPosY = moveToTrans.iPosY;
                        checkBoom();
                    }
                    else
                    {
                        // Non-exploding locked shots damage only their target, then hide.
                        moveToTrans.beAttackByWeapon(this);
                        doDis();
                    }
                   
                }
            }
            else
            {
                if (weapon.iId == 35)
                {
                    // Weapon 35 ends quietly on reaching its aim point. Until then it sweeps for
                    // targets every frame.
                    if (castFloatToInt(Vector2.Distance(new Vector2(iToPosX / 10000f, iToPosY / 10000f), new Vector2(iRealPosition.x, iRealPosition.y)) * 100) < 20)
                    {
                        doDis();
                        return;
                        
                    }
                    checkHuolongCollor();
                }
                else
                {
                    // Other fixed-aim weapons explode at the aim point. A target that moved away
                    // is damaged only if it is within the radius of the bullet.
                    if (castFloatToInt(Vector2.Distance(new Vector2(iToPosX / 10000f, iToPosY / 10000f), new Vector2(iRealPosition.x, iRealPosition.y)) * 100) < 20)
                    {
                        
                        checkBoom();
                    }
                }
            }
        }

        /// <summary>
        /// Same target sweep as checkBoom, but each object is added to arrHaveHitFight on its first
        /// hit and skipped afterwards. Nothing is spawned or hidden.
        /// </summary>
        public void checkHuolongCollor()
        {
            // weapon.target 1 skips this part. getCanCheckBuild takes the bullet's integer
            // position and returns indices into arrMoreBuild, and only those lists are scanned.
            if (weapon.target != 1)
            {
                List<int> arr2 = mainGameManger.getCanCheckBuild(iPosX, iPosY);
                for (int i = 0; i < arr2.Count; i++)
                {
                    List<BuildCs> tempArrBuild = mainGameManger.arrMoreBuild[arr2[i]];
                    for (int j = 0; j < tempArrBuild.Count; j++)
                    {
                        BuildCs build = tempArrBuild[j];
                        if (!arrHaveHitFight.Contains(build))
                        {
                            // Unowned buildings and buildings of other teams are hit.
                            if (build.belongFight == null || build.belongFight.iPlayerTeam != iTeamId)
                            {
                                // The radius is explode × 100 integer units, inclusive, so explode
                                // 100 reaches 10000 units, one world unit.
                                if (castFloatToInt(Vector2.Distance(new Vector2(build.iPosX, build.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                                {
                                    build.beAttackByWeapon(this);
                                    arrHaveHitFight.Add(build);
                                }
                            }
                        }
                    }
                }
            }



            // weapon.target 2 skips everything from here: players, their pets, bosses and
            // arrOtherBuild.
            if (weapon.target != 2)
            {
                for (int i = 0; i < mainGameManger.arrPlayerController.Count; i++)
                {
                    Fight fight = mainGameManger.arrPlayerController[i];
                    // Dead players, teammates and tower riders are skipped. So are their pets,
                    // which are only checked inside this filter.
                    if (!fight.bDead && fight.iPlayerTeam != iTeamId && fight.rideTower == null)
                    {
                        if (!arrHaveHitFight.Contains(fight))
                        {
                            if (castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                            {
                                fight.beAttackByWeapon(this);
                                arrHaveHitFight.Add(fight);
                            }
                        }

                        if (fight.pets.Count != 0)
                        {
                            for (int k = 0; k < fight.pets.Count; k++)
                            {
                                BuildCs tempPet = fight.pets[k];
                                if (!arrHaveHitFight.Contains(tempPet))
                                {
                                    if (castFloatToInt(Vector2.Distance(new Vector2(tempPet.iPosX, tempPet.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                                    {
                                        tempPet.beAttackByWeapon(this);
                                        arrHaveHitFight.Add(tempPet);
                                    }
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < mainGameManger.arrBoss.Count; i++)
                {
                    BossManager boss = mainGameManger.arrBoss[i];
                    // Bosses have no team check. Only those with bWasBorn set are considered.
                    if (boss.bWasBorn)
                    {
                        if (!arrHaveHitFight.Contains(boss))
                        {

                            if (castFloatToInt(Vector2.Distance(new Vector2(boss.iPosX, boss.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                            {
                                boss.beAttackByWeapon(this);
                                arrHaveHitFight.Add(boss);
                            }
                        }
                    }
                }
                // Same owner and team rule as the bucketed buildings.
                for (int i = 0; i < mainGameManger.arrOtherBuild.Count; i++)
                {
                    BuildCs build = mainGameManger.arrOtherBuild[i];
                    if (!arrHaveHitFight.Contains(build))
                    {
                        if (build.belongFight == null || build.belongFight.iPlayerTeam != iTeamId)
                        {
                            if (castFloatToInt(Vector2.Distance(new Vector2(build.iPosX, build.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                            {
                                build.beAttackByWeapon(this);
                                arrHaveHitFight.Add(build);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// One-shot area hit around the bullet's integer position, without the hit list, so each
        /// object in range takes one hit per call. It then spawns the effect, returns the warning
        /// marker and hides the bullet.
        /// </summary>
        public void checkBoom()
        {
            if (weapon.target != 1)
            {
                List<int> arr2 = mainGameManger.getCanCheckBuild(iPosX, iPosY);
                for (int i = 0; i < arr2.Count; i++)
                {
                    List<BuildCs> tempArrBuild = mainGameManger.arrMoreBuild[arr2[i]];
                    for (int j = 0; j < tempArrBuild.Count; j++)
                    {
                        BuildCs build = tempArrBuild[j];
                        if (build.belongFight == null || build.belongFight.iPlayerTeam != iTeamId)
                        {
                            if (castFloatToInt(Vector2.Distance(new Vector2(build.iPosX, build.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                            {
                                build.beAttackByWeapon(this);
                            }
                        }
                    }
                }
            }



            if (weapon.target != 2)
            {
                for (int i = 0; i < mainGameManger.arrPlayerController.Count; i++)
                {
                    Fight fight = mainGameManger.arrPlayerController[i];
                    if (!fight.bDead && fight.iPlayerTeam != iTeamId && fight.rideTower == null)
                    {
                        if (castFloatToInt(Vector2.Distance(new Vector2(fight.iPosX, fight.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                        {
                            fight.beAttackByWeapon(this);
                        }

                        if (fight.pets.Count != 0)
                        {
                            for (int k = 0; k < fight.pets.Count; k++)
                            {
                                BuildCs tempPet = fight.pets[k];

                                if (castFloatToInt(Vector2.Distance(new Vector2(tempPet.iPosX, tempPet.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                                {
                                    tempPet.beAttackByWeapon(this);
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < mainGameManger.arrBoss.Count; i++)
                {
                    BossManager boss = mainGameManger.arrBoss[i];
                    if (boss.bWasBorn)
                    {
                        if (castFloatToInt(Vector2.Distance(new Vector2(boss.iPosX, boss.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                        {
                            boss.beAttackByWeapon(this);
                        }
                    }
                }
                for (int i = 0; i < mainGameManger.arrOtherBuild.Count; i++)
                {
                    BuildCs build = mainGameManger.arrOtherBuild[i];
                    if (build.belongFight == null || build.belongFight.iPlayerTeam != iTeamId)
                    {
                        if (castFloatToInt(Vector2.Distance(new Vector2(build.iPosX, build.iPosY), new Vector2(iPosX, iPosY))) <= weapon.explode * 100)
                        {
                            build.beAttackByWeapon(this);
                        }
                    }

                }
            }


            // No effect or sound while the loading panel is shown.
            if (!mainGameManger.loading.gameObject.activeSelf)
            {
                Transform trans = AppFacade.panelMgr.InitUIPrefebByName(weapon.explode_effect, this.transform.parent).transform;
                // Weapon 22 shows "baozha2" for super shots and "baozha1" otherwise. Weapon 37
                // always uses "baozha1".
                if (weapon.iId == 22)
                {
                    if (bSuper == 1)
                    {
                        trans.Find("baozha1").gameObject.SetActive(false);
                        trans.Find("baozha2").gameObject.SetActive(true);
                    }
                    else
                    {
                        trans.Find("baozha1").gameObject.SetActive(true);
                        trans.Find("baozha2").gameObject.SetActive(false);
                    }
                }
                else if (weapon.iId == 37)
                {
                    trans.Find("baozha1").gameObject.SetActive(true);
                    trans.Find("baozha2").gameObject.SetActive(false);
                }
                // The effect goes at the aim point, which can differ from the sweep center.
                trans.localPosition = new Vector3(iToPosX / 10000f, iToPosY / 10000f, 0f);
                ParticleSystem particle = trans.GetComponent<ParticleSystem>();
                // Advances the system by 0.01 seconds before playing it.
                particle.Simulate(0.01f);
                particle.Play();

                //--播放音乐
                if (weapon.iId == 4 || weapon.iId == 12 || weapon.iId == 9 || weapon.iId == 27 || weapon.iId == 33 || weapon.iId == 37)
                {
                    // Plays only when AppFacade.musicMgr.KEY_2 equals 1.
                    if (AppFacade.musicMgr.KEY_2 == 1 && !mainGameManger.loading.gameObject.activeSelf)
                    {
                        trans.GetComponent<AudioSource>().volume = 0.3f;
                        trans.GetComponent<AudioSource>().minDistance = 0.5f;
                        trans.GetComponent<AudioSource>().maxDistance = 5;
                        trans.GetComponent<AudioSource>().Play();
                    }
                }
            }

            if (explpdeWarn != null)
            {
                // The warning marker goes back to the pool before the bullet hides.
                AppFacade.panelMgr.doDesPoolGameObject(explpdeWarn.gameObject);
            }                
            // The bullet stays hidden in the scene until doTrueDis is called.
            doDis();
        }

        public void doTrueDis()
        {
            // Returns this object to the pool through AppFacade._panelManager.
            AppFacade._panelManager.doDesPoolGameObject(this.gameObject);
        }

        public void checkDis()
        {
            // For locked bullets, a target iBornTimes that differs from the value recorded at init
            // ends the flight without damage. Fixed-aim bullets are never ended here.
            if (weapon.lockTarget == 1 && iBornTimes != moveToTrans.iBornTimes)
            {
                doDis();
            }
        }
    }
}
