using UnityEngine;

/// <summary>
/// Background music and the game's sounds, played through its AudioSource while the saved music
/// switch is on.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioClip bgm;
    public AudioClip monsterFeeExist;
    public AudioClip winClap;
    /// <summary>
    /// Sounds by id; pet skills are 31 + the pet index.
    /// </summary>
    public AudioClip[] sounds;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The saved music switch, on unless set to 0.
    /// </summary>
    public bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
    }

    public void PlayBGM()
    {
        if (!IsMusicOn)
            return;
        audio.clip = bgm;
        audio.loop = true;
        audio.Play();
    }

    public void PauseBGM()
    {
        audio.Pause();
    }

    public void PlayMonsterFeeExist()
    {
        PlaySound(monsterFeeExist);
    }

    public void PlayWinClap()
    {
        PlaySound(winClap);
    }

    public void PlayPetSkill(int id)
    {
        if (sounds != null && id >= 0 && id < sounds.Length)
            PlaySound(sounds[id]);
    }

    void PlaySound(AudioClip clip)
    {
        if (IsMusicOn && clip != null)
            audio.PlayOneShot(clip);
    }
}
