using UnityEngine;
using UnityEngine.InputSystem;

public class TutorialButton : MonoBehaviour
{
    public Animator animator;
    private bool active;
    private PlayerInput playerInput;

    // Start is called before the first frame update
    void Start()
    {
        playerInput = FindObjectOfType<PlayerInput>();
        // Start runs only on an active object, so the flag is set to match before hiding it.
        active = gameObject.activeSelf;
        SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Switches the prompt art between gamepad and keyboard only while the prompt is shown.
            animator.SetBool("gamepad", playerInput.currentControlScheme == "Gamepad");
        }
    }

    public void SetActive(bool val)
    {
        // Toggles the object only on change; disabling the object also stops its Update.
        if (active != val)
        {
            active = val;
            gameObject.SetActive(val);
        }
    }
}
