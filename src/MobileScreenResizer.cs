/*
 * Halves the resolution of screens above 2,074,000 pixels, so 2560x1440 (3,686,400) becomes
 * 1280x720, and sets the MONO_REFLECTION_SERIALIZER environment variable.
 */
using UnityEngine;

public class MobileScreenResizer : MonoBehaviour {

    void Awake()
    {
        int totalPixels = Screen.width * Screen.height;
        if (totalPixels > 2074000)
        {
            Screen.SetResolution((int)(Screen.width * 0.5f), (int)(Screen.height * 0.5f), true);
        }

        System.Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes"); 
    }
}
