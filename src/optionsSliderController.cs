/*
 * Binds a slider to one volume setting chosen by Type. Start loads the stored music or sound
 * volume into the slider, and sliderChanged writes the slider value back and shows it with one
 * decimal. With Type none, neither case matches, so only the label changes.
 */
using UnityEngine;

public class optionsSliderController : MonoBehaviour {
    private UISlider slider;
    public GameObject thumb;
    public UILabel label;
    public ModeType Type;

    // Use this for initialization
    void Start () {
        slider = GetComponent<UISlider>();

        switch (Type)
        {
            case ModeType.music:
                slider.value = ProfileManager.PlayerMusicVolume;
                break;

            case ModeType.sfx:
                slider.value = ProfileManager.PlayerSoundVolume;
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {

    }

    public void sliderChanged()
    {
        // F1 keeps one decimal place; for example, 0.42 shows as "0.4".
        label.text = slider.value.ToString("F1");
        switch (Type)
        {
            case ModeType.music:
                ProfileManager.PlayerMusicVolume = slider.value;
                break;

            case ModeType.sfx:
                ProfileManager.PlayerSoundVolume = slider.value;
                break;
        }
    }

    public enum ModeType
    {
        none,
        music,
        sfx
    }
}
