/*
 * Sets the player's current room to whichever Room trigger it last entered; leaving a room changes
 * nothing.
 */
using UnityEngine;

public class PlayerRoomDetector : MonoBehaviour
{
    public Player player;
    void OnTriggerEnter2D(Collider2D collision)
    {
        Room r = collision.gameObject.GetComponent<Room>();
        if (r)
        {
            player.currRoom = r;
        }
    }
}
