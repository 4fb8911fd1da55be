/*
 * Declares how a room part is switched between working and not working and how it is first set up.
 */
using UnityEngine;

public interface IRoomPart
{
    void SetFunctional(bool working);

    void Initialize();
}
