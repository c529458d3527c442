/*
 * Drives a settings panel: it loads the saved mute flag, finds the mute button and the
 * restore-purchases label, and relabels them whenever the LanguageManager reports a language
 * change. The sound on and sound off strings are filled in only by OnChangeLanguage, and muteAudio
 * reuses them when it flips the flag and saves it to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SettingsCanvasScript : MonoBehaviour
{

    public Texture mute_button_on;
    public Texture mute_button_off;

    /// <summary>
    /// Static, so every instance shares it; 1 means muted and any other value counts as sound on.
    /// </summary>
    public static int isAudioMuted;

    RawImage muteAudioButton;
    Text audioText;
    Text restorePurText;

    string soundontext;
    string soundofftext;

    void Start()
    {
        // PlayerPrefs.GetInt returns 0 when the key was never saved, so a first run starts
        // unmuted.
        isAudioMuted = PlayerPrefs.GetInt("isAudioMuted");
        muteAudioButton = GameObject.FindGameObjectWithTag("muteAudioButton").GetComponent<RawImage>();
        //Get Txt children components
        audioText = muteAudioButton.GetComponentInChildren<Text>();
        restorePurText = transform.FindChild("RestorePurBtn").GetComponentInChildren<Text>();


        LanguageManager thisLanguageManager = LanguageManager.Instance;
        thisLanguageManager.OnChangeLanguage += OnChangeLanguage;

    }

    void OnDestroy()
    {
        // Unsubscribing stops the singleton LanguageManager from calling into this destroyed
        // object on a later language change.
        LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
    }

    void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
        restorePurText.text = thisLanguageManager.GetTextValue("Settings.RestorePurchases");
        soundontext = thisLanguageManager.GetTextValue("Settings.SoundOn");
        soundofftext = thisLanguageManager.GetTextValue("Settings.SoundOff");
        if (isAudioMuted != 1) {
            audioText.text = soundontext;
            muteAudioButton.texture = mute_button_off;
        }
        else {
            audioText.text = soundofftext;
            muteAudioButton.texture = mute_button_on;
        }
    }

    public void selectLanguage(Button button)
    {
        // The button's GameObject name is passed straight through as the language code.
        string language = button.name;
        LanguageManager.Instance.ChangeLanguage(language);

    }

    void muteAudio()
    {
        print("muteclicked");
        if (isAudioMuted != 1)
        {
           
            audioText.text = soundofftext;
            isAudioMuted = 1;
            muteAudioButton.texture = mute_button_on;
        }
        else {
           
            audioText.text = soundontext;
            isAudioMuted = 0;
            muteAudioButton.texture = mute_button_off;
        }
        PlayerPrefs.SetInt("isAudioMuted", isAudioMuted);
    }
}
