/*
 * Adds points by event type and spawns a popup under target showing the gain: 10 for a new
 * building, 5 for a hole repair and 2 for a fire repair.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ScoreType
{
    NEW_BUILDING,REPAIR_HOLE,REPAIR_FIRE

}

public class ScoreManager : MonoBehaviour
{

    public int score;
    public PointGainBoxBehavior PointGainBoxPrefab;
    /// <summary>
    /// Parent for the spawned popups, so their position follows it.
    /// </summary>
    public Transform target;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void addScore(ScoreType type)
    {
        PointGainBoxBehavior item;
        switch (type)
        {
            case ScoreType.NEW_BUILDING:
                
                // init is what shows the number and starts the popup's fade and self-destruction,
                // so every created popup needs it.
                item = Instantiate(PointGainBoxPrefab, target);
                score += 10;
                item.init(10,pointBoxType.BUILDING);
                break;
            case ScoreType.REPAIR_HOLE:

                item = Instantiate(PointGainBoxPrefab, target);
                score += 5;
                item.init(5, pointBoxType.REPAIR);
                break;
            case ScoreType.REPAIR_FIRE:

                item = Instantiate(PointGainBoxPrefab, target);
                score += 2;
                item.init(2, pointBoxType.REPAIR);
                break;
            // Unknown types only log a message; neither score nor popup is added.
            default:
                Debug.Log("add score switch does not recognize point gain type");
                break;
        }

    }
}
