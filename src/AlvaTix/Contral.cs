/*
 * A MonoBehaviour holding fight, joystick and direction fields, whose Start and FixedUpdate are
 * empty.
 */
using UnityEngine;

namespace AlvaTix
{
    // 摇杆基类(默认虚拟摇杆)
    public class Contral : MonoBehaviour
    {
        private Fight m_fight;
		
        bool useMouse = false; // 暂时测试
        
        private JoyStick joyStick;
        private Vector3 dir = Vector3.zero;
		Vector3 dir_new = Vector3.zero;
		
		Vector3 pos;

        void Start()
        {


        }

        void FixedUpdate()
        {

        }

       
    }
}
