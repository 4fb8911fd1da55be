/*
 * While functional, adds oxygen to the house every frame at gainPerSecond and raises the house's
 * oxygen cap by capIncrease. SetFunctional applies or removes the cap change only when the state
 * really changes, clamps stored oxygen down to a lowered cap and refreshes the oxygen bar.
 * Destroying the generator switches it off, so its cap share is given back.
 */
using UnityEngine;

public class OxygenGenerator : MonoBehaviour, IRoomPart
{
    public House house;
    public float gainPerSecond;
    public float capIncrease;
    private bool functional;

    // Start is called before the first frame update
    void Start()
    {
        house = FindObjectOfType<House>();
    }

    // Update is called once per frame
    void Update()
    {
        if (functional)
        {
            house.AddOxygen(gainPerSecond * Time.deltaTime);
        }
    }

    public void SetFunctional(bool working)
    {
        // Repeated calls with the same value do nothing, so the cap is never added or removed
        // twice.
        if (working && functional != working)
        {
            functional = working;
            house.maxOxygen += capIncrease;
            UIOxygen.SetO2Percent(house.oxygen / house.maxOxygen);
        }
        else if (!working && functional != working)
        {
            functional = working;
            house.maxOxygen -= capIncrease;
            if (house.maxOxygen < house.oxygen)
            {
                house.oxygen = house.maxOxygen;
            }
            UIOxygen.SetO2Percent(house.oxygen / house.maxOxygen);
        }
    }

    public void Initialize()
    {
        // Raises the stored oxygen, not the cap; the cap only grows once SetFunctional(true) is
        // called.
        house.oxygen += capIncrease;
    }

    private bool IsWorking()
    {
        return functional;
    }

    private void OnDestroy()
    {
        SetFunctional(false);
    }
}
