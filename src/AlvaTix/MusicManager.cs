/*
 * Plays one looping background track at a time from Resources "Sound/", on an AudioSource the
 * component adds to itself. A play request does nothing while music is switched off in
 * PlayerPrefs, or while the same track is already playing, so repeated calls don't restart it.
 */
using UnityEngine;

namespace AlvaTix
{
    /// <summary>
    /// 背景音乐和音效开关. 音乐开关是 PlayerPrefs "Set1" (0 关), 音效开关是 KEY_2 (0 关).
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        public static string BGM = "BGM";
        /// <summary>
        /// 跑步声, 正在播放时不重新开始
        /// </summary>
        public static string RUN = "run";

        /// <summary>
        /// 音效开关: 1 开, 0 关
        /// </summary>
        public int KEY_2 = 1;

        AudioSource audioSource;
        string sNowMusic;

        void Awake()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = true;
        }

        /// <summary>
        /// 播放或停止背景音乐; 音乐开关关着时不播放
        /// </summary>
        public void PlayBacksound(string name, bool play)
        {
            if (!play)
            {
                audioSource.Stop();
                return;
            }
            // GetInt returns 0 for an unset key, so music stays off until Set1 is saved with a
            // nonzero value.
            if (PlayerPrefs.GetInt("Set1") == 0)
            {
                return;
            }
            if (audioSource.isPlaying && name.Equals(sNowMusic))
            {
                return;
            }
            sNowMusic = name;
            audioSource.clip = LoadAudioClip(name);
            audioSource.Play();
        }

        public AudioClip LoadAudioClip(string name)
        {
            return Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
        }
    }
}
