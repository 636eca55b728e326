using UnityEngine;

/// <summary>
/// Plays the game's sounds by group and name ("WPN", "EventFX", "ENEMY"...); it sits on the object
/// "GameManager". A sound holds numbered variants: index picks one, "random of N" picks one of the
/// first N. Each sound plays through its own AudioSource on a child object named after the sound,
/// so a new play of a sound restarts it, Stop ends it, and the object can be found by that name.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [System.Serializable]
    public class Sound
    {
        public string name;
        public AudioClip[] clips;
        public float volume = 1f;
        [System.NonSerialized]
        public AudioSource source;
    }

    [System.Serializable]
    public class SoundGroup
    {
        public string name;
        public Sound[] sounds;
    }

    public static AudioManager Instance;

    public SoundGroup[] groups;

    void Awake()
    {
        Instance = this;

        foreach (SoundGroup group in groups)
        {
            foreach (Sound sound in group.sounds)
            {
                GameObject holder = new GameObject(sound.name);
                holder.transform.SetParent(transform);
                sound.source = holder.AddComponent<AudioSource>();
                sound.source.playOnAwake = false;
                sound.source.volume = sound.volume;
            }
        }
    }

    Sound find(string group, string name)
    {
        foreach (SoundGroup soundgroup in groups)
        {
            if (soundgroup.name != group)
            {
                continue;
            }
            foreach (Sound sound in soundgroup.sounds)
            {
                if (sound.name == name)
                {
                    return sound;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// spatialBlend 1 is heard from the position (turret shots, explosions, the smoke cloud), 0
    /// is heard the same everywhere (the player's own guns and hurt sounds).
    /// </summary>
    void playat(Sound sound, int index, Vector3 position, float spatialBlend)
    {
        AudioSource source = sound.source;
        source.transform.position = position;
        source.clip = sound.clips[index];
        source.spatialBlend = spatialBlend;
        source.Play();
    }

    public void PlayAtLocation(string group, string name, int index, Vector3 position)
    {
        playat(find(group, name), index, position, 1f);
    }

    public void PlayRandomAtLocation(string group, string name, int count, Vector3 position, float spatialBlend = 1f)
    {
        playat(find(group, name), Random.Range(0, count), position, spatialBlend);
    }

    public void PlayAtLocationWithPitchVariation(string group, string name, int index, Vector3 position, float pitch, int spatialBlend, bool loop)
    {
        Sound sound = find(group, name);
        sound.source.pitch = pitch;
        sound.source.loop = loop;
        playat(sound, index, position, spatialBlend);
    }

    /// <summary>
    /// Called every frame while it should go on: when a variant ends, another random one of the
    /// first count follows, heard without position.
    /// </summary>
    public void PlayRandomSequenceIn2D(string group, string name, int count)
    {
        Sound sound = find(group, name);
        if (sound.source.isPlaying)
        {
            return;
        }

        sound.source.clip = sound.clips[Random.Range(0, count)];
        sound.source.spatialBlend = 0f;
        sound.source.Play();
    }

    /// <summary>
    /// Stops the sound and brings its object back from a player it was attached to.
    /// </summary>
    public void Stop(string group, string name)
    {
        AudioSource source = find(group, name).source;
        source.Stop();
        source.transform.SetParent(transform);
    }

    /// <summary>
    /// The sound of that name, in whichever group, follows the local player.
    /// </summary>
    public void AttachToPlayer(string name)
    {
        foreach (SoundGroup group in groups)
        {
            foreach (Sound sound in group.sounds)
            {
                if (sound.name == name)
                {
                    sound.source.transform.SetParent(GameMaster.GM.player.transform);
                    sound.source.transform.localPosition = Vector3.zero;
                }
            }
        }
    }
}
