/*
 * Button handlers that play a sound and load a scene by build index: startGame removes the object
 * named Music and loads scene 1, and toTitleScreen loads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FMODUnity;

public class menuScript : MonoBehaviour
{
    [SerializeField] private EventReference hitStartSound;
    [SerializeField] private EventReference backButtonSound;
    

    public void startGame()
    {
        RuntimeManager.PlayOneShot(hitStartSound);
        Destroy(GameObject.Find("Music"));
        SceneManager.LoadScene(1);
    }

    public void toTitleScreen()
    {
        RuntimeManager.PlayOneShot(backButtonSound);
        SceneManager.LoadScene(0);

        
    }

    
}
