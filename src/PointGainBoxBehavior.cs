/*
 * Shows a floating points popup: init picks the building or repair icon, writes the number and
 * starts a fade that drifts upward and then destroys the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum pointBoxType
{
    BUILDING,REPAIR
}

public class PointGainBoxBehavior : MonoBehaviour
{
    public List<Sprite> sprites;

    public Image pic;
    public float transitionRate;
    public Text text;
    public CanvasGroup group;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(int points, pointBoxType type = pointBoxType.BUILDING)
    {
        switch (type)
        {
            case pointBoxType.BUILDING:
                // sprites must hold the building icon at index 0 and the repair icon at index 1.
                pic.sprite = sprites[0];
                break;
            case pointBoxType.REPAIR:
                pic.sprite = sprites[1];
                break;
        }
        text.text = points.ToString();
        group.alpha = 1f;
        StartCoroutine(anim());
    }

    public IEnumerator anim()
    {
        while (group.alpha > 0)
        {
            // Alpha drops by a fixed amount every 1/60 s, so with transitionRate 0.05 the fade
            // takes 20 steps, about a third of a second, rising 0.2 units.
            yield return new WaitForSeconds(1 / 60f);
            group.alpha = Mathf.Max(0, group.alpha - transitionRate);
            transform.position += new Vector3(0, .01f, 0);
        }

        Destroy(gameObject);

    }

}
