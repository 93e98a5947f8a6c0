using UnityEngine;



public class deathZoneController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


     /// <summary>
     /// Trigger; an enemy entering it is removed whole, everything else passes.
     /// </summary>
     private void OnTriggerEnter2D(Collider2D other) {
        
        if(other.tag == "Enemy"){
            Destroy(other.gameObject);
        }

     }

}
