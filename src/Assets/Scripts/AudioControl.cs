/*
 * Plays music and sound effects through two Unity AudioSources, a base source and a sub source,
 * each of which can run a looping background track or a one-shot effect. Clips are loaded from
 * Resources at the path Params.getAudioClipPath returns. A static Hashtable shared by every
 * instance caches the clips LoadSource loads. The play methods use a cached clip when there is
 * one, and otherwise load the clip directly without caching it. Each play call is gated by Setup's
 * BGM or effect-sound flag, sets that source's volume before playing, and records the requested
 * enum value for the getters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioControl : MonoBehaviour
{
    private enum AudioSort { BGM, EffectSound };
    /// <summary>
    /// Source used by PlayBGM and both PlayEffectSound overloads; every play, stop, volume and loop
    /// call on it dereferences it, so it must be assigned first.
    /// </summary>
    public AudioSource as_Base;
    public AudioSource as_Sub;

    /// <summary>
    /// Enum value of the last clip requested on the base source; it stays set after the clip ends
    /// or StopBase runs, so it reports the last request, not what is audible.
    /// </summary>
    Params.AudioClip ac_Base;
    Params.AudioClip ac_Sub;

    /// <summary>
    /// Static, so every AudioControl shares one cache. Keys are Params.AudioClip values; a value is
    /// null when Resources.Load found no AudioClip at the path.
    /// </summary>
    public static Hashtable ht_AudilClipList = new Hashtable();

    // Start is called before the first frame update
    void Start()
    {
        // Preloads the click clip into the shared cache as soon as the component starts.
        LoadSource(Params.AudioClip.ButtonClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DontDestory()
    {
        // Keeps this GameObject and both sources alive across scene loads; Unity applies this only
        // to root GameObjects.
        DontDestroyOnLoad(transform.gameObject);
    }

    public void PlayButtonClick()
    {
        // Uses the sub source so music on the base source keeps playing. Volume is not reset here,
        // so the click plays at the sub source's current level, for example 0.5 after SubPlayBGM.
        // ac_Sub is also left unchanged.
        if (Setup.getEffectSound() == true)
        {
            LoadSource(Params.AudioClip.ButtonClick);
            as_Sub.clip = (AudioClip)ht_AudilClipList[Params.AudioClip.ButtonClick];
            as_Sub.Play();
        }
    }

    public void LoadSource(Params.AudioClip audioClip)
    {
        // The check is needed because Hashtable.Add throws on a duplicate key. A null load result
        // is still stored, so a missing asset is cached as null and not loaded again.
        if(ht_AudilClipList.ContainsKey(audioClip) == false)
        {
            ht_AudilClipList.Add(audioClip, Resources.Load(Params.getAudioClipPath(audioClip), typeof(AudioClip)) as AudioClip);
        }
    }

    public void RemoveSource(Params.AudioClip audioClip)
    {
        if (ht_AudilClipList.ContainsKey(audioClip) == true)
        {
            // Drops only the cache entry; a source already holding this clip keeps it.
            ht_AudilClipList.Remove(audioClip);
        }
    }

    public void RemoveSourceAll()
    {
        // Empties the cache for every instance, because the table is static.
        ht_AudilClipList.Clear();
    }

    /// <summary>
    /// Plays on the base source at half volume and loops it. An uncached clip is loaded on each
    /// call and never added to the cache.
    /// </summary>
    public void PlayBGM(Params.AudioClip audioClip)
    {
        if (Setup.getBGM() == true)
        {
            setBaseVolume(0.5f);
            ac_Base = audioClip;
            if (ht_AudilClipList.ContainsKey(audioClip))
            {
                as_Base.clip = (AudioClip)ht_AudilClipList[audioClip];
            }
            else
            {
                as_Base.clip = Resources.Load(Params.getAudioClipPath(audioClip), typeof(AudioClip)) as AudioClip;
            }
            as_Base.Play();
            as_Base.loop = true;
        }
    }

    /// <summary>
    /// Same as PlayBGM but on the sub source. It is still gated by the BGM flag.
    /// </summary>
    public void SubPlayBGM(Params.AudioClip audioClip)
    {
        if (Setup.getBGM() == true)
        {
            setSubVolume(0.5f);
            ac_Sub = audioClip;
            if (ht_AudilClipList.ContainsKey(audioClip))
            {
                as_Sub.clip = (AudioClip)ht_AudilClipList[audioClip];
            }
            else
            {
                as_Sub.clip = Resources.Load(Params.getAudioClipPath(audioClip), typeof(AudioClip)) as AudioClip;
            }
            as_Sub.Play();
            as_Sub.loop = true;
        }
    }

    /// <summary>
    /// Plays once at full volume on the base source, replacing any music there, because one
    /// AudioSource plays one clip at a time.
    /// </summary>
    public void PlayEffectSound(Params.AudioClip audioClip)
    {
        if (Setup.getEffectSound() == true)
        {
            setBaseVolume(1f);
            ac_Base = audioClip;
            if (ht_AudilClipList.ContainsKey(audioClip))
            {
                as_Base.clip = (AudioClip)ht_AudilClipList[audioClip];
            }
            else
            {
                as_Base.clip = Resources.Load(Params.getAudioClipPath(audioClip), typeof(AudioClip)) as AudioClip;
            }
            as_Base.Play();
            as_Base.loop = false;
        }
    }

    /// <summary>
    /// Same as the one-argument overload, but the base volume is taken from fl_Volume.
    /// </summary>
    public void PlayEffectSound(Params.AudioClip audioClip, float fl_Volume)
    {
        if (Setup.getEffectSound() == true)
        {
            setBaseVolume(fl_Volume);
            ac_Base = audioClip;
            if (ht_AudilClipList.ContainsKey(audioClip))
            {
                as_Base.clip = (AudioClip)ht_AudilClipList[audioClip];
            }
            else
            {
                as_Base.clip = Resources.Load(Params.getAudioClipPath(audioClip), typeof(AudioClip)) as AudioClip;
            }
            as_Base.Play();
            as_Base.loop = false;
        }
    }

    /// <summary>
    /// One-shot on the sub source at full volume, gated by the effect-sound flag.
    /// </summary>
    public void SubPlayEffectSound(Params.AudioClip audioClip)
    {
        if (Setup.getEffectSound() == true)
        {
            setSubVolume(1f);
            ac_Sub = audioClip;
            if (ht_AudilClipList.ContainsKey(audioClip))
            {
                as_Sub.clip = (AudioClip)ht_AudilClipList[audioClip];
            }
            else
            {
                as_Sub.clip = Resources.Load(Params.getAudioClipPath(audioClip), typeof(AudioClip)) as AudioClip;
            }
            as_Sub.Play();
            as_Sub.loop = false;
        }
    }

    public void SubPlayEffectSound(Params.AudioClip audioClip, float fl_Volume)
    {
        if (Setup.getEffectSound() == true)
        {
            setSubVolume(fl_Volume);
            ac_Sub = audioClip;
            if (ht_AudilClipList.ContainsKey(audioClip))
            {
                as_Sub.clip = (AudioClip)ht_AudilClipList[audioClip];
            }
            else
            {
                as_Sub.clip = Resources.Load(Params.getAudioClipPath(audioClip), typeof(AudioClip)) as AudioClip;
            }
            as_Sub.Play();
            as_Sub.loop = false;
        }
    }

    public Params.AudioClip getBaseAudioClip()
    {
        return ac_Base;
    }

    public Params.AudioClip getSubAudioClip()
    {
        return ac_Sub;
    }

    public bool isBasePlaying()
    {
        // False once a one-shot has finished or after StopBase.
        return as_Base.isPlaying;
    }

    public bool isSubPlaying()
    {
        return as_Sub.isPlaying;
    }

    public void StopBase()
    {
        // Leaves ac_Base unchanged, so getBaseAudioClip still returns the stopped clip.
        as_Base.Stop();
    }

    public void StopSub()
    {
        as_Sub.Stop();
    }

    public void setBaseVolume(float fl_Volume)
    {
        as_Base.volume = fl_Volume;
    }

    public void setSubVolume(float fl_Volume)
    {
        as_Sub.volume = fl_Volume;
    }

    public void setBaseLoop(bool bl_Loop)
    {
        // The next play call on the base source overwrites this, because every play method sets
        // loop itself.
        as_Base.loop = bl_Loop;
    }

    public void setSubLoop(bool bl_Loop)
    {
        as_Sub.loop = bl_Loop;
    }
}
