/*
 * An empty loader class with no members.
 */
using UnityEngine;

namespace LuaFramework {
    public class LuaLoader {
    }
}
