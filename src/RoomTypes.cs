/*
 * Shared enums and tuning structs; Direction values double as indexes into a room's neighbor
 * array, as Ladder does with UP and DOWN.
 */
using UnityEngine;

public enum Direction
{
    LEFT,
    RIGHT,
    UP,
    DOWN
}

public enum RoomType
{
    BEDROOM,
    OXYGEN_ROOM,
    WATER_ROOM,
    CONTROL_ROOM,
    STAIRCASE,
    LADDER
}

[System.Serializable]
public struct RoomDifficulty
{
    public int roomsSpawned;
    public float timer;
}

[System.Serializable]
public struct DisasterDifficulty
{
    public int roomsSpawned;
    public float timer;
    public float chanceForChunk;
    public int chunkMaxSize;
}
