/*
 * Each time the object is enabled, sets the attached light's render mode from the graphics level:
 * above 1 forces per-pixel lighting, otherwise Unity chooses.
 */
using UnityEngine;
[RequireComponent(typeof(UnityEngine.Light))]
public class lightController : MonoBehaviour {
    private Light m_light;

    void OnEnable()
    {
        m_light = GetComponent<Light>();


        if(ProfileManager.GFXLevel > 1)
        {
            m_light.renderMode = LightRenderMode.ForcePixel;
        }
        else
        {
            m_light.renderMode = LightRenderMode.Auto;
        }
    }
}
