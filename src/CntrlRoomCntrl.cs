/*
 * Lets the player stand at a control point and zoom the main camera out, with player movement
 * locked until released; each frame the camera eases toward the zoomed size or back to the
 * original one. The static somethingZooming flag is shared by every instance, so one idle console
 * does not pull the camera back while another is zoomed. Turning it non-functional while the
 * player is in range cancels the zoom, and the hitbox follows the functional state.
 */
using UnityEngine;

public class CntrlRoomCntrl : MonoBehaviour, IInteractable, IRoomPart
{
    Camera cam;
    public float originalSize;
    [SerializeField]
    private bool zoom;
    public float secondsRequired;
    private float height;
    private float unitsPerPixel;
    private float desiredHalfHeight;
    private const float speed = 50;
    public TutorialButton interactTutorial;
    public Player player;
    bool playerColliding = false;
    bool functional;
    public Collider2D hitbox;
    public static bool somethingZooming;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>();
        SetFunctional(true);
        cam = Camera.main;
        secondsRequired = 2;
        height = 2 * cam.orthographicSize;
        unitsPerPixel = height / Screen.width;
        desiredHalfHeight = 40f;
    }

    // Update is called once per frame
    void Update()
    {
        if (zoom)
        {
            // Grows by four times the target per second: with target 40 it covers 40 units in 0.25
            // s, then clamps.
            cam.orthographicSize += Time.deltaTime * desiredHalfHeight * 4;
            if(cam.orthographicSize > desiredHalfHeight)
            {
                cam.orthographicSize = desiredHalfHeight;
            }
        }
        else if(!somethingZooming)
        {            
            cam.orthographicSize -= Time.deltaTime * desiredHalfHeight * 4;
            if (cam.orthographicSize < originalSize)
            {
                cam.orthographicSize = originalSize;
            }
        }
        interactTutorial.SetActive(playerColliding && !zoom && functional);
    }

    public void Interact(Player player, bool start = true)
    {
        // A stop, or a start while broken, releases the player; the shared flag is cleared only if
        // this console was the one zooming.
        if (start && functional)
        {
            zoom = true;
            somethingZooming = true;
            player.lockX = true;
            player.lockY = true;
        }
        else
        {
            if (zoom)
            {
                somethingZooming = false;
            }
            zoom = false;
            player.lockX = false;
            player.lockY = false;
        }
    }
    /// <summary>
    /// Any collider entering the trigger sets the flag, not only the player's.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        playerColliding = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        playerColliding = false;
    }

    public void SetFunctional( bool working)
    {
        functional = working;
        if(!functional && playerColliding)
        {
            if (zoom)
            {
                somethingZooming = false;
            }
            zoom = false;
            player.lockX = false;
            player.lockY = false;
        }
        hitbox.enabled = working;
    }

    public void Initialize()
    {
        //No setup needed
    }
}
