/*
 * Shakes the camera by random offsets from its starting local position and zooms out after the
 * player dies. Shake is static so any code can start it; the strongest request wins and brings its
 * own decay rate.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    private static float currIntensity;
    private static float currDecay;

    private Vector3 basePos;
    private Player player;
    public Camera camera;

    // Start is called before the first frame update
    void Start()
    {
        basePos = transform.localPosition;
        player = FindObjectOfType<Player>();
    }

    public static void Shake(float intensity, float decayRate)
    {
        bool larger = intensity > currIntensity;
        currIntensity = Mathf.Max(currIntensity, intensity);
        // A weaker shake keeps both the current intensity and decay: asking for 0.3 while 0.5 runs
        // changes nothing.
        currDecay = larger ? decayRate : currDecay;
    }

    // Update is called once per frame
    void Update()
    {
        if (currIntensity > 0f)
        {
            // Offsets are only positive, between 0 and the intensity on x and y.
            transform.localPosition = basePos + new Vector3(Random.Range(0f, currIntensity), Random.Range(0f, currIntensity), 0);
            currIntensity -= currDecay * Time.deltaTime;
        }
        else
        {
            transform.localPosition = basePos;
        }

        // After death the orthographic size grows 2.5 per second until it passes 25, raising the
        // static zoom flag on CntrlRoomCntrl meanwhile.
        if (player.dead && camera.orthographicSize < 25f)
        {
            CntrlRoomCntrl.somethingZooming = true;
            camera.orthographicSize += 2.5f * Time.deltaTime;
        }
    }
}
