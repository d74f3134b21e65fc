/*
 * Plays background music and sound effects through a set of child AudioSources that the first
 * instance builds in Awake; any later instance destroys its own GameObject. Background playback is
 * gated by LocalDataMgr.BgSoundOn and effects by GameSoundOn, both read at call time. The
 * BgSoundChange event starts or stops the UI background track. Each effect type maps to one
 * channel source, and each play stops what that source was playing, so sounds on the same channel
 * cut each other off while sounds on different channels overlap.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Awake, and stays null until then.
    /// </summary>
    public static SoundManager instance { get; private set; } 
    
    AudioSource asBattleBackGround;
    AudioSource asUIBackGround;

    AudioSource asDeath;

	AudioSource asExplode;

    AudioSource asKill;
    AudioSource asLevel;

    AudioSource asEffectDefault;
    AudioSource gold;
    AudioSource buttonClick;
    AudioSource poke;
        
    AudioSource asEffectFullVolume;

    /// <summary>
    /// Init must run before any play call, because the AudioSource fields are assigned only there.
    /// </summary>
    void Awake()
    {
        if(instance != null)
        {
            Object.Destroy(gameObject);
        }
        else
        {
            instance = this;
            Init();
            Singleton<EventManager>.Instance.AddEventListener("BgSoundChange", BgSoundChangeEventHandler);
        }
    }

    void OnDestroy()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("BgSoundChange", BgSoundChangeEventHandler);
    }

    /// <summary>
    /// Everything hangs under one SoundParent child of this object. The volumes set here are the
    /// base levels that setAllVol later scales.
    /// </summary>
    void Init()
    {
        //总声源
        GameObject gameObj = new GameObject("SoundParent");

        gameObj.transform.parent = transform;

        //背景音乐
        GameObject goBegin = new GameObject("SourceBattleBackGround");
        goBegin.transform.parent = gameObj.transform;
        asBattleBackGround = goBegin.AddComponent<AudioSource>();
        // Background sources loop; the effect sources below are one-shot and have playOnAwake
        // turned off.
        asBattleBackGround.loop = true;
        asBattleBackGround.volume = 0.2f;

        goBegin = new GameObject("SourceUIBackGround");
        goBegin.transform.parent = gameObj.transform;
        asUIBackGround = goBegin.AddComponent<AudioSource>();
        asUIBackGround.loop = true;
        asUIBackGround.volume = 0.1f;

        //声源
        goBegin = new GameObject("ExplodeSource");
        goBegin.transform.parent = gameObj.transform;
        asExplode = goBegin.AddComponent<AudioSource>();
        asExplode.loop = false;
        asExplode.playOnAwake = false;
        asExplode.volume = 0.5f;

        goBegin = new GameObject("DeadthSource");
        goBegin.transform.parent = gameObj.transform;
        asDeath = goBegin.AddComponent<AudioSource>();
        asDeath.loop = false;
        asDeath.playOnAwake = false;
        asDeath.volume = 0.3f;

        goBegin = new GameObject("KillSource");
        goBegin.transform.parent = gameObj.transform;
        asKill = goBegin.AddComponent<AudioSource>();
        asKill.playOnAwake = false;
        asKill.loop = false;
        asKill.volume = 0.5f;

        goBegin = new GameObject("LevelSource");
        goBegin.transform.parent = gameObj.transform;
        asLevel = goBegin.AddComponent<AudioSource>();
        asLevel.playOnAwake = false;
        asLevel.loop = false;
        asLevel.volume = 0.3f;

        goBegin = new GameObject("Gold");
        goBegin.transform.parent = gameObj.transform;
        gold = goBegin.AddComponent<AudioSource>();
        gold.playOnAwake = false;
        gold.loop = false;
        gold.volume = 0.3f;

        goBegin = new GameObject("ButtonClick");
        goBegin.transform.parent = gameObj.transform;
        buttonClick = goBegin.AddComponent<AudioSource>();
        buttonClick.playOnAwake = false;
        buttonClick.loop = false;
        buttonClick.volume = 0.3f;
        
        goBegin = new GameObject("Poke");
        goBegin.transform.parent = gameObj.transform;
        poke = goBegin.AddComponent<AudioSource>();
        poke.playOnAwake = false;
        poke.loop = false;
        poke.volume = 0.3f;

        goBegin = new GameObject("EffectDefaultSource");
        goBegin.transform.parent = gameObj.transform;
        asEffectDefault = goBegin.AddComponent<AudioSource>();
        asEffectDefault.playOnAwake = false;
        asEffectDefault.loop = false;
        asEffectDefault.volume = 0.3f;

        goBegin = new GameObject("FullVolumeSource");
        goBegin.transform.parent = gameObj.transform;
        asEffectFullVolume = goBegin.AddComponent<AudioSource>();
        asEffectFullVolume.playOnAwake = false;
        asEffectFullVolume.loop = false;
        asEffectFullVolume.volume = 1.0f;
    }

    /// <summary>
    /// A setting of 1 starts a random UI track; any other value stops it.
    /// </summary>
    private void BgSoundChangeEventHandler(object sender, System.EventArgs e)
    {
        if (LocalDataMgr.BgSoundOn == 1)
        {
            PlayBack(SoundType.UIBG);
        }
        else
        {
            StopBack(SoundType.UIBG);
        }
    }

    /// <summary>
    /// Does nothing while BgSoundOn is not 1, and ignores every type except BattleBG and UIBG.
    /// </summary>
    public void PlayBack(SoundType type)
    {
        if (LocalDataMgr.BgSoundOn == 1)
        {
            if (type == SoundType.BattleBG)
            {
                playMusicSound(asBattleBackGround, SoundData.Instance.GetRandom(type));
            }
            else if (type == SoundType.UIBG)
            {
                playMusicSound(asUIBackGround, SoundData.Instance.GetRandom(type));
            }
        }
    }

    void PlaySceneMusic(SoundType type)
    {
        playMusicSound(asBattleBackGround, SoundData.Instance.GetRandom(type));
    }

    /// <summary>
    /// An unrecognized scene name falls back to Scene_Battle1. The music plays on the battle
    /// background source, replacing any battle track that is playing.
    /// </summary>
    public void PlaySceneMusic(string sceneName)
    {
        if (LocalDataMgr.BgSoundOn != 1)
        {
            return;
        }
        SoundType type = SoundType.Scene_Battle1;
        if (sceneName.Equals("Battle1"))
        {
            type = SoundType.Scene_Battle1;
        }
        else if (sceneName.Equals("FireBattle1"))
        {
            type = SoundType.Scene_FireBattle1;
        }
        else if (sceneName.Equals("IceBattle2"))
        {
            type = SoundType.Scene_IceBattle2;
        }
        else if (sceneName.Equals("DesertBattle1"))
        {
            type = SoundType.Scene_DesertBattle1;
        }
        else if (sceneName.Equals("FactoryBattle1"))
        {
            type = SoundType.Scene_FactoryBattle1;
        }
        PlaySceneMusic(type);
    }

    public void StopBack(SoundType type)
    {
        if (type == SoundType.BattleBG)
        {
            stopMusicSound(asBattleBackGround);
        }
        else if (type == SoundType.UIBG)
        {
            stopMusicSound(asUIBackGround);
        }
    }

    /// <summary>
    /// Stopping first means a new clip always starts from its beginning. A null clip clears the
    /// source's clip and leaves the source silent.
    /// </summary>
    void playMusicSound(AudioSource source, AudioClip clip, bool force = false)
    {
        if (source.isPlaying)
        {
            source.Stop();
        }

        if (clip != null)
        {
            source.clip = clip;
            source.Play();
        }
        else
        {
            source.clip = null;
        }
    }

    void stopMusicSound(AudioSource source)
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Silent while GameSoundOn is not 1. For example, two Explode requests in a row share the
    /// explode source, so the second restarts it and the first is cut off.
    /// </summary>
    public void PlayEffectSound(SoundType type)
    {
        if (LocalDataMgr.GameSoundOn == 1)
        {
            AudioSource source = GetEffectAudioSource(type);
            if (source == null)
            {
                return;
            }
            playMusicSound(source, SoundData.Instance.GetRandom(type));
        }
    }
    /// <summary>
    /// The clip is looked up by name and played on the kill source, cutting off any kill sound in
    /// progress.
    /// </summary>
    public void PlayKillEffectSound(string soundName)
    {
        if (LocalDataMgr.GameSoundOn == 1)
        {
            playMusicSound(asKill, SoundData.Instance.GetClip(soundName));
        }
    }

    /// <summary>
    /// Any type not listed falls through to the default effect source.
    /// </summary>
    AudioSource GetEffectAudioSource(SoundType type)
    {
        if (type == SoundType.RedDeath)
        {
            return asDeath;
        }
        else if (type == SoundType.Explode || type == SoundType.PreReday)
        {
            return asExplode;
        }
        else if (type == SoundType.LevelDown || type == SoundType.LevelUp)
        {
            return asLevel;
        }
        else if (type == SoundType.GoldCollect || type == SoundType.PickupGold)
        {
            return gold;
        }
        else if (type == SoundType.ButtonClick)
        {
            return buttonClick;
        }
        else if (type == SoundType.Kill2 || type == SoundType.Kill3 || type == SoundType.Kill4 || type == SoundType.Kill5 || type == SoundType.Kill6 || type == SoundType.Kill7 || type == SoundType.Kill8 || type == SoundType.Kill9 || type == SoundType.Kill10 || type == SoundType.FirstBlood || type == SoundType.ShutDown)
        {
            return asKill;
        }
        else if (type == SoundType.Poke || type == SoundType.MessageTip)
        {
            return poke;
        }
        return asEffectDefault;
    }

    /// <summary>
    /// Multiplies vol by each source's base volume from Init: a vol of 0.5 gives battle music 0.1
    /// and explosions 0.25. The kill, level, gold, button, poke and full-volume sources keep their
    /// volumes.
    /// </summary>
    public void setAllVol(float vol)
    {
        Debug.Log("setAllVol:" + vol);
        asBattleBackGround.volume = vol*0.2f;
        asUIBackGround.volume = vol*0.1f;
        asExplode.volume = vol*0.5f;
        asDeath.volume = vol*0.3f;
        asEffectDefault.volume = vol*0.3f;
    }
}
