using UnityEngine;

/// <summary>
/// Plays sound clips loaded through ResourcesManager on one AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    private AudioSource m_source;

    void Awake()
    {
        Instance = this;
        m_source = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>Plays Sound/&lt;key&gt;.mp3 (ToolButton's click sounds).</summary>
    public void PlaySound(string _key)
    {
        Play(ResourcesManager.Instance.loader.LoadAudioClip("Sound/" + _key), _key);
    }

    /// <summary>Plays &lt;path&gt;.ogg, e.g. "Sound/hit".</summary>
    public void PlaySoundOGG(string _path)
    {
        Play(ResourcesManager.Instance.loader.LoadAudioClipOGG(_path), _path);
    }

    private void Play(AudioClip _clip, string _name)
    {
        if (_clip == null)
        {
            Debug.LogWarning("sound not found: " + _name);
            return;
        }
        m_source.PlayOneShot(_clip);
    }
}
