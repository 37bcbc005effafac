/*
 * Static geometry helpers, mostly on the XZ ground plane. Contains reads x and z directly, and the
 * segment and distance checks first drop Y through IgnoreYAxis. IsParallel and IsVertical compare
 * full 3D directions, and GetMaxValueOrMinValueInArray is a plain array scan.
 */
using UnityEngine;

namespace AlvaTix
{
    public class CalculateRelatedHelps
    {

        /// <summary>
        /// 目标点是否在多边形内
        /// </summary>
        /// <param name="point">多边形</param>
        /// <param name="p">目标点</param>
        public static bool Contains(Vector3[] point, Vector3 p)
        {
            bool result = false;
            // j trails i, so each pass tests the edge from point[j] to point[i], starting with the
            // closing edge from the last vertex to the first; an empty array skips the loop and
            // returns false.
            for (int i = 0, j = point.Length - 1; i < point.Length; j = i++)
            {
                // The first test keeps only edges that straddle z = p.z, which also keeps the
                // divisor nonzero; the second finds the edge's x at p.z and counts a crossing when
                // p lies left of it. Square (0,0),(2,0),(2,2),(0,2) in XZ with p=(1,1): only edge
                // (2,0)-(2,2) counts, since 1 < 2, so the result is true.
                if ((point[i].z > p.z) != (point[j].z > p.z) &&
                    p.x < (point[j].x - point[i].x) * (p.z - point[i].z) / (point[j].z - point[i].z) + point[i].x)
                {
                    // Each crossing flips the flag, so an odd count means inside.
                    result = !result;
                }
            }

            return result;
        }

        /// <summary>
        /// 忽略Y轴
        /// </summary>
        public static Vector2 IgnoreYAxis(Vector3 vector3)
        {
            // The returned y holds the world z.
            return new Vector2(vector3.x, vector3.z);
        }

        /// <summary>
        /// 获取数组最大或最小值
        /// </summary>
        public static Vector2 GetMaxValueOrMinValueInArray(float[] array, bool max = true)
        {
            int index = 0; //记录下标
            // An empty array throws here; the strict comparisons below keep the first index on
            // ties.
            float temp = array[0]; //以第一个元素为参照
            for (int i = 0; i < array.Length; i++)
            {
                // && binds tighter than ||, so this reads as (max and greater) or (not max and
                // smaller).
                if (max && array[i] > temp || !max && array[i] < temp)
                {
                    temp = array[i];
                    index = i;
                }

            }
            // Value goes in x and index in y as a float; [3,7,7,1] with max gives (7,1).
            return new Vector2(temp, index);
        }

        /// <summary>
        /// 指定点是否在两点之间
        /// </summary>
        /// <param name="startPoint">开始点</param>
        /// <param name="endPoint">结束点</param>
        /// <param name="targetPoint">目标点</param>
        public static bool IsBetweenTwoPoints(Vector3 startPoint, Vector3 endPoint, Vector3 targetPoint)
        {
            // Each pair of vectors meets at one endpoint, so the angles are those at start and at
            // end between the segment and the target; both at most 90 degrees means the target
            // projects onto the segment, however far off the line it is. Start (0,0), end (10,0):
            // target (5,3) gives about 31 degrees at each end and true; (12,0) gives 180 at end
            // and false.
            Vector2 vectorST = IgnoreYAxis(startPoint) - IgnoreYAxis(endPoint);
            Vector2 vectorSTarget = IgnoreYAxis(startPoint) - IgnoreYAxis(targetPoint);
            Vector2 vectorET = IgnoreYAxis(endPoint) - IgnoreYAxis(startPoint);
            Vector2 vectorETarget = IgnoreYAxis(endPoint) - IgnoreYAxis(targetPoint);
            //计算两个向量之间的夹角
            float angleS = Vector2.Angle(vectorST, vectorSTarget);
            float angleE = Vector2.Angle(vectorET, vectorETarget);

            if (angleS <= 90 && angleE <= 90)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是平行向量
        /// </summary>
        public static bool IsParallel(Vector3 lhs, Vector3 rhs)
        {

            // Compared with Mathf.Approximately, so small rounding error in the dot product of
            // parallel vectors is tolerated. Zero vectors normalize to zero and give 0.
            if (Mathf.Approximately(Mathf.Abs(Vector3.Dot(lhs.normalized, rhs.normalized)), 1f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否垂直向量
        /// </summary>
        public static bool IsVertical(Vector3 lhs, Vector3 rhs)
        {

            // Exact zero with no tolerance, unlike IsParallel; a zero vector also gives 0 here and
            // returns true.
            if (Mathf.Abs(Vector3.Dot(lhs.normalized, rhs.normalized)) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 点到直线距离
        /// </summary>
        public static float PointToStraightlineDistance(Vector3 lineStartPoint, Vector3 lineEndPoint, Vector3 targetPoint)
        {
            Vector2 lineStartPositon = IgnoreYAxis(lineStartPoint);
            Vector2 lineEndPositon = IgnoreYAxis(lineEndPoint);
            // 得到直线的方程 用于求直线方程的系数
            float tempCoefficientOfA = lineEndPositon.y - lineStartPositon.y;
            float tempCoefficientOfB = lineStartPositon.x - lineEndPositon.x;
            float tempCoefficientOfC = lineEndPositon.x * lineStartPositon.y - lineStartPositon.x * lineEndPositon.y;
            //根据点到直线的距离公式，计算点到直线的距离
            float tempDistance = Mathf.Sqrt(
                tempCoefficientOfA * tempCoefficientOfA + tempCoefficientOfB * tempCoefficientOfB);
            Vector2 tempTargetPosition = IgnoreYAxis(targetPoint);
            return Mathf.Abs((tempCoefficientOfA * tempTargetPosition.x + tempCoefficientOfB * tempTargetPosition.y +
                    tempCoefficientOfC) / tempDistance);
        }
    }
}
