/*
 * Keeps a repair progress bar and its icon in statics so any code can update them through
 * SetProgress; both start hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFix : MonoBehaviour
{
    public Image icon;
    public Image progress;

    private static Image iconStatic;
    private static Image progressStatic;

    // Start is called before the first frame update
    void Start()
    {
        iconStatic = icon;
        progressStatic = progress;
        progressStatic.enabled = false;
        iconStatic.enabled = false;
    }

    public static void SetProgress(float percent)
    {
        // Calls made before Start has run do nothing.
        if (progressStatic)
        {
            progressStatic.fillAmount = percent;
            // Exactly zero hides both images; any other value, even a negative one, shows them
            // with that fill.
            if (percent == 0f)
            {
                progressStatic.enabled = false;
                iconStatic.enabled = false;
            }
            else
            {
                progressStatic.enabled = true;
                iconStatic.enabled = true;
            }
        }
    }
}
