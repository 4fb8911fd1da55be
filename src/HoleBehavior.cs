/*
 * A hull breach the player repairs by holding interact; while held the player is locked in place
 * with the fixing animation and repair effect. Update accumulates progress and destroys the hole
 * at completion, after which OnDestroy restores the room and awards score. Releasing early clears
 * only the on-screen bar, so repairProgress carries into the next attempt.
 */
using UnityEngine;

public class HoleBehavior : MonoBehaviour, IInteractable, IDisaster
{
    public float repairProgress;
    public float secondsRequired;
    public Room room;
    private UIIndicator myIndicator;
    bool fixing = false;
    public TutorialButton interactTutorial;
    public Player player;
    bool playerColliding = false;
    public void Interact(Player player, bool start)
    {
        fixing = start;
        player.lockX = start;
        player.lockY = start;
        player.animator.SetBool("fixing", start);
        if (!start)
        {
            UIFix.SetProgress(0);
            player.repair.Stop();
        }
        else
        {
            player.repair.Play();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        myIndicator = UIIndicatorManager.GetIndicatorTo(transform, IndicatorType.BREACH);
        player = FindObjectOfType<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        if (fixing)
        {
            // Progress hits 1 after secondsRequired seconds of holding; with 4 it gains a quarter
            // per second.
            repairProgress += Time.deltaTime / secondsRequired;
            if (repairProgress >= 1)
            {
                Destroy(gameObject);
            }

            UIFix.SetProgress(repairProgress);
        }
        interactTutorial.SetActive(playerColliding && !fixing);
    }
    /// <summary>
    /// Runs on every destruction: restores the room and unlocks the player; only a finished repair
    /// scores.
    /// </summary>
    void OnDestroy()
    {
        UIFix.SetProgress(0);
        // room is set by Room.AddDisaster right after the hole is instantiated.
        room.SetBroken(false);
        Player player = FindObjectOfType<Player>();
        if (player)
        {
            player.lockX = false;
            player.lockY = false;
            player.repair.Stop();
            if (repairProgress >= 1) FindObjectOfType<ScoreManager>().addScore(ScoreType.REPAIR_HOLE);
            player.animator.SetBool("fixing", false);
        }
        if (myIndicator) Destroy(myIndicator.gameObject);
    }
    public void SetRoom(Room room)
    {
        this.room = room;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider contact sets the prompt flag.
        playerColliding = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        playerColliding = false;
    }
}
