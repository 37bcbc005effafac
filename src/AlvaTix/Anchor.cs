/*
 * Unity component that stores a base movement speed of 120, several public integer speed bonus
 * fields, a rotation speed of 1380, a moving flag, and an attack target with its Fight object and
 * a position index.
 */
using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// 瞄点
    /// </summary>
    public class Anchor : MonoBehaviour
    {
        /// <summary>
        /// Base speed; the public moveSpAdd fields are per-source bonuses, each left at 0 when that
        /// source is inactive.
        /// </summary>
        int moveSp = 120;
        public int moveSpAdd = 0; //折叠时1  正常时为0
        public int moveSpAddTool = 0;  //正常为0，有道具移动速度增加时为n
        public int moveSpAddByPet = 0;  //正常为0，宠物般的吗喽吧
        public int moveSpAddBySkill = 0;  //正常为0，吃宝石加速度消除后
        public int moveSpAddByTeamPet= 0;
        public int moveSpAddByTeamPetTimes = 0;
       

        float rotaSp = 1380f;
        Vector3 vec_move = Vector3.zero;
        bool rot;
    
        /// <summary>
        /// Target transform, its Fight component and iMyPos are public so other components can
        /// assign them.
        /// </summary>
        public Transform attackTarget;
        public Fight     attackFight; 
        public int  iMyPos;
       
        public bool  move = false; //移动中
        // Use this for initialization
        void Start()
        {
    
        }

        
        void Update()
        {
        }


        public void doFrameMove()
        {
        }



        public void SetMoveDir(int  iAngle)
        {      
        }



    }

}
