/*
 * Declares the hook a player uses to start or stop an interaction; Player calls it with the
 * default true on press and with false on release.
 */
using UnityEngine;

public interface IInteractable
{
    void Interact(Player player, bool start = true);
}
