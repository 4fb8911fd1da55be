/*
 * Moves the player between rooms by a coroutine and shows up and down prompts while something
 * touches the ladder. Use checks the static playerOnLadder flag and whether the current room has a
 * neighbor in the chosen direction. UseLadder then snaps the player to the ladder's column, locks
 * x movement, turns off physics, steps y toward the destination each frame and restores everything
 * at the end. The flag is shared by all ladders, so only one climb can run at a time, and Player
 * reads it to keep footsteps playing during a climb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum LadderDirection
{
    UP, DOWN
}

public class Ladder : MonoBehaviour
{
    /// <summary>
    /// Shared by every ladder and raised for the whole climb, so any Use call made meanwhile is
    /// ignored.
    /// </summary>
    public static bool playerOnLadder;

    public float ladderMoveSpeed;

    private const float floorHeight = 2f;
    private Player player;
    private bool playerColliding;

    public TutorialButton upTutorial;
    public TutorialButton downTutorial;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>();
    }

    public void Use(Player player, LadderDirection direction)
    {
        if (!playerOnLadder)
        {
            // A climb starts only if the room above or below exists.
            if (direction == LadderDirection.UP && player.currRoom.neighbors[(int)Direction.UP] || direction == LadderDirection.DOWN && player.currRoom.neighbors[(int)Direction.DOWN])
            {
                StartCoroutine(UseLadder(player, direction));
            }
        }
    }

    private IEnumerator UseLadder(Player player, LadderDirection direction)
    {
        playerOnLadder = true;

        player.animator.SetBool("climbing", true);

        // Up climbs a room height plus the 2 unit floor offset above the ladder, down lands 2 above
        // it, so from y 0 up ends at 16.4 and down at 2.
        Vector3 destination = new Vector3(transform.position.x - 2.2f, direction == LadderDirection.UP ? transform.position.y + Room.height + floorHeight : transform.position.y + floorHeight);
        // The start x equals the destination x, so the climb is purely vertical; physics is
        // switched off so gravity and collisions don't fight the scripted move.
        player.transform.position = new Vector3(transform.position.x - 2.2f, player.transform.position.y);
        player.lockX = true;
        player.rigidbody.simulated = false;
        while (direction == LadderDirection.UP ? player.transform.position.y < destination.y : player.transform.position.y > destination.y)
        {
            // The step is clamped to the remaining distance so the loop never overshoots: with
            // speed 5 and a 0.02 s frame, a remaining 0.05 gives a step of 0.05 rather than 0.1,
            // landing exactly on the destination.
            float yDiff = Mathf.Min(Mathf.Abs(destination.y - player.transform.position.y), ladderMoveSpeed * Time.deltaTime) * (direction == LadderDirection.UP ? 1 : -1);
            player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + yDiff);
            yield return null;
        }


        player.animator.SetBool("climbing", false);

        player.lockX = false;
        player.rigidbody.simulated = true;
        playerOnLadder = false;
    }

    /// <summary>
    /// Any collider entering or leaving the trigger flips this flag, not only the player's.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        playerColliding = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        playerColliding = false;
    }

    private void Update()
    {
        // Prompts show only while touching and while the player's room lies lower than a full room
        // height above the ladder.
        bool showText = playerColliding && player.currRoom.transform.position.y < transform.position.y + Room.height;
        upTutorial.SetActive(showText && player.currRoom.neighbors[(int)Direction.UP] != null);
        downTutorial.SetActive(showText && player.currRoom.neighbors[(int)Direction.DOWN] != null);
    }
}
