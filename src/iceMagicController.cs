/*
 * Fires an ice shot to the right when it spawns and bursts it when the touch is released. On the
 * frame the first touch ends, it stops and applies freeze or the ice status, plus iceDmg, to each
 * enemy touching it. It then clears the character's ice flag, may leave an ice field, and plays
 * the explosion before it is destroyed.
 */
using UnityEngine;
using FMODUnity;

public class iceMagicController : MonoBehaviour
{
    Rigidbody2D myRB;
    
    public float magicSpeed;

    public Transform character;

    GameObject[] enemies;

    public int iceDmg;

    private GameObject magicUpgrades;

    public GameObject iceField;

    private bool dmgApplied;
    

    [SerializeField] private EventReference iceShatterSound;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Awake()
    {
        myRB = GetComponent<Rigidbody2D>();
        // Applied in Awake, so the shot moves from its first physics step.
        myRB.AddForce(Vector2.right * magicSpeed, ForceMode2D.Impulse);
        magicUpgrades = GameObject.Find("magicUpgrades");
        
        
    }

    // Update is called once per frame
    void Update()
    {
       
       if(Input.touchCount > 0){
        // A touch in its Ended phase still counts in touchCount on that frame; dmgApplied limits
        // the burst to one, since the object lives on for the animation.
        if(Input.GetTouch(0).phase == TouchPhase.Ended && dmgApplied == false){
            dmgApplied = true;
            myRB.velocity = Vector2.zero;
            enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach(GameObject enemy in enemies)
            {
                Collider2D enemyCollider = enemy.GetComponent<Collider2D>();
                Collider2D collider = GetComponent<Collider2D>();
                if (enemyCollider.IsTouching(collider))
                {
                    if (magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 5)
                    {
                        // At iceUpgrade 5 and above the enemy is frozen instead of getting the
                        // plain ice status; both cases also take iceDmg.
                        enemy.GetComponent<statusEffekt>().applyFreeze();
                    }
                    else
                    {
                        enemy.GetComponent<statusEffekt>().hitByIceMagic();
                    }
                    enemy.GetComponent<enemyController>().addDamage(iceDmg, magicType.iceMagic);
                }
            }

            GameObject.Find("character").GetComponent<characterController>().iceMagicActive = false;
            GameObject.Find("character").GetComponent<characterController>().lastShotIceMagic = Time.time;
            if (magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 3)
            {
                // From iceUpgrade 3 the field is placed at a fixed height of 0.59, at the burst
                // point's x.
                Instantiate(iceField, new Vector3(transform.position.x, 0.59f, 0), Quaternion.Euler(new Vector3(63.5f, -30.6f, 0)));
            }
            
            gameObject.GetComponent<Animator>().SetTrigger("explosion");
            // The delay lets the explosion animation play before the object is removed.
            Destroy(gameObject, 1.066f);
            RuntimeManager.PlayOneShot(iceShatterSound);
        }
       }
    }

}
