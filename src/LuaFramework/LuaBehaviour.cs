/*
 * An empty type that adds nothing to what it inherits from View.
 */
using UnityEngine;

namespace LuaFramework {
    public class LuaBehaviour : View {
    }
}
