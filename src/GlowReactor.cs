/*
 * Shows an outline on a sprite while a Player-tagged collider is inside this trigger by setting
 * the shader's _OutlineSize to outlineWidth, and sets it to 0 on exit.
 */
using UnityEngine;

public class GlowReactor : MonoBehaviour
{
    public float outlineWidth;
    public SpriteRenderer spRend;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            MaterialPropertyBlock newProp = new MaterialPropertyBlock();
            // The existing block is read first so other per-renderer overrides survive the write.
            spRend.GetPropertyBlock(newProp);
            newProp.SetFloat("_OutlineSize", outlineWidth);
            spRend.SetPropertyBlock(newProp);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "Player")
        {
            MaterialPropertyBlock newProp = new MaterialPropertyBlock();
            spRend.GetPropertyBlock(newProp);
            newProp.SetFloat("_OutlineSize", 0);
            spRend.SetPropertyBlock(newProp);
        }
    }
}
