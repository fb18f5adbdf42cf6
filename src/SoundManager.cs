/*
 * Plays sound effects by id through one AudioSource, which the first call adds to the manager's
 * object, and loads each clip only once, then caches it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效管理器：按 id 播放 Resources/Sound 下的音效
/// </summary>
public class SoundManager : BaseManage<SoundManager>
{
    private AudioSource audioSource;
    private Dictionary<int, AudioClip> clipDic = new Dictionary<int, AudioClip>();

    public void playEffectById(int id)
    {
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        if (!clipDic.ContainsKey(id))
        {
            // Resources.Load gives null for a missing clip, and that null is cached too, so it is
            // never loaded again.
            clipDic.Add(id, Resources.Load<AudioClip>("Sound/" + id));
        }
        audioSource.PlayOneShot(clipDic[id]);
    }
}
