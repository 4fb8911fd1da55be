using UnityEngine;
using UnityEngine.SceneManagement;

public class StarScaleManager : MonoBehaviour
{
    private Camera camera;
    private Vector3 scale;
    public Vector3 baseScale;
    // Start is called before the first frame update
    void Start()
    {
        camera = FindObjectOfType<Camera>();
        scale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        // Stars scale with camera zoom, relative to an orthographic size of 10; at size 25 they
        // are 2.5 times the base scale.
        float size = camera.orthographicSize / 10;
        scale.x = size * baseScale.x;
        scale.y = size * baseScale.y;
        transform.localScale = scale;
    }

}
