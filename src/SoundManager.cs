/*
 * Plays the looping background music and one-shot effects for the whole game from one object that
 * survives scene loads. Start copies the inspector clips into static fields so any class can pass
 * them to the static PlaySound calls, and both AudioSources are kept in statics too. SetVolume
 * sets the music and the shared CommonData.IsSoundStop flag, which PlaySound checks before every
 * effect. Update mutes the music each frame while the game is paused or complete.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static AudioSource audioSourceBGM;
    public static AudioSource audioSourceEffects;

    public AudioClip sound_BGM;
    public AudioClip sound_Move;
    public AudioClip sound_Complete;
    public AudioClip sound_PanelChange;
    public AudioClip sound_OpenClose;
    public AudioClip sound_Pause;
    public AudioClip sound_Step;
    public AudioClip sound_Clock;
    public AudioClip sound_EndApp;
    public AudioClip sound_LightOnOff;

    static AudioClip Sound_BGM;
    static internal AudioClip Sound_Move;
    static internal AudioClip Sound_Complete;
    static internal AudioClip Sound_PanelChange;
    static internal AudioClip Sound_OpenClose;
    static internal AudioClip Sound_Pause;
    static internal AudioClip Sound_Step;
    static internal AudioClip Sound_Clock;
    static internal AudioClip Sound_EndApp;
    static internal AudioClip Sound_LightOnOff;

    // Singleton to persist AudioSource across scene loads
    private static SoundManager _instance;

    /// <summary>
    /// A second copy destroys its own GameObject and returns, so only the first instance is kept
    /// and marked to persist.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {

        // Until these are copied, the static clips are null and PlaySound silently skips them.
        Sound_BGM=sound_BGM;
        Sound_Move=sound_Move;
        Sound_Complete=sound_Complete;
        Sound_PanelChange=sound_PanelChange;
        Sound_OpenClose  =sound_OpenClose;
        Sound_Pause=sound_Pause;
        Sound_Step=sound_Step;
        Sound_Clock=sound_Clock;
        Sound_EndApp=sound_EndApp;
        Sound_LightOnOff=sound_LightOnOff;
        // AudioSourceコンポーネントを取得
        if (audioSourceBGM == null)
        {
            // The sources are static, so one is added only when none exists yet; a source that
            // already exists is reused.
            audioSourceBGM = gameObject.AddComponent<AudioSource>();
        }
        audioSourceBGM.clip = Sound_BGM;
        // Applying the stored level here also sets IsSoundStop before any effect is played.
        SetVolume(CommonData.SoundLevel);
        if (audioSourceEffects == null)
        {
            audioSourceEffects = gameObject.AddComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Runs every frame, so the mute follows the game state; outside pause and completion it clears
    /// the mute even after SetVolume set it, though a stopped source stays silent.
    /// </summary>
    void Update()
    {
        // 完成時またはポーズ時はBGMを停止
        if(GameManager.gameStatus == GameManager.GameStatus.Complete || GameManager.gameStatus == GameManager.GameStatus.Pause)
        {
            audioSourceBGM.mute = true;
        }
        else
        {
            audioSourceBGM.mute = false;
        }
    }

    /// <summary>
    /// True stops the music; false unmutes it and restarts it looping at full volume with whatever
    /// clip is set. IsSoundStop is not touched, so effects are unaffected.
    /// </summary>
    static public void SetVolume(bool IsSoundStop)
    {
        // AudioSourceが初期化されていない場合は何もしない
        if (audioSourceBGM == null)
        {
            return;
        }

        if (IsSoundStop)
        {
            audioSourceBGM.mute = true;
            audioSourceBGM.Stop();
        }
        else
        {
            audioSourceBGM.mute = false;
            audioSourceBGM.volume = 1;
            audioSourceBGM.loop = true;
            audioSourceBGM.Play();
        }
    }

    /// <summary>
    /// Level 0 stops the music and turns effects off through IsSoundStop; level 1 clears the clip
    /// before playing, so only effects are heard; level 2 loops the BGM clip with effects on. Any
    /// other value changes nothing.
    /// </summary>
    public static void SetVolume(int soundLevel)
    {
        // AudioSourceが初期化されていない場合は何もしない
        if (audioSourceBGM == null)
        {
            return;
        }
        if (soundLevel == 0)
        {
            audioSourceBGM.mute = true;
            audioSourceBGM.Stop();
            CommonData.IsSoundStop=true;
        }
        else if (soundLevel == 1)
        {
            audioSourceBGM.clip=null;
            audioSourceBGM.mute = false;
            audioSourceBGM.volume = 1;
            audioSourceBGM.loop = true;
            audioSourceBGM.Play();
            CommonData.IsSoundStop=false;
        }
        else if (soundLevel == 2)
        {
            audioSourceBGM.clip=Sound_BGM;
            audioSourceBGM.mute = false;
            audioSourceBGM.volume = 1;
            audioSourceBGM.loop = true;
            audioSourceBGM.Play();
            CommonData.IsSoundStop=false;
        }
    }
    /// <summary>
    /// PlayOneShot lets overlapping effects mix on the one shared source.
    /// </summary>
    static internal void PlaySound(AudioClip audioClip)
    {
        if(!CommonData.IsSoundStop && audioSourceEffects != null && audioClip != null)
        {
            audioSourceEffects.PlayOneShot(audioClip);
        }
    }
        /// <summary>
        /// The int becomes PlayOneShot's volume scale, so the 2 used for tile moves plays the clip
        /// at twice its normal scale.
        /// </summary>
        static internal void PlaySound(AudioClip audioClip,int vol)
    {
        if(!CommonData.IsSoundStop && audioSourceEffects != null && audioClip != null)
        {
            audioSourceEffects.PlayOneShot(audioClip,vol);
        }
    }
}
