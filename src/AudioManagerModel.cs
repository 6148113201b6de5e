/*
 * Keeps one lazily created instance that plays each clip on a new GameObject with its own
 * AudioSource. Both Play overloads build the source through NewSource, which sets the clip and
 * looping. One overload then attaches the source to a transform at its origin; the other places it
 * at a world position. Both start playback and hand the source back to the caller.
 */
using UnityEngine;

/// <summary>
/// Plays clips on audio sources it creates, attached to a transform or placed at a position.
/// </summary>
public class AudioManagerModel
{
    public enum AudioType { SFX2D, SFX3D }

    private static AudioManagerModel current;

    public static AudioManagerModel Current
    {
        get { return current ?? (current = new AudioManagerModel()); }
    }

    public AudioSource Play(AudioClip clip, Transform parent, AudioType type, bool loop)
    {
        AudioSource source = NewSource(clip, type, loop);
        source.transform.SetParent(parent);
        source.transform.localPosition = Vector3.zero;
        source.Play();
        return source;
    }

    /// <summary>
    /// Sounds played at a position never loop; only the transform-attached overload lets the caller
    /// choose looping.
    /// </summary>
    public AudioSource Play(AudioClip clip, Vector3 position, AudioType type)
    {
        AudioSource source = NewSource(clip, type, false);
        source.transform.position = position;
        source.Play();
        return source;
    }

    private AudioSource NewSource(AudioClip clip, AudioType type, bool loop)
    {
        // The type only goes into the object's name, such as "Audio SFX3D"; no setting of the
        // source depends on it.
        AudioSource source = new GameObject("Audio " + type).AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        return source;
    }
}
