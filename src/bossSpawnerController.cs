/*
 * Spawns a boss 1.5 units above this spawner as soon as the spawner is created. bossKilled removes
 * the spawner.
 */
using UnityEngine;



public class bossSpawnerController : MonoBehaviour
{
    
    public GameObject bossEnemy;
    public GameObject minion;
    public float minionSpawnRate;
    float lastMinionSpawn;
    





    private void Start() {
        
    }


    private void Awake() {

        Instantiate(bossEnemy, new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z), Quaternion.identity);

    }




    // Update is called once per frame
    void Update()
    {
        
    }


    public void bossKilled(){
        Destroy(gameObject);
    }

}
