/*
 * Defines the two disaster kinds and how a disaster is handed the room it belongs to.
 */
using UnityEngine;

public enum Disaster
{
    HOLE,FIRE
}

public interface IDisaster
{
    void SetRoom(Room room);
}
