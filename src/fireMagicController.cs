/*
 * Aims a fire stream at the current touch and damages the enemies it touches at a fixed interval.
 * Each frame with a touch rotates the object so it points from the wand, as placed when this
 * object woke, toward the touch. Every tickrate seconds, each enemy whose collider touches this
 * one gets the fire status and upgrade-scaled damage. When all touches end, it clears the
 * character's isMagicActive flag and destroys itself.
 */
using UnityEngine;
using FMODUnity;

public class fireMagicController : MonoBehaviour
{
    public int fireDmg;
    public float tickrate;

    GameObject[] enemies;
    float lastDmg;
    Collider2D collider;


    GameObject character;




    private Rigidbody2D rb;

    Vector2 fireDirection;
    Quaternion fireRotation;

    Vector2 touchPos;

    Vector3 magicWandPos;

    private GameObject magicUpgrades;

    [SerializeField] private EventReference hitByFireSound;
    


        // Start is called before the first frame update
        void Start()
        {
        
        }

        void Awake()
        {
            magicUpgrades = GameObject.Find("magicUpgrades");
            
            rb = GetComponent<Rigidbody2D>();
        
            // Read once, so aiming keeps this origin even if the wand moves later.
            magicWandPos = GameObject.Find("character").GetComponent<characterController>().magicWand.position;
        }

        // Update is called once per frame
        void Update()
        {
        if (Input.touchCount > 0){
            touchPos = Input.GetTouch(0).position;
            // ScreenToWorldPoint returns a Vector3; storing the difference in a Vector2 drops z.
            fireDirection = Camera.main.ScreenToWorldPoint(touchPos) - magicWandPos;
            // Angle in degrees about the z axis: a touch straight above the wand gives 90, and one
            // straight to the right gives 0.
            float fireAngle = Mathf.Atan2(fireDirection.y, fireDirection.x) * Mathf.Rad2Deg;
            fireRotation = Quaternion.AngleAxis(fireAngle, Vector3.forward);
            gameObject.transform.rotation = fireRotation;

        }
        
        
        

        // lastDmg starts at 0, so the first check passes as soon as game time exceeds tickrate;
        // later ticks come at least tickrate seconds apart.
        if (Time.time > tickrate + lastDmg)
        {
            collider = gameObject.GetComponent<Collider2D>();
            lastDmg = Time.time;
            enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach(GameObject enemy in enemies)
            {
                Collider2D enemyCollider = enemy.GetComponent<Collider2D>();
                if (collider.IsTouching(enemyCollider))
                {
                    enemy.GetComponent<statusEffekt>().hitByFireMagic();
                    // The sound plays once for each enemy hit in a tick.
                    RuntimeManager.PlayOneShot(hitByFireSound);
                    // Multipliers by fireUpgrade: 5 and above gives 2.5, 4 gives 2, and 2 or 3
                    // give 1.5; fireDmg 3 at 1.5 is 4.5, which rounds to even and deals 4.
                    if (magicUpgrades.GetComponent<magicUpgrades>().fireUpgrade >= 5)
                    {
                        enemy.GetComponent<enemyController>().addDamage(fireDmg * 2.5, magicType.fireMagic);
                    }
                    else if (magicUpgrades.GetComponent<magicUpgrades>().fireUpgrade >= 4)
                    {
                        enemy.GetComponent<enemyController>().addDamage(fireDmg * 2, magicType.fireMagic);
                    }
                    else if (magicUpgrades.GetComponent<magicUpgrades>().fireUpgrade >= 2)
                    {
                        enemy.GetComponent<enemyController>().addDamage(fireDmg * 1.5, magicType.fireMagic);
                    }
                    else
                    {
                        enemy.GetComponent<enemyController>().addDamage(fireDmg, magicType.fireMagic);
                    }

                    
                    
                }
            }

        }

        if (Input.touchCount == 0)
        {
            character = GameObject.Find("character");
            character.GetComponent<characterController>().isMagicActive = false;
            DestroyImmediate(gameObject, true);
        }
        }
        
}
