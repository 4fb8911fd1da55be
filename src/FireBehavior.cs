/*
 * A fire placed in a room that the player puts out by holding interact, and that meanwhile keeps
 * spreading to neighbouring rooms. Interact toggles the repair and locks the player; Update
 * accumulates progress and destroys the fire at completion, and OnDestroy restores the room and
 * scores. Progress is not reset when the player lets go, so a later start resumes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireBehavior : MonoBehaviour, IDisaster, IInteractable
{
    public Room room;
    public int fireSpreadTime; //seconds;
    public float repairProgress = 0;
    public float secondsRequired;
    bool fixing = false;
    private UIIndicator myIndicator;
    public TutorialButton interactTutorial;
    public Player player;
    bool playerColliding = false;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>();
        StartCoroutine(spreadFire());
        myIndicator = UIIndicatorManager.GetIndicatorTo(transform, IndicatorType.FIRE);
    }

    // Update is called once per frame
    void Update()
    {
        if (fixing)
        {
            // Progress reaches 1 after secondsRequired of holding: with 2 it gains half per
            // second.
            repairProgress += Time.deltaTime / secondsRequired;
            if (repairProgress >= 1)
            {
                // Destroy takes effect at frame end, so the bar below still shows the full value
                // until OnDestroy clears it.
                Destroy(gameObject);
            }

            UIFix.SetProgress(repairProgress);
        }
        interactTutorial.SetActive(playerColliding && !fixing);
    }

    public void SetRoom(Room room)
    {
        this.room = room;
    }
    /// <summary>
    /// Any destruction, not only a finished repair, repairs the room and frees the player; only a
    /// finished repair adds the fire score.
    /// </summary>
    void OnDestroy()
    {
        UIFix.SetProgress(0);
        // room is assigned by Room.AddDisaster right after the fire is instantiated.
        room.SetBroken(false);
        Player player = FindObjectOfType<Player>();
        if (player)
        {
            player.lockX = false;
            player.lockY = false;
            if (repairProgress >= 1) FindObjectOfType<ScoreManager>().addScore(ScoreType.REPAIR_FIRE);
            player.animator.SetBool("extinguishing", false);
        }
        if (myIndicator) Destroy(myIndicator.gameObject);
    }

    public IEnumerator spreadFire()
    {
        while (true)
        {
            // Spreading repeats every fireSpreadTime seconds until the fire object is destroyed,
            // which stops its coroutine.
            yield return new WaitForSeconds(fireSpreadTime);
            // Direction values index neighbors, so they must run 0 to 3.
            foreach (Direction dir in System.Enum.GetValues(typeof(Direction)))
            {
                // Each intact neighbour catches fire with chance 0.75. Rooms already broken are
                // skipped.
                if (room.neighbors[(int)dir] != null && !room.neighbors[ (int) dir].broken && Random.Range(0f, 1) < .75f)
                {
                    room.neighbors[(int)dir].AddDisaster(Disaster.FIRE);
                }
            }
        }
    }

    public void Interact(Player player, bool start = true)
    {
        fixing = start;
        player.lockX = start;
        player.lockY = start;
        player.animator.SetBool("extinguishing", start);
        if (!start)
        {
            // Only the bar is cleared; repairProgress is kept.
            UIFix.SetProgress(0);
        }
        else
        {
            player.extinguish.Play();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        playerColliding = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        playerColliding = false;
    }
}
