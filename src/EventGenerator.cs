/*
 * Drives the game's pacing: a scripted opening of three holes and one room, then two endless
 * coroutines that add random rooms and throw disasters. Difficulty tables are keyed by the number
 * of rooms spawned; when RoomSpawn reaches a count present in a table, the room interval or the
 * disaster timer, chunk chance and chunk size switch to that entry. Both loops read these shared
 * fields on every pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventGenerator : MonoBehaviour
{
    public List<Room> roomDeck;
    public House house;
    float roomSpawnTime;
    float disasterSpawnTime;
    float disasterSpawnChance;
    int maxChunkSize;
    Dictionary<int, float> roomDifficultyIncreases;
    Dictionary<int, DisasterDifficulty> disasterRateDeck;
    int roomsSpawned;
    public RoomDifficulty[] roomDifficultyTimers;
    public DisasterDifficulty[] disasterDifficultyTimers;

    // Start is called before the first frame update
    void Start()
    {
        house = FindObjectOfType<House>();
        roomDifficultyIncreases = new Dictionary<int, float>();
        foreach(RoomDifficulty rDT in roomDifficultyTimers)
        {
            roomDifficultyIncreases[rDT.roomsSpawned] = rDT.timer;
        }
        disasterRateDeck = new Dictionary<int, DisasterDifficulty>();
        foreach (DisasterDifficulty dDT in disasterDifficultyTimers)
        {
            disasterRateDeck[dDT.roomsSpawned] = dDT;
        }
        // Both tables must hold an entry for zero rooms, or these lookups throw.
        disasterSpawnTime = disasterRateDeck[0].timer;
        disasterSpawnChance = disasterRateDeck[0].chanceForChunk;
        maxChunkSize = disasterRateDeck[0].chunkMaxSize;
        roomSpawnTime = roomDifficultyIncreases[0];
        StartCoroutine(Tutorial());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator RoomSpawn()
    {
        while (true)
        {
            // The interval is reread each pass, so a new threshold applies from the next wait.
            yield return new WaitForSeconds(roomSpawnTime);
            roomsSpawned++;
            if (roomDifficultyIncreases.ContainsKey(roomsSpawned))
            {
                roomSpawnTime = roomDifficultyIncreases[roomsSpawned];
            }
            if (disasterRateDeck.ContainsKey(roomsSpawned))
            {
                disasterSpawnTime = disasterRateDeck[roomsSpawned].timer;
                disasterSpawnChance = disasterRateDeck[roomsSpawned].chanceForChunk;
                maxChunkSize = disasterRateDeck[roomsSpawned].chunkMaxSize;
            }
            // Int Random.Range excludes the maximum, so any deck entry can be picked.
            int num = Random.Range(0, roomDeck.Count);
            house.AddRoom(roomDeck[num]);
        }
    }

    IEnumerator Tutorial()
    {
        yield return new WaitForSeconds(4f);
        house.SpawnDisaster(Disaster.HOLE);
        yield return new WaitForSeconds(8f);
        house.SpawnDisaster(Disaster.HOLE);
        yield return new WaitForSeconds(4f);
        // Needs at least two deck entries.
        house.AddRoom(roomDeck[1]);
        yield return new WaitForSeconds(4f);
        house.SpawnDisaster(Disaster.HOLE);
        yield return new WaitForSeconds(4f);
        StartCoroutine(RoomSpawn());
        StartCoroutine(DisasterSpawn());
    }
    IEnumerator DisasterSpawn()
    {
        while(true)
        {
            yield return new WaitForSeconds(disasterSpawnTime);
            house.SpawnDisaster(Disaster.HOLE);
            if(Random.Range(0f,1) < disasterSpawnChance)
            {
                // Extra holes range from 0 to maxChunkSize inclusive: size 3 gives 0 to 3.
                int num = Random.Range(0, maxChunkSize + 1);
                for (int i = 0; i < num; i++)
                {
                    house.SpawnDisaster(Disaster.HOLE);
                }
            }
            if (Random.Range(0f, 1) < disasterSpawnChance / 3)
            {
                // Always at least one fire; with maxChunkSize 7 the range is 0 to 1, giving one or
                // two fires, and with size 0 to 2 it is always one.
                int num = Random.Range(0, maxChunkSize / 3) + 1;
                for (int i = 0; i < num; i++)
                {
                    house.SpawnDisaster(Disaster.FIRE);
                }
            }
        }
    }
}
