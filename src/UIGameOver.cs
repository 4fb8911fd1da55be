/*
 * Game over screen: GameOver plays its animation and shows the final score, and the buttons
 * restart scene 1 or open the title scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIGameOver : MonoBehaviour
{
    public Animator animator;
    public Text scoreText;

    public ScoreManager scoreManager;

    // Start is called before the first frame update
    void Start()
    {
        scoreManager = FindObjectOfType<ScoreManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GameOver()
    {
        animator.SetBool("gameOver", true);
        scoreText.text = scoreManager.score.ToString();
    }

    public void RestartBtn()
    {
        // Clears the zoom flag the camera raises on death, since static fields keep their values
        // across scene loads.
        CntrlRoomCntrl.somethingZooming = false;
        SceneManager.LoadScene(1);
    }

    public void EndBtn()
    {
        SceneManager.LoadScene("TitleScreen");
    }
}
