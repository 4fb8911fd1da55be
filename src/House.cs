/*
 * Holds the station's rooms and oxygen. SpawnDisaster picks an intact room that has a neighbour,
 * marks it broken and, for a hole or fire, launches an asteroid at it from 50 units away; AddRoom
 * picks a room with a free side and flies a new room into place next to it. Oxygen falls through
 * LeakOxygen and rises through AddOxygen, both updating the UI and an alarm that plays at or below
 * half; oxygen at or below zero kills the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class House : MonoBehaviour
{
    public Room roomPrefab;
    public float oxygen;
    public List<Room> rooms;
    public float maxOxygen;
    public const int spawnDist = 5;
    public static Vector2 RotateVector(Vector2 baseVector, float radians)
    {
        // Standard 2D rotation: (1, 0) turned by π/2 gives (0, 1).
        return new Vector2(baseVector.x * Mathf.Cos(radians) - baseVector.y * Mathf.Sin(radians), baseVector.y * Mathf.Cos(radians) + baseVector.x * Mathf.Sin(radians));
    }
    public static Vector2 RotateVectorDegrees(Vector2 baseVector, float degrees)
    {
        return RotateVector(baseVector, degrees * Mathf.Deg2Rad);
    }
    // Start is called before the first frame update
    void Start()
    {
        oxygen = maxOxygen;
        foreach (var room in rooms)
        {
            // Links the rooms placed in the scene before anything spawns.
            room.DetectNeighbors();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // These buttons spawn a default room or a hole by hand.
        if (Input.GetButtonDown("add room"))
        {
            AddRoom(roomPrefab);
        }
        if (Input.GetButtonDown("asteroid"))
        {
            SpawnDisaster(Disaster.HOLE);
        }
    }

    public void SpawnDisaster(Disaster type)
    {
        int i = 0;
        Room targetRoom = null;
        int roomNum;
        while (true)
        {
            i++;
            // Gives up silently after 1200 draws; a house whose rooms all lack neighbours or are
            // broken never gets a disaster.
            if (i > 1200)
            {
                return;
            }
            roomNum = Random.Range(0, rooms.Count);
            // Broken rooms are skipped, so this path never targets a room that already has a
            // disaster.
            if (rooms[roomNum].broken)
            {
                continue;
            }
            bool check = false;
            foreach (Room neighbor in rooms[roomNum].neighbors)
            {
                if (neighbor != null)
                {
                    check = true;
                }
            }

            if (check)
            {
                break;
            }
        }
        targetRoom = rooms[roomNum];
        // Integer Random.Range gives whole degrees 0 to 359.
        Vector3 spawnLocation = targetRoom.transform.position + (Vector3)RotateVectorDegrees(Vector3.right * 50, Random.Range(0,360));
        switch (type)
        {
            case Disaster.HOLE:
                // Marked broken now, before impact, so no second asteroid picks this room while
                // this one is in flight.
                targetRoom.broken = true;
                Asteroid rock = Instantiate(Disasters.asteroidPrefab, spawnLocation, Quaternion.identity);
                // Both asteroid kinds aim at disasterLocations[0], whatever slot the disaster
                // later spawns in.
                rock.dest = targetRoom.disasterLocations[0].transform.position;
                rock.destRoom = targetRoom;
                break;
            case Disaster.FIRE:
                targetRoom.broken = true;
                Asteroid fasteroid = Instantiate(Disasters.fasteroidPrefab, spawnLocation, Quaternion.identity);
                fasteroid.dest = targetRoom.disasterLocations[0].transform.position;
                fasteroid.destRoom = targetRoom;
                break;
            default:
                Debug.LogWarning("Disaster not implemented in house switch");
                break;
        }
    }

    public void AddRoom(Room inp)
    {
        Room targetRoom;
        int i = 0;
        List<Direction> dirs = new List<Direction>();
        int roomNum;
        do
        {
            i++;
            // Logs and gives up after 1200 draws without finding a room that has a free side.
            if (i > 1200)
            {
                Debug.Log("timed out");
                return;
            }
            roomNum = Random.Range(0, rooms.Count);
            dirs = rooms[roomNum].HasFreeEdge();

        } while (dirs.Count <= 0);
        // One free side is chosen at random, and the new room docks one width across it.
        int num = Random.Range(0, dirs.Count);
        Direction dir = dirs[num];
        targetRoom = rooms[roomNum];
        // Parented to the house; it joins rooms at once, but no room docks on it or on its spot
        // before it has docked.
        Room room = Instantiate(inp, transform);
        rooms.Add(room);
        room.gameObject.name = "room" + rooms.Count;
        if(dir == Direction.LEFT)
        {
            // Starts spawnDist widths out (5 × 14.4 = 72 units) and flies in to sit one width from
            // the host.
            room.transform.position = targetRoom.transform.position + new Vector3(-Room.width * spawnDist, 0);
            room.StartCoroutine(room.AnimRoom(targetRoom.transform.position + new Vector3(-Room.width, 0), Vector2.right));
        }
        else if(dir == Direction.RIGHT)
        {
            room.transform.position = targetRoom.transform.position + new Vector3(Room.width * spawnDist, 0);
            room.StartCoroutine(room.AnimRoom(targetRoom.transform.position + new Vector3(Room.width, 0), Vector2.left));
        }
        else if (dir == Direction.UP)
        {
            room.transform.position = targetRoom.transform.position + new Vector3(0, Room.height * spawnDist);
            room.StartCoroutine(room.AnimRoom(targetRoom.transform.position + new Vector3(0, Room.height), Vector2.down));
        }
        else if (dir == Direction.DOWN)
        {
            room.transform.position = targetRoom.transform.position + new Vector3(0, -Room.height * spawnDist);
            room.StartCoroutine(room.AnimRoom(targetRoom.transform.position + new Vector3(0, -Room.height), Vector2.up));
        }
    }
    public AudioSource alarmSource;
    public void LeakOxygen(float leakSize)
    {
        oxygen -= leakSize;
        // The alarm starts at or below half: max 100, oxygen 50.5, leak 1 leaves 49.5, ratio
        // 0.495.
        if (oxygen / maxOxygen <= .5f && !alarmSource.isPlaying)
        {
            alarmSource.Play();
        }
        // Oxygen is not clamped at zero, so each further leak calls Kill again.
        if (oxygen <= 0)
        {
            FindObjectOfType<Player>().Kill();
        }
        UIOxygen.SetO2Percent(oxygen / maxOxygen);
    }
    public void AddOxygen( float newOxy)
    {
        // Clamped to maxOxygen; the alarm stops once back at half or more.
        oxygen = Mathf.Min(maxOxygen, oxygen + newOxy);
        UIOxygen.SetO2Percent(oxygen / maxOxygen);
        if (oxygen / maxOxygen >= .5f && alarmSource.isPlaying)
        {
            alarmSource.Stop();
        }
    }
}
