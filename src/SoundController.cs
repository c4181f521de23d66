/*
 * Mutes or restores music and NGUI sound by toggling this component, persisting the choice under
 * the "sound" key, default on.
 */
using UnityEngine;

public class SoundController : MonoBehaviourSingleton<SoundController>
{
    public GameObject musicObject;

    private SavedOption _savedOption;

    void Awake()
    {
        _savedOption = gameObject.AddComponent<SavedOption>();
        _savedOption.key = "sound";
        _savedOption.defaultValue = "1";
        _savedOption.Load();

        if (false == _savedOption.GetBool())
        {
            this.enabled = false;
            // Called explicitly so the saved muted state takes effect at startup.
            OnDisable();
        }
    }

    void OnDisable()
    {
        // Without a music object nothing is muted or saved.
        if (musicObject != null)
        {
            musicObject.audio.volume = 0f;
            NGUITools.soundVolume = 0f;

            _savedOption.SetValue(false);
        }
    }

    void OnEnable()
    {
        musicObject.audio.volume = 1f;
        NGUITools.soundVolume = 1f;

        _savedOption.SetValue(true);
    }
}
