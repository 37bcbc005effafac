/*
 * doInit registers this object's BoxCollider2D size, scaled by 10000 into integers, through
 * initShapInfo, and doEnd removes the object from arrStaticCs.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AlvaTix
{
    public class StaticCs :GameItemCs
    {
        public void doInit()
        {
            initShapInfo(1, castFloatToInt(transform.GetComponent<BoxCollider2D>().size.x * 10000), castFloatToInt(transform.GetComponent<BoxCollider2D>().size.y * 10000));
        }

        void Update()
        {

        }

        public void doEnd()
        {
            arrStaticCs.Remove(this);
        }
        
    }
}
