/*
 * Plays music and sound effects through two AudioSources: the one on this GameObject carries
 * background music, fades and most effects, and the UI manager's source carries coin, alert,
 * slogan, ride, gift, rainbow, scroll and tutorial-end sounds. Most play methods check isMusic
 * first; Initialize reads it from the payment SDK and Toogle flips it, and both also set the
 * volumes. Awake publishes the instance and Start fetches the UI source, so methods that use
 * uiAduio need Start to have run. Volume dips go through FadeOffAndIn, which restarts a single
 * fade coroutine.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour
{

    public AudioClip coin, enemy, bomb, BGM, StartBGM, MenuBGM, SharkOutoffWater, rideShark, scrollLeft, scrollRight, duck, SpringboardStart, SpringboardEnd,
                     Alert, startGame1, startGame2, hurt, giftBag, resurrect, die, slogan, upgrade, upgradeMax, enterRainbow;

    public static MusicManager instance;

    /// <summary>
    /// Music and sound switch; false until Initialize, Toogle or TurnOn sets it.
    /// </summary>
    private bool isMusic;

    public AudioClip[] roles;

    AudioSource uiAduio;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // Read in Start, so uiAduio is null until Start runs.
        uiAduio = LTUIManager.instance.audio;
    }

    public void Initialize()
    {
        Debug.Log("MusicManager Initialize");
        // The SDK decides the starting setting, and both volumes follow it here.
        isMusic = PaymentManager.instance.paymentSdk.isMusic();

        Debug.Log("isMusic :" + isMusic);
        if (isMusic)
        {
            TurnVolumeOn();
        }
        else
        {
            TurnVolumeOff();
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {

    }

    /// <summary>
    /// Turning off stops all coroutines, which cancels pending fades and delayed BGM restarts;
    /// turning on restores volume 1 and starts the menu music if nothing is playing.
    /// </summary>
    public void Toogle()
    {
        isMusic = !isMusic;

        if (isMusic)
        {
            TurnVolumeOn();
        }
        else
        {
            StopAllCoroutines();

            TurnVolumeOff();

        }
        if (isMusic && !audio.isPlaying)
        {
            PlayMenuBGM();
        }

    }

    /// <summary>
    /// TurnOff and TurnOn change only the flag; volumes keep their values until TurnVolumeOn or
    /// TurnVolumeOff runs.
    /// </summary>
    public void TurnOff()
    {
        isMusic = false;

    }
    public void TurnOn()
    {
        isMusic = true;
    }

    public void TurnVolumeOff()
    {
        audio.volume = 0;

        uiAduio.volume = 0;
    }

    /// <summary>
    /// Does nothing while music is off, so it cannot unmute a disabled setting.
    /// </summary>
    public void TurnVolumeOn()
    {
        if (isMusic)
        {
            audio.volume = 1;
            uiAduio.volume = 1;
        }

    }
    public bool IsMusicOn
    {
        get
        {
            return isMusic;
        }
    }

    /// <summary>
    /// The slogan plays without an isMusic check, while the menu BGM started 3 s later does check
    /// it.
    /// </summary>
    public void PlaySlogen()
    {
        uiAduio.PlayOneShot(slogan);

        StartCoroutine("PlaySlogenDelay", 3.0f);
    }

    IEnumerator PlaySlogenDelay(float duration)
    {

        yield return new WaitForSeconds(duration);
        PlayMenuBGM();
    }

    public void PlayMenuBGM()
    {
        if (isMusic)
        {
            audio.clip = MenuBGM;
            audio.loop = true;
            audio.Play();
        }

    }

    public void PlaySharkOutoffWater()
    {
        if (isMusic)
        {
            audio.PlayOneShot(SharkOutoffWater);
        }
    }

    public void PlaySpringboardStart()
    {
        if (isMusic)
        {
            audio.PlayOneShot(SpringboardStart);
        }
    }

    public void PlaySpringboardEnd()
    {
        if (isMusic)
        {
            audio.PlayOneShot(SpringboardEnd);
        }
    }

    public void PlayHurt()
    {
        if (isMusic)
        {
            audio.PlayOneShot(hurt);
        }
    }

    public void PlayCoin()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(coin);
        }
    }

    public void PlayAlert()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(Alert);
        }
    }

    public void PlayBomb()
    {
        if (isMusic)
        {
            audio.PlayOneShot(bomb);
        }
    }

    public void PlayDuck()
    {
        if (isMusic)
        {
            audio.PlayOneShot(duck);
        }
    }

    public void PlayCoin(Vector3 pos)
    {
        if (isMusic && audio.volume > 0)
        {
            PlayAudioClip(coin, pos, 1);
        }

    }

    /// <summary>
    /// Plays a clip at a 3D position on a temporary GameObject that is destroyed after the clip's
    /// length; linear rolloff fades it to silence at 20 units.
    /// </summary>
    void PlayAudioClip(AudioClip clip, Vector3 position, float volume)
    {
        GameObject go = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource source = (AudioSource)go.AddComponent("AudioSource");
        source.clip = clip;
        source.volume = volume;
        source.maxDistance = 20;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.Play();
        Destroy(go, clip.length);
    }

    /// <summary>
    /// With isFade, the main source dips to 0 over about 4 s, switches to StartBGM at 4 s, and then
    /// rises back to 1 over about 4 s.
    /// </summary>
    public void PlayStartBGM(bool isFade = false)
    {
        if (isMusic)
        {
            ///play bgm
            if (isFade)
            {
                FadeOffAndIn(4.0f, 4.0f, 0.0f);

                StartCoroutine("PlayStartBGMDelay");
            }
            else
            {
                audio.clip = StartBGM;
                curBGM = StartBGM;
                audio.loop = true;
                audio.Play();
            }
        }
    }

    IEnumerator PlayStartBGMDelay()
    {
        yield return new WaitForSeconds(4.0f);
        audio.clip = StartBGM;
        curBGM = StartBGM;
        audio.loop = true;

        audio.Play();
    }

    /// <summary>
    /// Last background clip set by PlayStartBGM or PlayBGM1; PlayBGM restarts it from the
    /// beginning.
    /// </summary>
    AudioClip curBGM;

    public void PlayBGM1()
    {

        if (isMusic)
        {
            audio.clip = BGM;
            curBGM = BGM;
            audio.loop = true;
            audio.Play();
        }
    }

    public void PlayBGM()
    {
        if (isMusic)
        {
            audio.clip = curBGM;
            audio.loop = true;
            audio.Play();
        }
    }

    public void PauseBGM()
    {
        Debug.Log("PauseBGM");

        audio.Pause();
    }

    public void StopBGM()
    {
        audio.Stop();
    }

    public void PlayRideShark()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(rideShark);
            FadeOffAndIn(0.1f, 0.2f, 0.5f);
        }
    }

    public void PlayGiftBag()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(giftBag);
            FadeOffAndIn(0.6f, 2.0f, 0.3f);
        }
    }

    public void PlayEnterRainbow()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(enterRainbow);
            FadeOffAndIn(0.6f, 3.0f, 0.3f);
        }
    }

    public void PlayerScrollLeft()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(scrollLeft);
            FadeOffAndIn(0.2f, 0.8f, 0.2f);
        }

    }

    public void PlayerScrollRight()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(scrollRight);
            FadeOffAndIn(0.2f, 0.8f, 0.2f);
        }

    }

    public void PlayEndTutorial()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(startGame2);
            FadeOffAndIn(0.2f, 3.0f, 0.2f);
        }

    }

    class FadeVolume
    {

        public float volume;

        public float outTime;

        public float inTime;

        public FadeVolume(float outTime, float inTime, float volume)
        {
            this.volume = volume;

            this.outTime = outTime;

            this.inTime = inTime;
        }
    }

    /// <summary>
    /// Stopping by name first keeps one fade running; a new fade starts from whatever volume the
    /// interrupted one had reached.
    /// </summary>
    public void FadeOffAndIn(float outTime, float inTime, float volume)
    {
        FadeVolume fade = new FadeVolume(outTime, inTime, volume);

        StopCoroutine("FadeOffAndInVolume");

        StartCoroutine("FadeOffAndInVolume", fade);
    }

    /// <summary>
    /// Moves volume to fade.volume in 50 equal steps over about outTime, then back to 1 in 50 steps
    /// over about inTime. Example (0.1, 0.2, 0.5) from volume 1: steps of 0.01 down to 0.5, then
    /// 0.01 up to 1. Each wait lasts at least one frame, so short times take about 50 frames per
    /// phase.
    /// </summary>
    IEnumerator FadeOffAndInVolume(FadeVolume fade)
    {
        int step = 0;
        float volumeStep = (audio.volume - fade.volume) * 0.02f;
        while (step < 50)
        {
            step++;
            audio.volume -= volumeStep;
            yield return new WaitForSeconds(fade.outTime * 0.02f);
        }

        volumeStep = (1 - audio.volume) * 0.02f;
        step = 0;
        while (step < 50)
        {
            step++;
            audio.volume += volumeStep;
            yield return new WaitForSeconds(fade.inTime * 0.02f);
        }
        // Snaps to exactly 1, clearing rounding left by the float steps.
        audio.volume = 1;
    }

    public void PlayResurrect()
    {
        if (isMusic)
        {
            audio.PlayOneShot(resurrect);
        }
        // The delayed PlayBGM is scheduled even when the resurrect sound was skipped, but PlayBGM
        // checks isMusic itself.
        StartCoroutine("PlayResurrectDelay", 1.8f);
    }

    IEnumerator PlayResurrectDelay(float duration)
    {
        yield return new WaitForSeconds(duration);

        PlayBGM();
    }

    public void PlayDie()
    {
        if (isMusic)
        {
            audio.PlayOneShot(die);
        }
    }

    /// <summary>
    /// Cancels the menu BGM still pending from PlaySlogen and stops the main source, so no music
    /// overlaps the role clip.
    /// </summary>
    public void PlayerRoleSound(int roleId)
    {
        StopCoroutine("PlaySlogenDelay");
        if (isMusic)
        {
            audio.Stop();

            audio.PlayOneShot(roles[roleId]);
        }
    }

    /// <summary>
    /// Stops the main source first, which ends looping background music; a type with no case only
    /// stops it.
    /// </summary>
    public void PlayerSound(MusicType type)
    {
        if (!isMusic)
        {
            return;
        }

        audio.Stop();
        switch (type)
        {
            case MusicType.StartGame:
                audio.PlayOneShot(startGame1);
                break;
            case MusicType.Die:
                audio.PlayOneShot(die);
                break;
            case MusicType.EnterRainbow:
                audio.PlayOneShot(enterRainbow);
                break;
            case MusicType.GiftBag:
                audio.PlayOneShot(giftBag);
                break;
            case MusicType.Hurt:
                audio.PlayOneShot(hurt);
                break;
            case MusicType.Resurrect:
                audio.PlayOneShot(resurrect);
                break;
            case MusicType.ScrollLeft:
                audio.PlayOneShot(scrollLeft);
                break;
            case MusicType.ScrollRight:
                audio.PlayOneShot(scrollRight);
                break;
            case MusicType.Upgrade:
                audio.PlayOneShot(upgrade);
                break;
            case MusicType.UpgradeMax:
                audio.PlayOneShot(upgradeMax);
                break;
        }

    }


}
