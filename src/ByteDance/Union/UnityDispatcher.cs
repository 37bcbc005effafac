using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// Runs posted actions on Unity's main thread. The SDK answers from its own threads, so every
    /// Android_* callback posts here. An action posted during a frame runs in the Update of a
    /// later frame, in the order posted.
    /// </summary>
    public class UnityDispatcher : MonoBehaviour
    {
        private static readonly object _lock = new object();
        private static UnityDispatcher _instance;
        // Posted since the last frame ended.
        private static List<Action> _posted = new List<Action>();
        // Posted before the last frame ended; they run in the next Update.
        private static List<Action> _due = new List<Action>();

        public static void PostTask(Action task)
        {
            lock (_lock)
            {
                // Made on first use and kept across scene loads. After the engine is reset the
                // old one compares == null: a new one is made and what the old run posted is
                // dropped with it.
                if (_instance == null)
                {
                    _posted.Clear();
                    _due.Clear();
                    GameObject go = new GameObject("UnityDispatcher");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<UnityDispatcher>();
                }
                _posted.Add(task);
            }
        }

        private void Update()
        {
            List<Action> due;
            lock (_lock)
            {
                due = _due;
                _due = new List<Action>();
            }
            foreach (Action task in due)
            {
                task();
            }
        }

        private void LateUpdate()
        {
            lock (_lock)
            {
                _due.AddRange(_posted);
                _posted.Clear();
            }
        }
    }
}
