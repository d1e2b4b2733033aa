/*
 * Plays sound effects through the shared Sound source, either a given clip or a random one of
 * several at a random pitch, and holds a separate Music source. Awake keeps the first instance in
 * the static field and destroys the game object of any later duplicate.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource Music;
    public AudioSource Sound;

    public float lowPitchRange = .8f;             
    public float highPitchRange = 1f;
    public static SoundManager instance = null;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
            Destroy(gameObject);
    }

	public void PlaySingle(AudioClip clip)
    {
        Sound.clip = clip;
        Sound.Play();
    }

    public void RandomizeSfx (params AudioClip[] clips)
    {                    
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length-1; with no clips Length is 0 and the indexing throws.
        int randomIndex = Random.Range(0, clips.Length);

        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        Sound.pitch = randomPitch;

        Sound.clip = clips[randomIndex];

        Sound.Play();
    }
}
