/*
 * Base component for game entities, holding static collision on a fixed-point grid where world
 * positions are multiplied by 10000 and rounded to ints. Rectangle obstacles register in the
 * shared static arrStaticCs list through initShapInfo with shape 1. An item with radius r then
 * calls checkStaticCol, which tests its circle against every registered rectangle through CollDc
 * and ColCirRect and collects push directions and overlap depths. checkStaticStaticColPoint tests
 * a single point against the map bounds in Contans and against each rectangle. Subclasses override
 * the empty virtual hit and mark methods.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏实体基类
/// </summary>
namespace AlvaTix {
    public class GameItemCs : MonoBehaviour {
        /// <summary>
        /// 物体类型
        /// </summary>
        public int iItemSort;

        /// <summary>
        /// X轴位置
        /// </summary>
        public int iPosX;

        /// <summary>
        /// Y轴位置
        /// </summary>
        public int iPosY;

        /// <summary>
        /// 真实位置
        /// </summary>
        public Vector3 iRealPosition;

        //位置控件
        public Transform m_trans;

        /// <summary>
        /// 出生检测次数
        /// </summary>
        public int iBornTimes = 0;

        /// <summary>
        /// 形状类型1矩形
        /// </summary>
        public int iShape;

        /// <summary>
        /// 位置1X
        /// </summary>
        public int iPos1X;

        /// <summary>
        /// 位置1Y
        /// </summary>
        public int iPos1Y;

        /// <summary>
        /// 位置2X
        /// </summary>
        public int iPos2X;

        /// <summary>
        /// 位置2Y
        /// </summary>
        public int iPos2Y;

        /// <summary>
        /// 半径
        /// </summary>
        public int r;

        /// <summary>
        /// 角度
        /// </summary>
        public float iAngle;

        /// <summary>
        /// 宽度
        /// </summary>
        public int iWidth;

        /// <summary>
        /// 高度
        /// </summary>
        public int iHigh;

        /// <summary>
        /// 攻击范围
        /// </summary>
        public int iBeAttackDis;

        /// <summary>
        /// 当前身上标记数量
        /// </summary>
        public int bBiaojiTimes=0;

        /// <summary>
        /// 全局static构建
        /// </summary>
        public static List<GameItemCs> arrStaticCs = new List<GameItemCs>();

        /// <summary>
        /// 被武器击中
        /// </summary>
        /// <param name="cs"></param>
        public virtual void beAttackByWeapon(BulletCs cs) {

        }

        /// <summary>
        /// 被建筑攻击；
        /// </summary>
        public virtual void beAttackByBuild(int damage, Fight attackFight, bool bByPlayer = false, int iKillSort = 0) {
        }

        /// <summary>
        /// 构建被技能攻击
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="fight"></param>
        public virtual void beAttackBySkill(int iId, Vector3 vec, Fight fight) {

        }

        /// <summary>
        /// 加标记
        /// </summary>
        /// <param name="bSuper"></param>
        public virtual void addBiaoji(bool bSuper) {

        }

        /// <summary>
        /// 静态碰撞检测
        /// </summary>
        /// <returns></returns>
        public List<CollisionInfo> checkStaticCol(bool bShow = false) {
            // Returns null rather than an empty list when nothing overlaps, so callers must
            // null-check. Otherwise it returns one entry per overlapping rectangle, with itemCs
            // set to that rectangle.
            List<CollisionInfo> arr = new List<CollisionInfo>();
            Fight cs = transform.GetComponent<Fight>();
            for (int i = 0; i < arrStaticCs.Count; i++) {
                GameItemCs colCs = arrStaticCs[i];
                // bShow makes CollDc read the live transform position instead of the stored
                // iPosX/iPosY.
                CollisionInfo d = CollDc(this, colCs, bShow);
                if (d != null) {
                    d.itemCs = colCs;
                    arr.Add(d);
                }
            }
            if (arr.Count != 0) {
                return arr;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 查看静态坐标
        /// </summary>
        /// <param name="iPosX"></param>
        /// <param name="iPosY"></param>
        /// <returns></returns>
        public bool checkStaticStaticColPoint(int iPosX, int iPosY) {
            // A point beyond plus or minus BIANJIE_X or BIANJIE_Y counts as blocked before any
            // rectangle is checked. A point exactly on a bound is inside. The first overlapping
            // rectangle ends the scan.
            if (iPosX < -Contans.BIANJIE_X) {
                return true;
            }
            if (iPosX > Contans.BIANJIE_X) {
                return true;
            }
            if (iPosY < -Contans.BIANJIE_Y) {
                return true;
            }
            if (iPosY > Contans.BIANJIE_Y) {
                return true;
            }
            for (int i = 0; i < arrStaticCs.Count; i++) {
                GameItemCs colCs = arrStaticCs[i];
                bool b = CollDcPoint(iPosX, iPosY, colCs);
                if (b) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 初始化形状信息
        /// </summary>
        public void initShapInfo(int iShape, int iWidth, int iHeight) {
            this.iShape = iShape;
            // Only shape 1 stores the fixed-point centre, rotation and size and registers the item
            // as an obstacle. Each such call adds it again, so calling twice leaves a duplicate in
            // arrStaticCs. For example, x 1.23456 becomes iPosX 12346 and iRealPosition.x 1.2346.
            if (iShape == 1) {
                iPosX = castFloatToInt(transform.position.x * 10000);
                iPosY = castFloatToInt(transform.position.y * 10000);
                iRealPosition = new Vector3(iPosX / 10000f, iPosY / 10000f, 0);
                iAngle = transform.eulerAngles.z;
                this.iWidth = iWidth;
                this.iHigh = iHeight;
                arrStaticCs.Add(this);
            } else {
                this.r = iWidth;
                this.r = 1250;
            }
        }

        /// <summary>
        /// 获取距离
        /// </summary>
        /// <param name="cs1"></param>
        /// <param name="cs2"></param>
        public static int getDistanceByVe2(GameItemCs cs1, GameItemCs cs2) {
            // The result is the rounded distance between stored grid positions, in iPosX/iPosY
            // units rather than world units.
            return castFloatToInt(Vector2.Distance(new Vector2(cs1.iPosX, cs1.iPosY), new Vector2(cs2.iPosX, cs2.iPosY)));
        }

        /// <summary>
        /// 获取距离
        /// </summary>
        /// <returns></returns>
        public static int getDistanceByVe3() {
            return 0;
        }

        /// <summary>
        /// 碰撞检测机制
        /// </summary>
        /// <param name="itemCs1"></param>
        /// <param name="itemCs2"></param>
        /// <returns></returns>
        public static CollisionInfo CollDc(GameItemCs itemCs1, GameItemCs itemCs2, bool bShow) {
            // itemCs1 supplies the circle and itemCs2 the rectangle. With bShow, the circle centre
            // is the current transform position times 10000 and rounded.
            if (bShow) {
                return ColCirRect(itemCs2.iAngle, castFloatToInt(itemCs1.transform.position.x * 10000), castFloatToInt(itemCs1.transform.position.y * 10000), itemCs1.r, itemCs2.iPosX, itemCs2.iPosY, itemCs2.iWidth, itemCs2.iHigh);
            } else {
                return ColCirRect(itemCs2.iAngle, itemCs1.iPosX, itemCs1.iPosY, itemCs1.r, itemCs2.iPosX, itemCs2.iPosY, itemCs2.iWidth, itemCs2.iHigh);
            }
        }

        /// <summary>
        /// 点碰撞检测机制
        /// </summary>
        /// <param name="iPosX"></param>
        /// <param name="iPosY"></param>
        /// <param name="itemCs2"></param>
        /// <returns></returns>
        public static bool CollDcPoint(int iPosX, int iPosY, GameItemCs itemCs2) {
            return ColPointRect(itemCs2.iAngle, iPosX, iPosY, itemCs2.iPosX, itemCs2.iPosY, itemCs2.iWidth, itemCs2.iHigh);
        }

        /// <summary>
        /// 浮点转化
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static int castFloatToInt(float a) {
            // System.Math.Round rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4.
            // Values outside the int range give an unspecified result from the cast.
            int a2 = (int)System.Math.Round(a);
            return a2;
        }

        /// <summary>
        /// 计算成功后碰撞信息
        /// </summary>
        public static CollisionInfo ColCirRect(float iEr, int iCirX, int iCirY, int R, int iRectCenterX, int iRectCenterY, int iWidth, int iHeight) {
            // x0, y0 转换后的圆心  ox = cosA*(x - px) + sinA*(y - py) + px; oy = -sinA*(x - px) + cosA*(y - py) + py;
            float newchao = 3.1415927f * iEr / 180;
            // newX/newY are the rectangle's lower-left corner in its own unrotated frame. Integer
            // halving drops an odd unit, so a width of 101 gives an offset of 50.
            int newX = iRectCenterX - iWidth / 2;
            int newY = iRectCenterY - iHeight / 2;
            // Rotating the circle centre by -iEr about the rectangle centre lets the test run
            // against an axis-aligned rectangle.
            int iCirX2 = castFloatToInt(Mathf.Cos(newchao) * (iCirX - iRectCenterX) + Mathf.Sin(newchao) * (iCirY - iRectCenterY)) + iRectCenterX;
            int iCirY2 = castFloatToInt(-Mathf.Sin(newchao) * (iCirX - iRectCenterX) + Mathf.Cos(newchao) * (iCirY - iRectCenterY)) + iRectCenterY;
            int x;
            // Clamping the rotated centre into the rectangle gives its nearest point. When the
            // centre lies inside, that point is the centre itself.
            if (iCirX2 < newX) {
                x = newX;
            } else {
                if (iCirX2 > newX + iWidth) {
                    x = newX + iWidth;
                } else {
                    x = iCirX2;
                }
            }
            int y;
            if (iCirY2 < newY) {
                y = newY;
            } else {
                if (iCirY2 > newY + iHeight) {
                    y = newY + iHeight;
                } else {
                    y = iCirY2;
                }
            }
            // Inside the rectangle the distance is 0, so any R above 0 collides, but d is zero and
            // normalized yields a zero push direction.
            int distance = findDistance(iCirX2, iCirY2, x, y);
            // The strict less-than means touching exactly at R is no collision. Example: a centre
            // 30 to the right of an edge with R 50 gives distance 30, iLen 20 and a +x direction
            // before rotation back.
            if (distance < R) {
                CollisionInfo cc = new CollisionInfo();
                Vector3 d = new Vector3(iCirX2 - x, iCirY2 - y, 0);
                // The push direction is rotated back to world space by the rectangle's angle,
                // iEr.
                cc.dir = Quaternion.AngleAxis(iEr, new Vector3(0, 0, 1)) * d.normalized;
                cc.iLen = R - distance;
                return cc;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 点碰撞
        /// </summary>
        /// <param name="iEr"></param>
        /// <param name="PointX"></param>
        /// <param name="PointY"></param>
        /// <param name="iRectCenterX"></param>
        /// <param name="iRectCenterY"></param>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        /// <returns></returns>
        public static bool ColPointRect(float iEr, int PointX, int PointY, int iRectCenterX, int iRectCenterY, int iWidth, int iHeight) {
            float newchao = 3.1415927f * iEr / 180;
            // This is the same inverse rotation as ColCirRect, bringing the point into the
            // rectangle's axis-aligned frame.
            int iCirX2 = castFloatToInt(Mathf.Cos(newchao) * (PointX - iRectCenterX) + Mathf.Sin(newchao) * (PointY - iRectCenterY)) + iRectCenterX;
            int iCirY2 = castFloatToInt(-Mathf.Sin(newchao) * (PointX - iRectCenterX) + Mathf.Cos(newchao) * (PointY - iRectCenterY)) + iRectCenterY;
            // The strict comparisons treat a point exactly on an edge as outside. Width and height
            // are halved with integer division here too.
            if (iCirX2 > iRectCenterX - iWidth / 2 && iCirX2 < iRectCenterX + iWidth / 2 && iCirY2 > iRectCenterY - iHeight / 2 && iCirY2 < iRectCenterY + iHeight / 2) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 计算距离
        /// </summary>
        /// <param name="fromX"></param>
        /// <param name="fromY"></param>
        /// <param name="toX"></param>
        /// <param name="toY"></param>
        /// <returns></returns>
        public static int findDistance(int fromX, int fromY, int toX, int toY) {
            int dertaX = Mathf.Abs(fromX - toX);
            int dertaY = Mathf.Abs(fromY - toY);
            // Any axis gap above 10000 returns 100000 without a square root. This also keeps the
            // squared sum far below int overflow, since each square is at most 100000000. Gaps of
            // 3 and 4 give 5.
            if (dertaX > 10000 || dertaY > 10000) {
                return 100000;
            }
            return castFloatToInt(Mathf.Sqrt(dertaX * dertaX + dertaY * dertaY));
        }
    }
}
