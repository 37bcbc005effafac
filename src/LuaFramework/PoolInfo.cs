/*
 * Serializable settings for one object pool: name, prefab, size and whether the size is fixed.
 */
using System;
using UnityEngine;

namespace LuaFramework
{
    [Serializable]
    public class PoolInfo
    {
        public string poolName;
        public GameObject prefab;
        public int poolSize;
        public bool fixedSize;
    }
}
