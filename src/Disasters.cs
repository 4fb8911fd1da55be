/*
 * Publishes inspector-assigned prefabs as statics at Start: HOLE and FIRE map to the first two
 * array entries, and both asteroid kinds are copied for House to spawn. Nothing can spawn before
 * this runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Disasters : MonoBehaviour
{
    public GameObject[] listOfPrefabs;
    public static Dictionary<Disaster, GameObject> prefabs;
    // Start is called before the first frame update
    void Start()
    {
        prefabs = new Dictionary<Disaster, GameObject>
        {
            [Disaster.HOLE] = listOfPrefabs[0],
            [Disaster.FIRE] = listOfPrefabs[1]
        };
        asteroidPrefab = asteroid;
        fasteroidPrefab = fasteroid;
    }
    public Asteroid asteroid;
    public static Asteroid asteroidPrefab;
    public Asteroid fasteroid;
    public static Asteroid fasteroidPrefab;
}
