/*
 * Drives the player: horizontal movement in FixedUpdate, ladder climbing and interaction from
 * Input System callbacks, timed gamepad rumble, a head light that turns on in broken rooms, and
 * death. Trigger contacts record the current interactable and collect nearby ladders in a set,
 * from which OnMove picks the highest and lowest to climb up or down. lockX and
 * rigidbody.simulated are set by Ladder during a climb, and currRoom by PlayerRoomDetector. Once
 * dead, movement and interaction stop, and the interact and other buttons instead reload scenes
 * once the title screen group is fully visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    private Vector2 movement;

    public float speed;

    public IInteractable currentInteractable;

    public new Rigidbody2D rigidbody;
    public BoxCollider2D interactHitbox;
    public Animator animator;
    public SpriteRenderer spRend;
    public Room currRoom;
    public Light2D headLight;

    public AudioSource footsteps;
    public AudioSource extinguish;
    public AudioSource repair;

    public PlayerInput input;
    /// <summary>
    /// remainingRumble counts down in Update; currHighFreqRumble holds the high-frequency strength
    /// now running so a weaker request can't replace a stronger one.
    /// </summary>
    private float remainingRumble;
    private float currHighFreqRumble;

    private Ladder highLadder;
    private Ladder lowLadder;
    private HashSet<Ladder> ladders;

    public bool lockX;
    public bool lockY;
    public bool dead;

    // Start is called before the first frame update
    void Start()
    {
        movement = new Vector2(0, 0);
        ladders = new HashSet<Ladder>();
    }

    public void Rumble(float lowFreq, float highFreq, float time)
    {
        // Only a stronger high-frequency request replaces the running one: with 0.5 running, a
        // request of 0.3 is ignored and its time is not applied.
        if (input.currentControlScheme == "Gamepad" && highFreq > currHighFreqRumble)
        {
            currHighFreqRumble = highFreq;
            remainingRumble = time;
            try
            {
                (input.devices[0] as Gamepad).SetMotorSpeeds(lowFreq, highFreq);
            }
            catch
            {
                Debug.LogWarning("tried to rumble thing that wasn't gamepad");
            }
        }
    }

    public void Kill()
    {
        dead = true;
        if (footsteps.isPlaying)
        {
            footsteps.Stop();
        }
        if (repair.isPlaying)
        {
            repair.Stop();
        }
        animator.SetBool("dead", true);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // An interactable takes priority; a collider is checked for a Ladder only when it has no
        // interactable.
        IInteractable inter = collision.gameObject.GetComponent<IInteractable>();
        if (inter != null)
        {
            currentInteractable = inter;
        }
        else
        {
            Ladder newLad = collision.GetComponent<Ladder>();
            if (newLad)
            {
                ladders.Add(newLad);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        IInteractable inter = collision.gameObject.GetComponent<IInteractable>();
        // Only the interactable currently recorded is cleared on exit.
        if (inter != null && inter == currentInteractable)
        {
            currentInteractable = null;
        }
        else
        {
            Ladder newLad = collision.GetComponent<Ladder>();
            if (newLad)
            {
                ladders.Remove(newLad);
            }
        }
    }

    //called automatically by the new input system
    public void OnInteract(InputValue val)
    {
        if (!dead)
        {
            if (val.Get<float>() > 0)
            {
                // A zero-distance box cast with the interact hitbox size works as an overlap test
                // on the Interactable layer, and its hit overwrites whatever the triggers
                // recorded.
                RaycastHit2D hit = Physics2D.BoxCast(transform.position, interactHitbox.size, 0, Vector2.zero, 0, LayerMask.GetMask("Interactable"));
                if (hit.collider != null)
                {
                    currentInteractable = hit.collider.gameObject.GetComponent<IInteractable>();
                    currentInteractable.Interact(this);
                }
            }
            else
            {
                // Releasing the button (value 0) sends Interact with false to the object picked on
                // press and then forgets it.
                if (currentInteractable != null)
                {
                    currentInteractable.Interact(this, false);
                    currentInteractable = null;
                }
            }
        }
        else//if dead restart
        {
            // A press while dead restarts scene 1 only once the title screen handler's canvas
            // group is fully faded in; earlier presses do nothing.
            if (FindObjectOfType<titleScreenHandler>().GetComponent<CanvasGroup>().alpha == 1f)
            {
                SceneManager.LoadScene(1);
            }
        }
    }

    void FixedUpdate()
    {
        if (!dead)
        {
            // Movement is a direct position step per physics tick, not a velocity, and only x is
            // used, so vertical travel happens through ladders.
            Vector3 transformDiff = new Vector3(lockX ? 0 : movement.x, 0) * speed;
            // Footsteps also play during a climb even though x is locked then.
            bool footstepOn = transformDiff.x != 0 || Ladder.playerOnLadder;

            if (footstepOn && !footsteps.isPlaying)
            {
                footsteps.Play();
            }
            else if (!footstepOn && footsteps.isPlaying)
            {
                footsteps.Stop();
            }
            animator.SetBool("walking", transformDiff.x != 0);
            transform.position += transformDiff;
        }
    }

    private void Update()
    {
        if (currRoom)
        {
            // Comparing the intensity first means the light is written only when it has to change.
            if (currRoom.broken && headLight.intensity == 0f)
            {
                headLight.intensity = 1f;
            }
            else if (!currRoom.broken && headLight.intensity != 0f)
            {
                headLight.intensity = 0f;
            }
        }
        if (input.currentControlScheme == "Gamepad" && remainingRumble > 0)
        {
            remainingRumble -= Time.deltaTime;
            // When the timer runs out both motors stop and the stored strength resets to 0, so any
            // new request can start.
            if (remainingRumble <= 0)
            {
                try
                {
                    currHighFreqRumble = 0f;
                    (input.devices[0] as Gamepad).SetMotorSpeeds(0, 0);
                }
                catch
                {
                    Debug.LogWarning("Tried to clear rumble on non-controller");
                }
            }
        }

    }

    /// <summary>
    /// Scans the ladder set by y; with one ladder both picks are the same ladder, and with none
    /// both stay null.
    /// </summary>
    private void FindHighLowLadders()
    {
        float highest = float.MinValue;
        float lowest = float.MaxValue;
        highLadder = null;
        lowLadder = null;
        foreach (Ladder lad in ladders)
        {
            if (highLadder == null || highest < lad.transform.position.y)
            {
                highLadder = lad;
                highest = lad.transform.position.y;
            }
            if (lowLadder == null || lowest > lad.transform.position.y)
            {
                lowLadder = lad;
                lowest = lad.transform.position.y;
            }
        }
    }

    //called by the new input system
    public void OnMove(InputValue inp)
    {
        if (!dead)
        {
            Vector2 val = inp.Get<Vector2>();
            movement = val;
            if (!lockY)
            {
                FindHighLowLadders();
                // A y value past 0.7 or -0.7 counts as a climb request, smaller tilts do nothing
                // vertical; Ladder.Use itself ignores requests while a climb runs.
                if (val.y > 0.7f)
                {
                    if (highLadder)
                    {
                        highLadder.Use(this, LadderDirection.UP);
                    }
                }
                else if (val.y < -0.7f && lowLadder)
                {
                    lowLadder.Use(this, LadderDirection.DOWN);
                }
            }
            if (val.x != 0)
            {
                // Faces the sprite by flipping its x scale, -1 when moving right and 1 when moving
                // left; x of 0 keeps the last facing.
                spRend.transform.localScale = new Vector3(val.x > 0 ? -1 : 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Returns to scene 0 at any time, alive or dead.
    /// </summary>
    public void OnMenu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// While dead, this button goes to scene 0 under the same fully visible title screen condition
    /// as the restart.
    /// </summary>
    public void OnOther()
    {
        if (dead)
        {
            if (FindObjectOfType<titleScreenHandler>().GetComponent<CanvasGroup>().alpha == 1f)
            {
                SceneManager.LoadScene(0);
            }
        }
    }
}
