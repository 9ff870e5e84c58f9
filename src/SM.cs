/*
 * Plays the game's background music and sound effects through three child AudioSources, as a
 * singleton reached through SM.inst. One source carries music. Effects use the first effect source
 * when it is idle and otherwise the second, so at most two effects sound together and a third
 * replaces whatever the second source was playing. The on/off switches are applied as volume 1 or
 * 0 when a sound starts, and the PlaySfx_ helpers only choose a clip and whether its pitch is
 * randomised.
 */
using UnityEngine;

/// <summary>
/// Sound Manager
/// </summary>
public class SM : MonoSingletone<SM>
{
    //
    // ===========================================================================================
    // ===========================================================================================
    #region Sound FUNC
    //
    private AudioSource bgmAudioSource;
    private AudioSource sfxAudioSource;
    private AudioSource sfxAudioSource2;


    [Space][Header("BGM")]
    [SerializeField] public AudioClip bgmBackgroudMusic;

    [Space][Header("SFX - STAGE CLEAR or GameOver")]
    [SerializeField] public AudioClip sfxStageClear;
    [SerializeField] public AudioClip sfxGameOver;

    [Space][Header("SFX - STAGE CLEAR or GameOver")]
    [SerializeField] public AudioClip sfxHeartUp;

    [Space][Header("SFX - Card Flip")]
    [SerializeField] public AudioClip sfxChardFlipCorrect;
    [SerializeField] public AudioClip sfxChardFlipInCorrect;

    [Space][Header("SFX - Button Click")]
    [SerializeField] public AudioClip sfxBtnClick;

    [Space][Header("SFX - Slide")]
    [SerializeField] public AudioClip sfxSlide;

    [SerializeField] public AudioClip sfxNewCombine;
    [SerializeField] public AudioClip sfxNewCombine2;
    [SerializeField] public AudioClip sfxNewCombine3;
    [SerializeField] public AudioClip sfxNewCombine4;
    [SerializeField] public AudioClip sfxNewCombineBest;


    [Space][Header("히트 했을때 사운드")]
    [SerializeField] public AudioClip sfxBallHitSound;

    [Space][Header("코인을 얻었을 때")]
    [SerializeField] public AudioClip sfxGetCoinOrBall;

    [Space][Header("좀비 출현")]
    [SerializeField] public AudioClip sfxZombieAppear;

    [Space][Header("좀비 다이")]
    [SerializeField] public AudioClip[] sfxZombieDie;

    [Space]
    [Header("Else")]
    [ReadOnly] public bool bBgmSwitch = true;
    [ReadOnly] public bool bSfxSwitch = true;


