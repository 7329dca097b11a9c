/*
 * Plays clips of one ClipType through one AudioSource, either in a fixed sequence or in a shuffled
 * order that is reshuffled after each full pass. init must run before play, since it builds the
 * play order in clipsArr; play() steps a cursor through that order, while play(index) picks
 * straight from clips.
 */
using UnityEngine;
using System.Collections.Generic;

public enum ClipType
{
    MUSIC, ANNOUNCER, UI_EFFECT, PLAYER, GAMEPLAY_EFFECT, ENEMY, ENVIRONMENT
}

public class SoundBank : MonoBehaviour {

    public AudioClip[] clips;
    public bool randomClips = true;

    public AudioSource audSource;

    public ClipType type;    

    protected List<AudioClip> clipsArr;
    protected int currentClipIndex = 0;

    public void init()
    {
        if (!randomClips)
        {
            clipsArr = new List<AudioClip>();

            for (int i = 0; i < clips.Length; i++)
            {
                clipsArr.Add(clips[i]);
            }
        }
        else
        {
            reinitRandom();
        }

        currentClipIndex = 0;
    }

    public bool isPlaying()
    {
        return audSource.isPlaying;
    }

    public void setPitch(float f)
    {
        audSource.pitch = f;
    }

    public void play()
    {
        // Throws if clips is empty. After the last entry the cursor resets and, in random mode, a
        // new shuffle is made; e.g. with 3 clips the fourth call starts a fresh order.
        audSource.clip = clipsArr[currentClipIndex];

        audSource.Play();

        currentClipIndex++;

        if(currentClipIndex>clipsArr.Count-1)
        {
            reinit();
        }
    }

    public void play(int index)
    {
        // Indexes the unshuffled clips array and also moves the shared cursor, so a later play()
        // continues from that position in clipsArr.
        currentClipIndex = index;

        audSource.clip = clips[currentClipIndex];

        audSource.Play();
    }

    protected void reinit()
    {
        if(randomClips)
        {
            reinitRandom();
        }        

        currentClipIndex = 0;
    }

    public void stop()
    {
        audSource.Stop();
    }

    public void pause()
    {
        audSource.Pause();
    }

    public void resume()
    {
        audSource.Play();
    }

    /// <summary>
    /// Draws each clip once from the remaining pool, giving a random order with no repeats; the
    /// index is capped because Random.value can return 1.
    /// </summary>
    protected void reinitRandom()
    {
        //shuffle the clips into a random order
        List<AudioClip> remainingClips = new List<AudioClip>();

        clipsArr = new List<AudioClip>();

        for (int i = 0; i < clips.Length; i++)
        {
            remainingClips.Add(clips[i]);
        }

        while (remainingClips.Count > 0)
        {
            int ind = Mathf.Min((int)(Random.value * remainingClips.Count), remainingClips.Count - 1);

            AudioClip clip = remainingClips[ind];

            clipsArr.Add(clip);

            remainingClips.RemoveAt(ind);
        }
    }
}
