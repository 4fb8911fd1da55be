using UnityEngine;
using UnityEngine.SceneManagement;

public class titleScreenHandler : MonoBehaviour
{

   
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void startGame()
    {
        SceneManager.LoadScene("Main");
    }

    public void EndGame()
    {
        // Scene index 0 is loaded by build order, not by name.
        SceneManager.LoadScene(0);
    }
}
