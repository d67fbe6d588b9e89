/*
 * Runs the game's music and sound effects. Awake sets the static Instance, finds the AudioSource
 * on the scene object named "BGM", sets the settings-menu on/off toggles to match, and builds a
 * lookup of effect clips keyed by name. Music volume doubles as the music on/off state, where 0
 * means off. Effects are switched globally through AudioListener.volume, which mirrors
 * Database.Instance.globalAudioVolume and is saved to PlayerPrefs. Coroutines fade the music
 * between a dimmed pause level of 0.3 and full volume, and swap the clip between bgmIdle and the
 * bmgArr entry chosen by bgmIndex.
 */
using System.Collections.Generic;

public class AudioManager : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static AudioManager Instance;
    /// <summary>
    /// Found by object name in InitializeBGM; its volume is read as the music on/off state
    /// throughout this class.
    /// </summary>
    private UnityEngine.AudioSource BGM;
    private GuiManager guiManager;
    public UnityEngine.AudioSource audioComponent;
    public UnityEngine.AudioSource collectFoodAudio;
    public UnityEngine.AudioClip[] sfxClipsArr;
    /// <summary>
    /// Filled from sfxClipsArr in Awake and read by Play; two clips with the same name leave only
    /// the last one.
    /// </summary>
    private Dictionary<string, UnityEngine.AudioClip> audioDic;
    private bool isGamePaused;
    public UnityEngine.AudioClip bgmIdle;
    /// <summary>
    /// Game tracks indexed by bgmIndex. Entry 3 also serves as the idle track in PlayBgmIdle and
    /// PlayBgmIdleNormal, so the array needs at least four entries.
    /// </summary>
    public UnityEngine.AudioClip[] bmgArr;
    /// <summary>
    /// Cycles 0, 1, 2, 3, 0 through UpdateBgmIndex.
    /// </summary>
    private int bgmIndex;
    /// <summary>
    /// Pitch for the next collect-food sound. PlayCollectFood raises it by 0.1 per call and wraps
    /// it back to 1 at about 1.6.
    /// </summary>
    private float CFPinch;
    private bool isUpdatePinch;
    /// <summary>
    /// Quiet time left before the collect-food pitch resets; every collect sets it back to 0.3
    /// seconds.
    /// </summary>
    private float pinchUpdateTime;
    /// <summary>
    /// The dictionary has to exist before Awake fills it.
    /// </summary>
    public AudioManager()
    {
        audioDic = new Dictionary<string, UnityEngine.AudioClip>();
        CFPinch = 1f;
        pinchUpdateTime = 0.2f;
    }

    public virtual void Awake()
    {
        Instance = this;
        guiManager = (GuiManager)GetComponent(typeof(GuiManager));
        // Both initializers write to guiManager.SettingMenu, so they must run after guiManager is
        // fetched.
        InitializeBGM();
        InitializeSFX();
        // The indexer assignment overwrites a duplicate name instead of throwing.
        for (int i = 0; i < sfxClipsArr.Length; i++) audioDic[sfxClipsArr[i].name] = sfxClipsArr[i];
    }

    public virtual void InitializeBGM()
    {
        this.BGM = (UnityEngine.AudioSource)UnityEngine.GameObject.Find("BGM").GetComponent(typeof(UnityEngine.AudioSource));
        // Only an exact volume of 1 shows the On toggles; any other value, including the dimmed
        // 0.3, shows Off.
        if (this.BGM.volume == 1)
        {
            guiManager.SettingMenu.mainMenu_BGMOn.SetActive(true);
            guiManager.SettingMenu.mainMenu_BGMOff.SetActive(false);
            guiManager.SettingMenu.pauseMenu_BGMOn.SetActive(true);
            guiManager.SettingMenu.pauseMenu_BGMOff.SetActive(false);
        } else
        {
            guiManager.SettingMenu.mainMenu_BGMOn.SetActive(false);
            guiManager.SettingMenu.mainMenu_BGMOff.SetActive(true);
            guiManager.SettingMenu.pauseMenu_BGMOn.SetActive(false);
            guiManager.SettingMenu.pauseMenu_BGMOff.SetActive(true);
        }
    }

    public virtual void InitializeSFX()
    {
        UnityEngine.AudioListener.volume = Database.Instance.globalAudioVolume;
        // Same exact-1 rule as the music toggles: any other stored value shows the Off state.
        if (Database.Instance.globalAudioVolume == 1)
        {
            guiManager.SettingMenu.mainMenu_SFXOn.SetActive(true);
            guiManager.SettingMenu.mainMenu_SFXOff.SetActive(false);
            guiManager.SettingMenu.pauseMenu_SFXOn.SetActive(true);
            guiManager.SettingMenu.pauseMenu_SFXOff.SetActive(false);
        } else
        {
            guiManager.SettingMenu.mainMenu_SFXOn.SetActive(false);
            guiManager.SettingMenu.mainMenu_SFXOff.SetActive(true);
            guiManager.SettingMenu.pauseMenu_SFXOn.SetActive(false);
            guiManager.SettingMenu.pauseMenu_SFXOff.SetActive(true);
        }
    }

    public virtual void SwitchBGM()
    {
        // Any nonzero volume counts as on, including the paused 0.3, so toggling while paused
        // turns the music off.
        if (this.BGM.volume != 0)
        {
            this.BGM.volume = 0;
            Database.Instance.BGMVolume = 0;
            UnityEngine.PlayerPrefs.SetInt("BGMVolume", 0);
            this.BGM.Stop();
            guiManager.SettingMenu.mainMenu_BGMOn.SetActive(false);
            guiManager.SettingMenu.mainMenu_BGMOff.SetActive(true);
            guiManager.SettingMenu.pauseMenu_BGMOn.SetActive(false);
            guiManager.SettingMenu.pauseMenu_BGMOff.SetActive(true);
        } else
        {
            // Turning music back on while paused restores the dimmed level that PauseBGMVolume
            // uses.
            if (isGamePaused) this.BGM.volume = 0.3f; else this.BGM.volume = 1;
            Database.Instance.BGMVolume = 1;
            UnityEngine.PlayerPrefs.SetInt("BGMVolume", 1);
            this.BGM.Play();
            guiManager.SettingMenu.mainMenu_BGMOn.SetActive(true);
            guiManager.SettingMenu.mainMenu_BGMOff.SetActive(false);
            guiManager.SettingMenu.pauseMenu_BGMOn.SetActive(true);
            guiManager.SettingMenu.pauseMenu_BGMOff.SetActive(false);
        }
    }

    public virtual void SwitchSFX()
    {
        // Only exactly 1 counts as on; any other stored value is switched to 1.
        if (Database.Instance.globalAudioVolume == 1)
        {
            UnityEngine.AudioListener.volume = 0;
            Database.Instance.globalAudioVolume = 0;
            UnityEngine.PlayerPrefs.SetInt("GlobalAudioVolume", 0);
            guiManager.SettingMenu.mainMenu_SFXOn.SetActive(false);
            guiManager.SettingMenu.mainMenu_SFXOff.SetActive(true);
            guiManager.SettingMenu.pauseMenu_SFXOn.SetActive(false);
            guiManager.SettingMenu.pauseMenu_SFXOff.SetActive(true);
        } else
        {
            UnityEngine.AudioListener.volume = 1;
            Database.Instance.globalAudioVolume = 1;
            UnityEngine.PlayerPrefs.SetInt("GlobalAudioVolume", 1);
            guiManager.SettingMenu.mainMenu_SFXOn.SetActive(true);
            guiManager.SettingMenu.mainMenu_SFXOff.SetActive(false);
            guiManager.SettingMenu.pauseMenu_SFXOn.SetActive(true);
            guiManager.SettingMenu.pauseMenu_SFXOff.SetActive(false);
        }
    }

    public virtual void PauseBGMVolume()
    {
        // The flag is recorded even when music is stopped, so a later SwitchBGM picks the correct
        // level.
        isGamePaused = true;
        if (!this.BGM.isPlaying) return;
        this.BGM.volume = 0.3f;
    }

    public virtual void ResumeBGMVolume()
    {
        isGamePaused = false;
        if (!this.BGM.isPlaying) return;
        this.BGM.volume = 1;
    }

    public virtual void RewardVideoBGMMute()
    {
        // Silences everything through the listener; RewardVideoBGMResume undoes both mutes.
        UnityEngine.AudioListener.volume = 0;
        if (!this.BGM.isPlaying) return;
        this.BGM.volume = 0;
    }

    public virtual System.Collections.IEnumerator RewardVideoBGMResume()
    {
        // Effects return to the stored setting. Music fades back only if it is still playing,
        // otherwise it stays at volume 0.
        UnityEngine.AudioListener.volume = Database.Instance.globalAudioVolume;
        if (!this.BGM.isPlaying) yield break;
        float tempValue = 0;
        // tempValue grows by deltaTime, so the fade takes about one second; at 60 fps that is
        // about 60 frames.
        while (tempValue < 1f)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
            this.BGM.volume = UnityEngine.Mathf.Lerp(0, 1f, tempValue);
            tempValue += UnityEngine.Time.deltaTime;
        }
        // The last Lerp inside the loop uses a tempValue below 1, so the target level is set
        // explicitly here.
        this.BGM.volume = 1f;
    }

    public virtual System.Collections.IEnumerator ReduceBGMVolume()
    {
        if (!this.BGM.isPlaying) yield break;
        float tempValue = 0;
        while (tempValue < 1f)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
            // Always starts from 1, whatever the current volume, and ends at 0.3 after about one
            // second.
            this.BGM.volume = UnityEngine.Mathf.Lerp(1, 0.3f, tempValue);
            tempValue += UnityEngine.Time.deltaTime;
        }
        this.BGM.volume = 0.3f;
    }

    public virtual void UpdateBgmIndex()
    {
        if (bgmIndex >= 3) bgmIndex = 0; else bgmIndex++;
    }

    public virtual void PlayBgmIdle()
    {
        // If track 3 is already loaded and selected, only the volume is raised; otherwise
        // PlayBgmIdleNormal fades out, swaps to the idle clip and fades back in.
        if (this.BGM.clip == bmgArr[3] && bgmIndex == 3) StartCoroutine(PlayBgmIdleNight()); else StartCoroutine(PlayBgmIdleNormal());
    }

    public virtual System.Collections.IEnumerator PlayBgmIdleNight()
    {
        if (this.BGM.isPlaying)
        {
            float curBgmValue = this.BGM.volume;
            float tempValue = 0;
            while (tempValue < 1f)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
                this.BGM.volume = UnityEngine.Mathf.Lerp(curBgmValue, 1, tempValue);
                // Multiplying by 3 makes this fade take about a third of a second.
                tempValue += UnityEngine.Time.deltaTime * 3;
            }
            this.BGM.volume = 1;
        }
    }

    public virtual System.Collections.IEnumerator PlayBgmIdleNormal()
    {
        // When the music is not playing, the else branch only swaps the clip and does not start
        // playback.
        if (this.BGM.isPlaying)
        {
            float curBgmValue = this.BGM.volume;
            float tempValue = 0;
            while (tempValue < 1f)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
                this.BGM.volume = UnityEngine.Mathf.Lerp(curBgmValue, 0, tempValue);
                tempValue += UnityEngine.Time.deltaTime * 3;
            }
            this.BGM.volume = 0;
            // At index 3 the idle music is bmgArr[3]; any other index uses bgmIdle.
            if (bgmIndex == 3) this.BGM.clip = bmgArr[bgmIndex]; else this.BGM.clip = bgmIdle;
            this.BGM.Play();
            tempValue = 0;
            while (tempValue < 1f)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
                this.BGM.volume = UnityEngine.Mathf.Lerp(0, 1, tempValue);
                // The fade-in takes about half a second, slower than the one-third-second
                // fade-out.
                tempValue += UnityEngine.Time.deltaTime * 2;
            }
            this.BGM.volume = 1;
        } else if (bgmIndex == 3) this.BGM.clip = bmgArr[bgmIndex]; else this.BGM.clip = bgmIdle;
    }

    public virtual System.Collections.IEnumerator PlayBgmGame()
    {
        // At index 3 the game track is the same one PlayBgmIdle already selected, so nothing
        // changes.
        if (bgmIndex == 3) yield break;
        if (this.BGM.isPlaying)
        {
            float curBgmValue = this.BGM.volume;
            float tempValue = 0;
            while (tempValue < 1f)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
                this.BGM.volume = UnityEngine.Mathf.Lerp(curBgmValue, 0, tempValue);
                tempValue += UnityEngine.Time.deltaTime * 3;
            }
            this.BGM.volume = 0;
            this.BGM.clip = bmgArr[bgmIndex];
            this.BGM.Play();
            tempValue = 0;
            while (tempValue < 1f)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
                this.BGM.volume = UnityEngine.Mathf.Lerp(0, 1, tempValue);
                tempValue += UnityEngine.Time.deltaTime * 3;
            }
            this.BGM.volume = 1;
        } else this.BGM.clip = bmgArr[bgmIndex];
    }

    /// <summary>
    /// PlayOneShot lets repeated calls overlap. The name must match a clip in sfxClipsArr,
    /// otherwise the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    public virtual void Play(string str) => audioComponent.PlayOneShot(audioDic[str]);
    public virtual void PlayCollectFood()
    {
        // Plays at the current pitch and then steps it: 1.0, 1.1, and so on through 1.5, after
        // which it returns to 1.0.
        collectFoodAudio.pitch = CFPinch;
        collectFoodAudio.Play();
        CFPinch += 0.1f;
        if (CFPinch >= 1.6f) CFPinch = 1f;
        StartCoroutine(UpdatePinchTime());
    }

    public virtual System.Collections.IEnumerator UpdatePinchTime()
    {
        // Every call restarts the 0.3-second timer, but only the first coroutine counts down.
        // Later calls just extend the timer and exit, so the pitch resets once collects stop for
        // 0.3 seconds.
        pinchUpdateTime = 0.3f;
        if (isUpdatePinch) yield break;
        isUpdatePinch = true;
        while (pinchUpdateTime > 0)
        {
            pinchUpdateTime -= UnityEngine.Time.deltaTime;
            yield return null;
        }
        isUpdatePinch = false;
        CFPinch = 1f;
        collectFoodAudio.pitch = 1f;
    }
}
