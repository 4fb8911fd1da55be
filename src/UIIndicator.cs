/*
 * An arrow that turns each frame toward a target transform and shows the rounded distance to it,
 * with a color chosen by indicator type. UIIndicatorManager creates these and assigns pointingTo.
 * Before any target is set the indicator waits; once it has seen one, losing it, for example when
 * the target object is destroyed, makes the indicator destroy itself.
 */
using UnityEngine;
using UnityEngine.UI;

public enum IndicatorType
{
    ASTEROID, BREACH, FIRE, ELECTRIC, ROOM
}

public class UIIndicator : MonoBehaviour
{
    public Image pointer;
    public Image textBG;
    public Text text;

    public Transform pointingTo;

    public const float cutoffDist = 0;

    /// <summary>
    /// Records that a target has been seen, so a missing target only means removal after that.
    /// </summary>
    private bool inited;

    public Color asteroidColor;
    public Color breachColor;
    public Color roomColor;
    public Color fireColor;
    public Color electricColor;

    // Update is called once per frame
    void Update()
    {
        if (pointingTo)
        {
            inited = true;
            // Direction is taken from this indicator's own position: a target 3 right and 4 up
            // gives about 53 degrees and shows 5.
            Vector2 dirVect = (Vector2)pointingTo.position - (Vector2)transform.position;
            float degrees = MyUtils.VectorToDegrees(dirVect);
            transform.localEulerAngles = new Vector3(0, 0, degrees);
            // Keeps the label upright while the arrow rotates.
            textBG.transform.eulerAngles = Vector3.zero;
            text.text = Mathf.RoundToInt(dirVect.magnitude).ToString();
        }
        else if (inited)
        {
            Destroy(gameObject);
        }
    }

    public void SetType(IndicatorType type)
    {
        switch (type)
        {
            case IndicatorType.ASTEROID:
                pointer.color = asteroidColor;
                break;
            case IndicatorType.BREACH:
                pointer.color = breachColor;
                break;
            case IndicatorType.ROOM:
                pointer.color = roomColor;
                break;
            case IndicatorType.FIRE:
                pointer.color = fireColor;
                break;
            case IndicatorType.ELECTRIC:
                pointer.color = electricColor;
                break;
        }
    }
}
