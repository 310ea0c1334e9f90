/*
 * Central audio player: one persistent instance holds the scene's AudioSource references and two
 * saved levels, music and effects, which Awake loads from PlayerPrefs. Other classes reach it
 * through the static instance and ask for a sound by method. Each method copies the current level
 * onto that source's volume just before Play, so a slider change reaches a sound the next time it
 * starts. Toggle methods take a bool: true plays, false pauses or stops. The other methods only
 * play.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    /// <summary>
    /// Read by PlayEnemyFireSound to silence enemy shots; nothing in this class sets it.
    /// </summary>
    public bool playerDied = false;
    /// <summary>
    /// Read by SetMiniGunFiredSound; nothing in this class sets it.
    /// </summary>
    public bool levelCompleted = false;
    /// <summary>
    /// Set by the first Awake only, and that object is kept across scene loads; the other classes
    /// in this document call sounds through this field.
    /// </summary>
    public static SoundManager instance = null;
    /// <summary>
    /// Music level, read from PlayerPrefs with 0.6 when nothing is saved; the warning, spark and
    /// robot-off sounds also use it.
    /// </summary>
    public float musicValue;
    /// <summary>
    /// Effects level, 0.8 when nothing is saved; each effect copies it at play time.
    /// </summary>
    public float soundValue;

    [Header("Music")]
    public AudioSource MainMenuMusic;
    public AudioSource SSMusic;
    /// <summary>
    /// gp, mm and ss are driven by SetGp, SetMainMenuMusic and SetSelectionScreenMusic; mm is also
    /// retuned live by the music slider.
    /// </summary>
    public AudioSource gp;
    public AudioSource mm, ss;

    [Header("FX")]
    public AudioSource rocketFireSound;
    public AudioSource miniGunFireSound, blastSound, enemyDieSound, enemyFireSound, buttonClickSound, robotDeath;
    public AudioSource cutScene1, cutScene2, cutScene3, cutScene4, cutScene6, cutScene7, cutScene8, cutScene9, ignitionFailure;
    /// <summary>
    /// warningBeep and robotDeath may be left empty; they are then built at run time from the clips
    /// declared further down.
    /// </summary>
    public AudioSource carEngine, carCrash, dialogueBox, levelComplete, levelFail, ouch, flyTakeOff, flying, coinSound, stampSound, warningBeep, robotOff, spark, claimReward, scrollSound, metalSound;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // Runs on every instance, including one that is not made the singleton, so each reads the
        // saved levels.
        musicValue = PlayerPrefs.GetFloat(MyPlayerPrefs.musicValue, 0.6f);
        soundValue = PlayerPrefs.GetFloat(MyPlayerPrefs.fxValue, 0.8f);
    }
    /// <summary>
    /// Slider callback: stores and saves the level, then sets mm's volume at once so the menu track
    /// changes while it plays. Other music sources pick up the new level on their next Play.
    /// </summary>
    public void musicValueChanged(float val)
    {
        musicValue = val;
        PlayerPrefs.SetFloat(MyPlayerPrefs.musicValue, musicValue);
        if (mm)
        {
            mm.volume = musicValue;
        }
    }
    /// <summary>
    /// Only stores and saves; an effect that is already playing keeps its old volume until it is
    /// played again.
    /// </summary>
    public void soundValueChanged(float val)
    {
        soundValue = val;
        PlayerPrefs.SetFloat(MyPlayerPrefs.fxValue, soundValue);
    }

    /// <summary>
    /// true sets mm to the current music level and plays it; false pauses rather than stops it.
    /// </summary>
    public void SetMainMenuMusic(bool check){
        if (check)
        {
            mm.volume = musicValue;
            mm.Play();
        }
        else
        {
            mm.Pause();
        }
    }
    public void SetSelectionScreenMusic(bool check)
    {
        if (check)
        {
            ss.volume = musicValue;
            ss.Play();
        }
        else
        {
            ss.Pause();
        }
    }
	public void SetGp(bool check)
    {
        if (check)
        {
            gp.volume = musicValue;
            gp.Play();
        }
        else
        {
            gp.Pause();
        }
    }

    /// <summary>
    /// Latch for SetRocketFiredSound: once it is true, further true calls do nothing, and this
    /// class never clears it.
    /// </summary>
    public bool playRocketSoundOnce = false;

    
	/// <summary>
	/// Meant for repeated calls: the isPlaying check stops a restart on each call, so the clip runs
	/// unbroken while check stays true. Once levelCompleted is set, every call has no effect,
	/// including the stop.
	/// </summary>
	public void SetMiniGunFiredSound(bool check){
		if (levelCompleted == false) {
			if (check) {
				if (!miniGunFireSound.isPlaying) {
					miniGunFireSound.volume = soundValue;
					miniGunFireSound.Play ();
				}
			} else {
				miniGunFireSound.Stop ();
			}
		}
    }

    /// <summary>
    /// Only the first true call plays the rocket clip; false always stops it.
    /// </summary>
    public void SetRocketFiredSound(bool check)
    {
        if (check)
        {
            if (!playRocketSoundOnce)
            {
                playRocketSoundOnce = true;
                rocketFireSound.volume = soundValue;
                rocketFireSound.Play();
            }
        }
        else
        {
            rocketFireSound.Stop();
        }
    }
    public void PlayEnemyDieSound()
    {
        enemyDieSound.volume = soundValue;
        enemyDieSound.Play();
    }
    public void PlayBlastSound()
    {
        blastSound.volume = soundValue;
        blastSound.Play();

    }

    public void PlayStampSound()
    {
        stampSound.volume = soundValue;
        stampSound.Play();
    }
    /// <summary>
    /// Looping alarm played at the music level rather than the effects level.
    /// </summary>
    public void PlayWarningBeepSound(bool check)
    {
        if (check == true)
        {
            // The looping beep source is built on first request only; every true call starts it,
            // so a paused beep plays again.
            if (warningBeep == null)
            {
                GameObject WarningBeepDummy = new GameObject();
                WarningBeepDummy.AddComponent<AudioSource>();
                warningBeep = WarningBeepDummy.GetComponent<AudioSource>();
                warningBeep.playOnAwake = false;
                warningBeep.clip = _warning;
                warningBeep.loop = true;
                // The level is copied only when the source is built, so later slider changes don't
                // reach it.
                warningBeep.volume = musicValue;
            }
            warningBeep.Play();
        }
        else if (warningBeep)
        {
            warningBeep.Pause();
        }
    }

    /// <summary>
    /// Uses the music level, like PlayRobotOffSound; false pauses.
    /// </summary>
    public void PlaySparkSound(bool check)
    {
        if (check == true)
        {
            spark.volume = musicValue;
            spark.Play();
        }
        else
        {
            spark.Pause();
        }
    }


    public void PlayRobotOffSound(bool check)
    {
        if (check == true)
        {
            robotOff.volume = musicValue;
            robotOff.Play();
        }
        else
        {
            robotOff.Pause();
        }
    }


    public void PlaycoinSound()
    {
        coinSound.volume = soundValue;
        coinSound.Play();
    }

    /// <summary>
    /// Volume is a third of the effects level, and PlayOneShot scales it again by 0.2. At
    /// soundValue 0.6 the source volume is 0.2 and the shot plays at about 0.04. The random pitch
    /// between 0.86 and 1 varies repeated shots, and one-shots overlap instead of cutting each
    /// other off. Nothing plays when the effects level is 0 or playerDied is set.
    /// </summary>
    public void PlayEnemyFireSound()
    {
        if (playerDied == false)
        {
            enemyFireSound.volume = soundValue / 3;
            enemyFireSound.pitch = Random.Range(0.86f, 1f);
            if (enemyFireSound.volume > 0)
            {
                enemyFireSound.PlayOneShot (enemyFireSound.clip, 0.2f);
            }
        }
    }

    /// <summary>
    /// The null check lets scenes without a click source still call this.
    /// </summary>
    public void PlayButtonClickSound()
    {
        if (buttonClickSound)
        {
            buttonClickSound.volume = soundValue;
            buttonClickSound.Play();
        }
    }
    /// <summary>
    /// Clips for the two sources that PlayWarningBeepSound and PlayRobotDeathSound build at run
    /// time.
    /// </summary>
    public AudioClip _warning;
    public AudioClip _roboDeath;
    public void PlayRobotDeathSound()
    {
        // Built once, then played on every call.
        if (robotDeath == null)
        {
            GameObject RobotdeathSoundDummy = new GameObject();
            RobotdeathSoundDummy.AddComponent<AudioSource>();
            robotDeath = RobotdeathSoundDummy.GetComponent<AudioSource>();
            robotDeath.playOnAwake = false;
            robotDeath.clip = _roboDeath;
            // The effects level is fixed at creation; later changes don't reach this source.
            robotDeath.volume = soundValue;
        }
        robotDeath.Play();
    }

    /// <summary>
    /// Each cut-scene toggle plays at the effects level on true and pauses on false.
    /// </summary>
    public void SetCutScene1(bool check)
    {
        if (check == true)
        {
            cutScene1.volume = soundValue;
            cutScene1.Play();
        }
        else
        {
            cutScene1.Pause();
        }
    }
    public void SetCutScene2(bool check)
    {
        if (check == true)
        {
            cutScene2.volume = soundValue;
            cutScene2.Play();
        }
        else
        {
            cutScene2.Pause();
        }
    }
    public void SetCutScene3(bool check)
    {
        if (check == true)
        {
            cutScene3.volume = soundValue;
            cutScene3.Play();
        }
        else
        {
            cutScene3.Pause();
        }
    }
    public void SetCutScene4(bool check)
    {
        if (check == true)
        {
            cutScene4.volume = soundValue;
            cutScene4.Play();
        }
        else
        {
            cutScene4.Pause();
        }
    }
    public void SetCutScene6(bool check)
    {
        if (check == true)
        {
            cutScene6.volume = soundValue;
            cutScene6.Play();
        }
        else
        {
            cutScene6.Pause();
        }
    }
    public void SetCutScene7(bool check)
    {
        if (check == true)
        {
            cutScene7.volume = soundValue;
            cutScene7.Play();
        }
        else
        {
            cutScene7.Pause();
        }
    }
    public void SetCutScene8(bool check)
    {
        if (check == true)
        {
            cutScene8.volume = soundValue;
            cutScene8.Play();
        }
        else
        {
            cutScene8.Pause();
        }
    }
    public void SetCutScene9(bool check)
    {
        if (check == true)
        {
            cutScene9.volume = soundValue;
            cutScene9.Play();
        }
        else
        {
            cutScene9.Pause();
        }
    }
    public void SetIgnitionFailureSound(bool check)
    {
        if (check == true)
        {
            ignitionFailure.volume = soundValue;
            ignitionFailure.Play();
        }
        else
        {
            ignitionFailure.Pause();
        }
    }
    
    public void PlayCarCrashSound()
    {
        carCrash.volume = soundValue;
        carCrash.Play();
    }
    /// <summary>
    /// false pauses the engine sound instead of stopping it.
    /// </summary>
    public void SetCarEngineSound(bool check)
    {
        if (check == true)
        {
            carEngine.volume = soundValue;
            carEngine.Play();
        }
        else
        {
            carEngine.Pause();
        }
    }

    public void PlayDialogueBoxSound()
    {
        dialogueBox.volume = soundValue;
        dialogueBox.Play();
    }
    public void PlayLevelCompleteSound()
    {
        levelComplete.volume = soundValue;
        levelComplete.Play();
    }
    public void PlayLevelFailSound()
    {
        levelFail.volume = soundValue;
        levelFail.Play();
    }
    public void PlayOuchSound()
    {
        ouch.volume = soundValue;
        ouch.Play();
    }
    public void PlayFlyTakeOffSound()
    {
        flyTakeOff.volume = soundValue;
        flyTakeOff.Play();
    }
    
    public void PlayClaimRewardSound()
    {
        claimReward.volume = soundValue;
        claimReward.Play();
    }
    public void PlayScrollSound()
    {
        scrollSound.volume = soundValue;
        scrollSound.Play();
    }

    public void PlayMetalSound()
    {
        metalSound.volume = soundValue;
        metalSound.Play();
    }
    /// <summary>
    /// These act on MainMenuMusic and SSMusic, which are separate from mm and ss, and they stop
    /// rather than pause.
    /// </summary>
    public void PlayMainMenuMusic()
    {
        MainMenuMusic.volume = musicValue;
        MainMenuMusic.Play();
    }
    public void PlaySSMusic()
    {
        SSMusic.volume = musicValue;
        SSMusic.Play();
    }
    public void StopMainMenuMusic()
    {
        MainMenuMusic.Stop();
    }
    public void StopSSMusic()
    {
        SSMusic.Stop();
    }
}
