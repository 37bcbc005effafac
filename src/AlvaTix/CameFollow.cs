/*
 * Camera follow. While following is on and a target is set, each frame eases toward a point offset
 * from the target along a fixed direction scaled by dist. Once close it snaps and sets locked,
 * then snaps every later frame. It also steps dist toward toDist by a fixed amount each frame.
 * SetFollow, FollowSt, doReset and doSetFollow change the target and flags, and clearing locked
 * brings back the eased approach.
 */
using DG.Tweening;
using UnityEngine;

namespace AlvaTix
{
    public class CameFollow : MonoBehaviour
    {
        private Transform m_trans;

        public Transform follow;
        Vector3 dir;

        bool st = true;

        public float dist = 100f;
        public float toDist = 100f;

        public float disSpeed = 1f;

        public bool locked = false;

        // Use this for initialization
        void Start()
        {
            m_trans = transform;
            // Unit direction with negative y and z, so for positive dist the camera sits below and
            // behind the target along this line.
            dir = new Vector3(0f, -6.5f, -5.45f).normalized;

            // Starting equal means no zoom runs until toDist is changed.
            toDist = dist;
        }

        // Update is called once per frame
        void Update()
        {
            if (st == true)
            {
                if (follow != null)
                {
                    Vector3 targetPoint = follow.position + dir * dist;
                    // The snap threshold is 2 * deltaTime units; the Lerp factor deltaTime/0.2
                    // closes about 8% of the gap per frame at 60 fps.
                    if (Vector3.Distance(targetPoint, m_trans.position) > 2 * Time.deltaTime && !locked)
                    {
                        m_trans.position = Vector3.Lerp(m_trans.position, targetPoint, Time.deltaTime / 0.2f);
                    }
                    else
                    {
                        m_trans.position = targetPoint;
                        locked = true;
                    }

                    // The step is per frame, not scaled by time: dist 100, toDist 103, disSpeed 1
                    // takes three frames, clamping at the target.
                    if (toDist != dist)
                    {

                        if (toDist > dist)
                        {
                            dist += disSpeed;
                            if (dist >= toDist)
                            {
                                dist = toDist;
                            }
                            else
                            {
                                return;
                            }
                        }

                        else if (toDist < dist)
                        {
                            dist -= disSpeed;
                            if (dist <= toDist)
                            {
                                dist = toDist;
                            }
                        }
                    }



                }
            }
        }

        /// <summary>
        /// With follow null, Update does nothing until a new target is set.
        /// </summary>
        public void doReset()
        {
            follow = null;
            st = true;
            locked = false;
        }

        /// <summary>
        /// Needs follow set and Start already run, since it reads both follow and m_trans.
        /// </summary>
        public void doSetFollow()
        {
            st = true;
            locked = false;
            Vector3 targetPoint = follow.position + dir * dist;
            m_trans.position = targetPoint;
        }

        /// <summary>
        /// 设置相机跟随对象
        /// </summary>
        public void SetFollow(Transform _follow)
        {
            this.follow = _follow;
            FollowSt(true);
        }

        /// <summary>
        /// 设置是否跟随
        /// </summary>
        public void FollowSt(bool _st)
        {
            // False halts both movement and zoom; locked is left as it was.
            this.st = _st;

            if (_st == true)
            {
                locked = false;
            }
        }
    }
}
