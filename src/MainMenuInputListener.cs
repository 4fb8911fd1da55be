/*
 * Loads the scene at build index 1 whenever OnInteract is called.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class MainMenuInputListener : MonoBehaviour
{
    public void OnInteract()
    {
        SceneManager.LoadScene(1);
    }
}
