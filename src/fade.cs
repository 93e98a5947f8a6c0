using UnityEngine;
using UnityEngine.UI;

public class fade : MonoBehaviour
{
    public Text text;
    public string test;
    public int waveCount;

    private GameObject spawner;
    // Start is called before the first frame update
    void Start()
    {
        spawner = GameObject.Find("enemySpawner");
        waveCount = spawner.GetComponent<enemySpawn>().waveCount;
        // Shows the spawner's waveCount read at Start.
        text.text = "Wave " + waveCount + " \n incoming";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
