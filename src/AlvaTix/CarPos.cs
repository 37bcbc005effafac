using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// Marks the attachment points of a mount, the sea monster and the build-58 tower, set in the
    /// prefab: carWeaponPos holds the rider's "Seat", carBulletPos holds the mount weapon "Weapon".
    /// </summary>
    public class CarPos : MonoBehaviour
    {
        public Transform carWeaponPos;
        public Transform carBulletPos;
    }
}
