/*
 * Every frame, copies either the SFX or the music volume from SettingsManager onto the attached
 * AudioSource, as chosen by type, so a volume change in settings applies while a sound is still
 * playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
    private enum AudioType
    {
        SFX,
        Music
    }

    [SerializeField] private AudioType type;

    private AudioSource source;

    private void Start()
    {
        source = GetComponent<AudioSource>();
    }

    private void Update()
    {
        switch (type)
        {
            case AudioType.SFX:
                source.volume = SettingsManager.Instance.SfxVolume;
                break;
            case AudioType.Music:
                source.volume = SettingsManager.Instance.MusicVolume;
                break;
        }
    }
}
