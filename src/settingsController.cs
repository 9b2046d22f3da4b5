/*
 * On enable, shows each settings check mark to match the stored music, sound and shadow settings;
 * any positive music or sound value counts as on.
 */
using UnityEngine;

public class settingsController : MonoBehaviour {

    public GameObject musicCheck;
    public GameObject sfxCheck;
    public GameObject shadowCheck;
    void OnEnable()
    {
        musicCheck.SetActive(ProfileManager.PlayerMusic > 0);
        sfxCheck.SetActive(ProfileManager.PlayerSound > 0);
        shadowCheck.SetActive(ProfileManager.GFXShadow);
    }
}
