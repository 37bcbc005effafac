/*
 * Pairs a weapon with a Fight and a countdown; createBuffer starts the countdown at 150.
 */
using UnityEngine;

namespace AlvaTix
{
    public class Buffer
    {
        public Weapon weapon;
        public int iTimes;//150*n;

        public Fight beLgFight;


        public static Buffer createBuffer()
        {
            Buffer res = new Buffer();
            res.iTimes = 150;

            return res;
        }
    }
}
