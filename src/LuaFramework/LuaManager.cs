/*
 * An empty manager type that adds nothing to Manager.
 */
using UnityEngine;

namespace LuaFramework {
    public class LuaManager : Manager {
    }
}
