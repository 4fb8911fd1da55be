using UnityEngine;
using UnityEngine.UI;

public class UIOxygen : MonoBehaviour
{
    public Image O2Fill;

    private static Image o2bar;

    // Start is called before the first frame update
    void Start()
    {
        o2bar = O2Fill;
    }

    /// <summary>
    /// Requires a started UIOxygen, since the static bar is set in Start.
    /// </summary>
    public static void SetO2Percent(float percent)
    {
        o2bar.fillAmount = percent;
    }
}
