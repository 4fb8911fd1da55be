using UnityEngine;

/// <summary>
/// Drains the house oxygen at a fixed rate for as long as this object exists.
/// </summary>
public class OxygenLeak : MonoBehaviour
{
    public House house;
    public float lossPerSecond;

    // Start is called before the first frame update
    void Start()
    {
        this.house = FindObjectOfType<House>();
    }

    private void FixedUpdate()
    {
        // Uses the fixed step, so the drain per second stays lossPerSecond whatever the frame
        // rate.
        house.LeakOxygen(lossPerSecond * Time.fixedDeltaTime);
    }
}
