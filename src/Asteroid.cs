/*
 * Flies a disaster projectile straight at a room's disaster point under a screen indicator; on
 * arrival it shakes the camera, rumbles the player, gives its disaster to the room and destroys
 * itself and the indicator.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    public Vector3 dest;
    public Room destRoom;
    public float speed;
    private UIIndicator myIndicator;
    public Disaster disasterType;

    // Start is called before the first frame update
    void Start()
    {
        myIndicator = UIIndicatorManager.GetIndicatorTo(transform, IndicatorType.ASTEROID);
        transform.eulerAngles = new Vector3(0, 0, MyUtils.VectorToDegrees(dest - transform.position));
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dif = (dest - transform.position).normalized * speed * Time.deltaTime;
        transform.position += dif;
        // Arrival means being within one frame's step; both sides are squared, so speed 20 at 0.02
        // s triggers inside 0.4 units.
        if ((transform.position - dest).sqrMagnitude < speed * speed * Time.deltaTime * Time.deltaTime)
        {
            PlayerCamera.Shake(.4f, .8f);
            destRoom.AddDisaster(disasterType);
            FindObjectOfType<Player>().Rumble(.4f, .4f, .4f);
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
        if (myIndicator) Destroy(myIndicator.gameObject);
    }
}
