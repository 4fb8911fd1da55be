/*
 * A square station module: it tracks up to four neighbours indexed by Direction, and once linked
 * it opens the walls and blockers on the shared sides of both rooms. A new room flies in through
 * AnimRoom and marks its target cell in dockingAt so no other room claims it, then links itself
 * with DetectNeighbors and awards score. AddDisaster and SetBroken switch the room's light, alarm
 * and parts between broken and working, while House uses HasFreeEdge and CanPlace to choose where
 * rooms go.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class Room : MonoBehaviour
{
    public RoomType roomType;
    /// <summary>
    /// Slot (int)Direction holds the neighbour on that side, or null.
    /// </summary>
    public Room[] neighbors = new Room[4];
    public int health;
    public bool broken;
    public Collider2D detectorCollidor;
    public BoxCollider2D leftWall;
    public BoxCollider2D rightWall;
    /// <summary>
    /// 120 units per second: a room spawned five widths out travels four, 57.6 units, in 0.48 s.
    /// </summary>
    public const float moveSpeed = 40*3;
    public const float width = 14.4f;
    public const float height = 14.4f;
    public Transform[] disasterLocations;
    public SpriteRenderer spRend;
    public AudioClip impactSound;
    public AudioClip mergeSound;
    public AudioSource audioSource;
    public Light2D roomLight;
    public Light2D spotLight;
    public Animator alarmAnimator;
    /// <summary>
    /// Cached in Start so SetBroken can restore the light after darkening it.
    /// </summary>
    float roomLightIntensity;
    public GameObject leftBlocker, rightBlocker, topBlocker, bottomBlocker;
    /// <summary>
    /// Where the room docks while it is flying in; null once docked.
    /// </summary>
    public Vector3? dockingAt;
    // Start is called before the first frame update
    void Start()
    {
        roomLightIntensity = roomLight.intensity;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public List<Direction> HasFreeEdge()
    {
        List<Direction> dirs = new List<Direction>();
        foreach (Direction dir in System.Enum.GetValues(typeof(Direction)))
        {
            if (CanPlace(dir))
            {
                dirs.Add(dir);
            }
        }

        return dirs;
    }

    public IEnumerator AnimRoom(Vector3 dest, Vector2 dir)
    {
        UIIndicator myIndicator = UIIndicatorManager.GetIndicatorTo(transform, IndicatorType.ROOM);
        dockingAt = dest;
        // Moves one step per frame along dir; dest differs from the start only on that axis.
        while(transform.position != dest)
        {
            transform.position += (Vector3)dir * moveSpeed * Time.deltaTime;
            Vector3 dif = dest - transform.position;
            // Past dest means the remaining offset now points against dir; snapping to dest makes
            // the loop's equality test end it.
            if ((dif.x > 0 && dir.x < 0) || (dif.x < 0 && dir.x > 0) || (dif.y < 0 && dir.y > 0) || (dif.y > 0 && dir.y < 0))
            {
                transform.position = dest;
            }
            yield return null;
        }
        // Cleared before linking so this room's own CanPlace answers stop reporting no free side.
        dockingAt = null;
        DetectNeighbors();
        PlayerCamera.Shake(0.5f, 0.6f);
        FindObjectOfType<Player>().Rumble(.5f, .8f, .7f);
        audioSource.PlayOneShot(impactSound);
        // The merge sound, score and indicator removal follow the impact by a quarter second.
        yield return new WaitForSeconds(0.25f);
        audioSource.PlayOneShot(mergeSound);
        FindObjectOfType<ScoreManager>().addScore(ScoreType.NEW_BUILDING);
        Destroy(myIndicator.gameObject);
    }

    IEnumerable<Room> GetNeighbours()
    {
        // Yields every slot in order, null ones included.
        foreach (Room neighbor in neighbors)
        {
            yield return neighbor;
        }
    }

    /// <summary>
    /// A side is free when no neighbour is linked, no Room-layer collider lies within 25 units and
    /// no room is flying in to it; a room still flying in has no free side.
    /// </summary>
    public bool CanPlace(Direction dir)
    {
        if (neighbors[(int)dir] != null || dockingAt != null)
        {
            return false;
        }
        // This room's own detector is turned off so the ray does not hit this room; 25 units
        // reaches past one width of 14.4.
        detectorCollidor.enabled = false;

        Vector2 direction = Vector2.zero;

        switch (dir)
        {
            case Direction.LEFT:
                direction = Vector2.left;
                break;
            case Direction.RIGHT:
                direction = Vector2.right;
                break;
            case Direction.UP:
                direction = Vector2.up;
                break;
            case Direction.DOWN:
                direction = Vector2.down;
                break;
            default:
                break;
        }
        RaycastHit2D directRay = Physics2D.Raycast(transform.position, direction, 25f, LayerMask.GetMask("Room"));
        detectorCollidor.enabled = true;
        // Also refused when another room is docking at the cell one width out on that side.
        if (directRay.collider != null || FindObjectOfType<House>().rooms.Exists(r => r.dockingAt == transform.position + (Vector3)direction * width))
        {
            return false;
        }
        return true;
    }

    public void DetectNeighbors()
    {
        // Same self-exclusion as CanPlace; rays one height long from the centre find adjacent
        // rooms.
        detectorCollidor.enabled = false;
        RaycastHit2D upRay = Physics2D.Raycast(transform.position, Vector2.up, height, LayerMask.GetMask("Room"));
        RaycastHit2D downRay = Physics2D.Raycast(transform.position, Vector2.down, height, LayerMask.GetMask("Room"));
        RaycastHit2D leftRay = Physics2D.Raycast(transform.position, Vector2.left, height, LayerMask.GetMask("Room"));
        RaycastHit2D rightRay = Physics2D.Raycast(transform.position, Vector2.right, height, LayerMask.GetMask("Room"));
        // Links are written on both rooms; up and down only hide blockers, while left and right
        // also disable the shared wall colliders.
        if (upRay.collider != null)
        {
            Room target = upRay.collider.gameObject.GetComponent<Room>();
            neighbors[(int)Direction.UP] = target;
            target.neighbors[(int)Direction.DOWN] = this;
            topBlocker.SetActive(false);
            target.bottomBlocker.SetActive(false);
        }
        if (downRay.collider != null)
        {
            Room target = downRay.collider.gameObject.GetComponent<Room>();
            neighbors[(int)Direction.DOWN] = target;
            target.neighbors[(int)Direction.UP] = this;
            bottomBlocker.SetActive(false);
            target.topBlocker.SetActive(false);
        }
        if (leftRay.collider != null)
        {
            Room target = leftRay.collider.gameObject.GetComponent<Room>();
            neighbors[(int)Direction.LEFT] = target;
            target.neighbors[(int)Direction.RIGHT] = this;
            leftWall.enabled = false;
            target.rightWall.enabled = false;
            leftBlocker.SetActive(false);
            target.rightBlocker.SetActive(false);
        }
        else
        {
            // A left side without a neighbour gets its wall collider enabled.
            leftWall.enabled = true;
        }
        if (rightRay.collider != null)
        {
            Room target = rightRay.collider.gameObject.GetComponent<Room>();
            neighbors[(int)Direction.RIGHT] = target;
            target.neighbors[(int)Direction.LEFT] = this;
            rightWall.enabled = false;
            target.leftWall.enabled = false;
            rightBlocker.SetActive(false);
            target.leftBlocker.SetActive(false);
        }
        else
        {
            rightWall.enabled = true;
        }
        detectorCollidor.enabled = true;
        // Only parts on this object are reset to working here; SetBroken reaches children too.
        foreach(IRoomPart roomPart in GetComponents<IRoomPart>())
        {
            roomPart.Initialize();
            roomPart.SetFunctional(true);
        }
    }

    public void AddDisaster(Disaster type)
    {
        // SetBroken resets the mask, so the hole's mask must be set after it.
        SetBroken(true);
        // The prefab becomes a child of the location slot indexed by the disaster's enum value.
        Instantiate(Disasters.prefabs[type], disasterLocations[ (int) type]).GetComponent<IDisaster>().SetRoom(this);
       if(type == Disaster.HOLE)
        {
            spRend.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        }
    }
    public void SetBroken(bool val)
    {
        // Broken rooms go dark; working ones get the intensity cached in Start.
        roomLight.intensity = val ? 0 : roomLightIntensity;
        alarmAnimator.SetBool("alarm", val);
        broken = val;
        spRend.maskInteraction = SpriteMaskInteraction.None;
        IRoomPart[] roomParts = GetComponentsInChildren<IRoomPart>();
        foreach (IRoomPart roomPart in roomParts)
        {
            roomPart.SetFunctional(!val);
        }
    }
}
