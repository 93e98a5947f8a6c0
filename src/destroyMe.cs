/*
 * Removes its object aliveTime seconds after creation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class destroyMe : MonoBehaviour
{

    public float aliveTime;



    private void Awake() {
        Destroy(gameObject, aliveTime);
    }

    void Update()
    {
        
    }

    

}
