/*
 * Manages sound and music settings. Values load from PlayerPrefs in Awake, and the sliders and
 * toggle methods write them back. Every change goes through one method that pushes effective
 * volumes to SoundManager's static fields and swaps the mute icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    #region Singleton

    private static SettingsManager instance;

    public static SettingsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();

                if (instance == null)
                {
                    instance = new GameObject("SettingsManager", typeof(SettingsManager)).GetComponent<SettingsManager>();
                }
            }
            return instance;
        }
    }

    #endregion Singleton

    public Sprite iconSoundOn;
    public Sprite iconSoundOff;
    public Sprite iconMusicOn;
    public Sprite iconMusicOff;

    public Image soundIcon;
    public Image musicIcon;

    [Header("GUI")]
    public Slider soundSlider;
    public Slider musicSlider;
    public Text licensesText;

    bool soundOff;
    bool musicOff;

    private void Awake()
    {
        LoadPlayerPrefs();

        // Both sliders share one handler because it recomputes and saves both volumes at once.
        soundSlider.onValueChanged.AddListener(delegate {
            OnSoundValueChanged();
        });
        musicSlider.onValueChanged.AddListener(delegate {
            OnSoundValueChanged();
        });
    }

    void OnSoundValueChanged()
    {
        // Muting zeroes the live volume but keeps and saves the slider value, so unmuting restores
        // the previous level.
        SoundManager.globalSoundsVolume = (soundOff) ? 0f : soundSlider.value;
        SoundManager.globalMusicVolume = (musicOff) ? 0f : musicSlider.value;

        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);

        if (soundIcon)
            soundIcon.sprite = (soundOff) ? iconSoundOff : iconSoundOn;
        if (musicIcon)
            musicIcon.sprite = (musicOff) ? iconMusicOff : iconMusicOn;
    }

    void LoadPlayerPrefs()
    {
        // A missing key reads as 0, so both channels default to unmuted; volumes default to 1.
        soundOff = (PlayerPrefs.GetInt("soundOff") == 0) ? false : true;
        musicOff = (PlayerPrefs.GetInt("musicOff") == 0) ? false : true;

        // The slider listeners are added only after this load, so the explicit call below applies
        // the loaded state.
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume", 1f);
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 1f);
        OnSoundValueChanged();
    }

    public void ToggleMusic()
    {
        musicOff = !musicOff;

        PlayerPrefs.SetInt("musicOff", (musicOff) ? 1 : 0);

        OnSoundValueChanged();
    }

    public void ToggleSound()
    {
        soundOff = !soundOff;

        PlayerPrefs.SetInt("soundOff", (soundOff) ? 1 : 0);

        OnSoundValueChanged();
    }
}
