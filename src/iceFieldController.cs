using UnityEngine;

public class iceFieldController : MonoBehaviour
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
    /// Every enemy entering the field is slowed by ice.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<statusEffekt>().hitByIceMagic();
        }
    }
}
