using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// Marks the attachment points of a hero model (and of a pet's "Man"). The transforms are set in
    /// the prefab: pos holds "Weapon"/"Weapon1", pos2 holds "Boom" (the carried bomb), otherEff1
    /// and otherEff2 hold role 1's "jian1"/"jian2" effects.
    /// </summary>
    public class WeaponHandPos : MonoBehaviour
    {
        public Transform pos;
        public Transform pos2;
        public Transform otherEff1;
        public Transform otherEff2;
    }
}
