using UnityEngine;

namespace AlvaTix {
    /// <summary>
    /// 碰撞信息
    /// </summary>
    public class CollisionInfo {
        /// <summary>
        /// 推开方向
        /// </summary>
        public Vector3 dir;

        /// <summary>
        /// 重叠长度
        /// </summary>
        public int iLen;

        /// <summary>
        /// 碰撞到的物体
        /// </summary>
        public GameItemCs itemCs;
    }
}
