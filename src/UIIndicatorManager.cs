/*
 * Offers a static factory that spawns an indicator under this object, aims it at a transform and
 * colors it by type.
 */
using UnityEngine;

public class UIIndicatorManager : MonoBehaviour
{
    public UIIndicator indicatorPrefab;

    private static UIIndicator indicator;
    private static UIIndicatorManager instance;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        indicator = indicatorPrefab;
    }

    public static UIIndicator GetIndicatorTo(Transform transform, IndicatorType type)
    {
        // Needs this component's Start to have run, since both statics are set there.
        UIIndicator uii = Instantiate(indicator, instance.transform);
        uii.pointingTo = transform;
        uii.SetType(type);
        return uii;
    }
}
