/*
 * Drives one options checkbox chosen by triggerType. ToggleCheck flips the matching ProfileManager
 * setting, then updateChecks shows or hides the check object to match it. Shadows depend on the
 * graphics level: at level 0 they are forced off both when toggling and when refreshing.
 */
using UnityEngine;

public class optionsController : MonoBehaviour {

    public GameObject check;
    public TriggerType triggerType;
    private bool isRunning = false;

    public void updateChecks()
    {
        switch (triggerType)
        {
            case TriggerType.music:
                check.SetActive(ProfileManager.shouldPlayMusic());
                break;
            case TriggerType.sfx:
                check.SetActive(ProfileManager.ShouldPlaySound());
                break;
            case TriggerType.shadow:
                    // Refreshing at level 0 also writes the setting, so a shadow flag left on is
                    // cleared here rather than only shown as off.
                    if (ProfileManager.GFXLevel == 0)
                    {
                        ProfileManager.GFXShadow = false;
                    }
                    check.SetActive(ProfileManager.GFXShadow);
                break;
        }
    }

    public void ToggleCheck()
    {
        switch(triggerType)
        {
            case TriggerType.music:
                // 1 - x swaps a stored 1 for 0 and a 0 for 1.
                ProfileManager.PlayerMusic = 1 - ProfileManager.PlayerMusic;
                break;
            case TriggerType.sfx:
                ProfileManager.PlayerSound = 1 - ProfileManager.PlayerSound;
                break;
            case TriggerType.shadow:
                if (ProfileManager.GFXLevel > 0)
                {
                    ProfileManager.GFXShadow = !ProfileManager.GFXShadow;
                }
                else
                {
                    ProfileManager.GFXShadow = false;
                }
                break;
        }
        // Refreshing after the switch keeps the check mark in line with the value just written.
        updateChecks();
    }

    public enum TriggerType
    {
        music,
        sfx,
        shadow
    }
}
