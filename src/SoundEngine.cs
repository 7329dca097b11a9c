/*
 * Routes playback requests to SoundBanks by ClipType and gates them on the music and sound
 * switches. Awake initialises every bank and maps it by type. init then copies the switches from
 * PlayerVals, and the setters write changes back through it, so init must come before setMusic or
 * setSound. Music plays by index from the MUSIC bank, and effects play either by index or in the
 * bank's own order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEngine : MonoBehaviour {

    protected static SoundEngine instance;

    protected bool playingSound = true;

    protected bool playingMusic = true;

    public SoundBank[] soundBanks;

    protected Dictionary<ClipType, SoundBank> soundBanksDict;

    protected PlayerVals pstats;

    void Awake()
    {
        instance = this;

        //initialize stored banks
        soundBanksDict = new Dictionary<ClipType, SoundBank>();

        for (int i = 0; i < soundBanks.Length; i++)
        {
            soundBanks[i].init();

            // Dictionary.Add throws if two banks share a type, and later lookups throw
            // KeyNotFoundException for a type with no bank.
            soundBanksDict.Add(soundBanks[i].type, soundBanks[i]);
        }
    }

    public void init(PlayerVals stats)
    {
        pstats = stats;

        playingSound = stats.getSound();

        playingMusic = stats.getMusic();
    }

    public bool isPlayingMusic()
    {
        return playingMusic;
    }

    public bool hasMusicPlaying()
    {
        return soundBanksDict[ClipType.MUSIC].isPlaying();
    }

    public bool isPlayingSound()
    {
        return playingSound;
    }

    public void setMusic(bool flag)
    {
        playingMusic = flag;

        if(!playingMusic)
        {
            stopMusic();
        }
        else
        {
            // Turning music on plays the MUSIC source's current clip instead of choosing a track.
            soundBanksDict[ClipType.MUSIC].audSource.Play(); 
        }

        pstats.setMusic(playingMusic);
    }

    public bool getMusic()
    {
        return playingMusic;
    }

    public bool getSound()
    {
        return playingSound;
    }

    public void setSound(bool flag)
    {
        playingSound = flag;

        pstats.setSound(playingSound);
    }

    public static SoundEngine getInstance()
    {
        return instance;
    }

    public void playMusic(MusicType type)
    {
        if(playingMusic)
        {            
            // Resets pitch, which setPitch on the bank may have changed, then uses the MusicType
            // value as an index into the bank's clips.
            soundBanksDict[ClipType.MUSIC].setPitch(1);

            soundBanksDict[ClipType.MUSIC].play((int)type);
        }
    }

    public bool isMusicStopped()
    {
        return !soundBanksDict[ClipType.MUSIC].audSource.isPlaying;
    }

    public void stopMusic()
    {
        soundBanksDict[ClipType.MUSIC].stop();
    }

    public SoundBank getBank(ClipType type)
    {
        return soundBanksDict[type];
    }

    public bool shouldPlaySound()
    {
        return playingSound;
    }

    public void pauseMusic()
    {
        // Pausing is not gated, while resumeMusic plays only when music is switched on.
        soundBanksDict[ClipType.MUSIC].pause();
    }

    public void resumeMusic()
    {
        if (playingMusic)
        {
            soundBanksDict[ClipType.MUSIC].resume();
        }
    }

    public void playClip(ClipType type, int ind=-1)
    {
        if (playingSound)
        {
            // -1 means play the bank's next clip in its own order; any other value picks
            // clips[ind] directly.
            if(ind==-1)
            {
                soundBanksDict[type].play();
            }
            else
            {
                soundBanksDict[type].play(ind);
            }            
        }
    }

    public void playUIClip(UIClipType clip)
    {
        if (playingSound)
        {
            playClip(ClipType.UI_EFFECT, (int)clip);
        }
    }

    public void playPlayerEffect(PlayerEffect ef)
    {
        // The effect enum's number is used as the clip index in that bank, so the enum order must
        // match the bank's clips array.
        playClip(ClipType.PLAYER, (int)ef);
    }

    public void playEffectClip(GameplayEffect gf)
    {
        playClip(ClipType.GAMEPLAY_EFFECT, (int)gf);
    }

	public void playEnvironmentEffect(EnvironmentEffect gf)
	{
		playClip(ClipType.ENVIRONMENT, (int)gf);
	}

    public void playEnemyEffect(EnemyEffect gf)
    {
        playClip(ClipType.ENEMY, (int)gf);
    }
           
    public void stopClip(ClipType type)
    {
        soundBanksDict[type].stop();
    }
}
