/*
 * Starts a background scene load by build index. When a callback is given, a coroutine on this
 * component waits for the load and then calls it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlvaTix
{
    /// <summary>
    /// 按 build index 异步加载场景
    /// </summary>
    public class LevelMgr : MonoBehaviour
    {
        /// <summary>
        /// 加载场景, 加载完成后调用 callback (可为 null)
        /// </summary>
        public void LoadTargetLevelAsync(LevelIdx idx, Action callback)
        {
            AsyncOperation async = SceneManager.LoadSceneAsync((int)idx);
            if (callback != null)
            {
                StartCoroutine(waitLoad(async, callback));
            }
        }

        IEnumerator waitLoad(AsyncOperation async, Action callback)
        {
            // Yielding the operation resumes this coroutine once loading completes.
            yield return async;
            callback();
        }
    }
}
