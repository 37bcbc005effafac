/*
 * A MonoBehaviour whose Awake is called by Unity and does nothing.
 */
using UnityEngine;

namespace LuaFramework {
    public class Main : MonoBehaviour {
        void Awake() {
        }
    }
}