    //
    // ### FUNC
    // ==================================================================
    //
    protected override void Awake()
    {
        base.Awake();

        // Children must be named exactly BgmAudioSource, SfxAudioSource and SfxAudioSource2 and
        // carry an AudioSource; otherwise Find returns null and GetComponent throws.
        bgmAudioSource   = transform.Find("BgmAudioSource").GetComponent<AudioSource>();
        sfxAudioSource   = transform.Find("SfxAudioSource").GetComponent<AudioSource>();
        sfxAudioSource2  = transform.Find("SfxAudioSource2").GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays on the source passed in; a null clip replays whatever clip that source already holds,
    /// and the pitch is left as it is.
    /// </summary>
    public void PlaySfx(AudioSource audioSource, AudioClip audioClip = null)
    {
        audioSource.volume = bSfxSwitch ? 1.0f : 0.0f;

        if (audioClip != null)
        {
            audioSource.clip = audioClip;
        }

        audioSource.Play();
    }

    public void PlaySfx(AudioClip audioClip)
    {
        // A missing clip is ignored rather than replaying an old one.
        if (audioClip == null)
            return;

        AudioSource audioSource;

        if (sfxAudioSource.isPlaying == false)
        {
            audioSource = sfxAudioSource;
        }
        else
        {
            audioSource = sfxAudioSource2;
        }

        // Puts back the normal pitch that a random-pitch effect may have left on the source.
        audioSource.pitch = 1.0f;
        audioSource.volume = bSfxSwitch ? 1.0f : 0.0f;
        audioSource.clip = audioClip;
        audioSource.Play();
    }

    /// <summary>
    /// Chooses a source the same way as PlaySfx, but Random.Range with float bounds gives a pitch
    /// between 0.9 and 1.3 inclusive, so repeated effects vary slightly.
    /// </summary>
    public void PlaySfxRandomPitch(AudioClip audioClip)
    {
        if(audioClip == null)
            return;

        AudioSource audioSource;

        if (sfxAudioSource.isPlaying == false)
        {
            audioSource = sfxAudioSource;
        }
        else
        {
            audioSource = sfxAudioSource2;
        }

        // Pitch stays on the source afterwards, until a plain PlaySfx on it sets it back to 1.
        audioSource.pitch = Random.Range(0.9f, 1.3f);
        audioSource.volume = bSfxSwitch ? 1.0f : 0.0f;
        audioSource.clip = audioClip;
        audioSource.Play();
    }

    public void PlayBgm(AudioClip bgmAudioClip, bool bLoop = true)
    {
        // A null clip stops the music instead of playing nothing.
        if(bgmAudioClip == null)
        {
            bgmAudioSource.Stop();
            return;
        }

        bgmAudioSource.clip = bgmAudioClip;
        bgmAudioSource.volume = bBgmSwitch ? 1.0f : 0.0f;
        bgmAudioSource.loop = bLoop;
        bgmAudioSource.Play();
    }

    public void SwitchSfx(bool bSfxOn)
    {
        // Only the flag changes; effects already playing keep their volume, and the new setting
        // applies from the next effect.
        bSfxSwitch = bSfxOn;
    }

    public void SwitchBgm(bool bBgmOn)
    {
        bBgmSwitch = bBgmOn;
        // Unlike the effects, music volume changes at once, including for the clip that is playing
        // now.
        bgmAudioSource.volume = bBgmSwitch ? 1.0f : 0.0f;
    }


    public void PlaySfx_Slide()
    {
        PlaySfxRandomPitch(sfxSlide);
    }
    public void PlaySfx_NewCombine()
    {
        // Integer Random.Range excludes the upper bound, so the values 0 to 3 pick the four
        // combine clips with equal chance.
        int iRand = Random.Range(0, 4);

        if(iRand == 0)
        {
            PlaySfxRandomPitch(sfxNewCombine);
        }
        else if (iRand == 1)
        {
            PlaySfxRandomPitch(sfxNewCombine2);
        }
        else if (iRand == 2)
        {
            PlaySfxRandomPitch(sfxNewCombine3);
        }
        else
        {
            PlaySfxRandomPitch(sfxNewCombine4);
        }
    }
    public void PlaySfx_NewCombineBest()
    {
        PlaySfxRandomPitch(sfxNewCombineBest);
    }
    public void PlaySfx_CardFlipCorrect()
    {
        PlaySfxRandomPitch(sfxChardFlipCorrect);
    }
    public void PlaySfx_CardFlipInCorrect()
    {
        PlaySfxRandomPitch(sfxChardFlipInCorrect);
    }
    public void PlaySfx_StageClear()
    {
        PlaySfxRandomPitch(sfxStageClear);
    }
    public void PlaySfx_GameOver()
    {
        PlaySfxRandomPitch(sfxGameOver);
    }
    public void PlaySfx_HeartUp()
    {
        PlaySfxRandomPitch(sfxHeartUp);
    }
    /// <summary>
    /// Button clicks go through plain PlaySfx, so they always play at pitch 1.
    /// </summary>
    public void PlaySfx_BtnClick()
    {
        PlaySfx(sfxBtnClick);
    }

    public void PlaySfx_BallHitRandomPitch()
    {
        PlaySfxRandomPitch(sfxBallHitSound);
    }
    /// <summary>
    /// Same clip as PlaySfx_BallHitRandomPitch, played at pitch 1.
    /// </summary>
    public void PlaySfx_BallHit()
    {
        PlaySfx(sfxBallHitSound);
    }

    public void PlaySfx_GetCoinOrBall()
    {
        PlaySfx(sfxGetCoinOrBall);
    }

    public void PlaySfx_ZombieAppear()
    {
        PlaySfx(sfxZombieAppear);
    }
    public void PlaySfx_ZombieDie()
    {
        // Any element of sfxZombieDie can be chosen; with an empty array, Random.Range(0, 0)
        // returns 0 and the index throws.
        PlaySfx(sfxZombieDie[Random.Range(0, sfxZombieDie.Length)]);
    }

    #endregion
    //
    // ===========================================================================================
    // ===========================================================================================
}
