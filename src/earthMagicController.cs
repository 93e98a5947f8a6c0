/*
 * Launches an earth projectile with a touch drag and deals area damage when it lands. Update turns
 * the first touch into onDragStart, which holds the body still and shows a trajectory preview.
 * onDrag then updates the preview each frame, and on release onDragEnd makes the body dynamic,
 * applies the dragged force as an impulse and hides the preview. OnTriggerEnter2D reacts to ground
 * contacts: it hits enemies tagged Enemy within five units along x, shatters frozen ones for extra
 * damage, and destroys the projectile after one, two or three ground contacts depending on
 * earthUpgrade.
 */
using UnityEngine;
using FMODUnity;

public class earthMagicController : MonoBehaviour
{
    public Vector2 earthForce;
    public int earthDmg;
    public int shatterDmg;

    public GameObject shatterParticle;
    public GameObject impactParticle;

    private Rigidbody2D rb;
    private CircleCollider2D col;
    private Trajectory trajectory;
    private bool isDragging;
    private Vector2 startPoint;
    private Vector2 endPoint;
    private Vector2 direction;
    /// <summary>
    /// Impulse computed in onDrag and applied in onDragEnd, so the launch uses the value from the
    /// last drag frame.
    /// </summary>
    private Vector2 force;

    private float distance;
    /// <summary>
    /// Set once on release; it stops further drag handling and keeps onDragEnd from running twice.
    /// </summary>
    private bool earthMagicShot;
    /// <summary>
    /// Ground contacts counted so far; it starts at 0 and is compared with 2 at earthUpgrade 5 and
    /// above, or with 1 at earthUpgrade 3 and 4.
    /// </summary>
    private int bounceCount;
    private GameObject magicUpgrades;
    
    private GameObject magicWand;
    
    [HideInInspector]
    
    public Vector3 projectilePosition => transform.position;
    
    GameObject[] enemies;
    
    [SerializeField] private float pushForce = 1.5f;
    [SerializeField] private EventReference earthWooshSound;

    private void Start()
    {
        magicWand = GameObject.Find("magic wand");
    }

    private void Awake()
    {
        magicUpgrades = GameObject.Find("magicUpgrades");
        trajectory = GameObject.Find("Trajectory").GetComponent<Trajectory>();
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<CircleCollider2D>();
    }

    

    private void Update()
    {
        // The first frame with a touch starts the aim; isDragging keeps onDragStart from repeating
        // while the finger stays down.
        if (Input.touchCount > 0 && !isDragging)
        {
                isDragging = true;
                onDragStart();
            }

        // Any frame without touches before the shot launches the projectile with the current
        // force.
        if (Input.touchCount <= 0 && !earthMagicShot)
        {
            isDragging = false;
            earthMagicShot = true;
                onDragEnd();
            }

        if (isDragging)
        {
            onDrag();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // At upgrade 5 and above every hit deals earthDmg times 1.5, and the projectile survives
        // two ground contacts before the third destroys it.
        if (magicUpgrades.GetComponent<magicUpgrades>().earthUpgrade >= 5){
            if (other.gameObject.layer == LayerMask.NameToLayer("ground"))
        {
                // Each ground contact clears the character's earthMagicActive flag, not only the
                // last one.
                GameObject.Find("character").GetComponent<characterController>().earthMagicActive = false;
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach(GameObject enemy in enemies)
                {
                    // The range is open at both ends, so an enemy exactly five units away along x
                    // is skipped; y is not checked.
                    if (enemy.transform.position.x > gameObject.transform.position.x - 5 && enemy.transform.position.x < gameObject.transform.position.x + 5)
                    {
                        // Frozen enemies shatter: bosses take a flat 500, others a third of
                        // maxHealth in integer division (100 gives 33), on top of the impact
                        // damage below.
                        if (enemy.GetComponent<statusEffekt>().freeze == true)
                        {
                            
                            Instantiate(shatterParticle, enemy.transform.position, Quaternion.identity);
                            
                            if (enemy.GetComponent<enemyController>().isBossEnemy)
                            {
                                enemy.GetComponent<enemyController>().addDamage(500, magicType.earthMagic);
                            }
                            else
                            {
                            enemy.GetComponent<enemyController>().addDamage(
                                enemy.GetComponent<enemyController>().maxHealth / 3, magicType.earthMagic);
                        }
                    }
                    Instantiate(impactParticle, enemy.transform.position, Quaternion.identity);
                        // The double overload rounds with Mathf.RoundToInt, which sends halves to
                        // the even number: earthDmg 7 gives 10.5 and deals 10.
                        enemy.GetComponent<enemyController>().addDamage(earthDmg * 1.5, magicType.earthMagic);
                        enemy.GetComponent<statusEffekt>().hitByEarthMagic();
                    }
                }
                // Contacts one and two only increment bounceCount; the third finds it at 2 and
                // destroys the projectile.
                if (bounceCount == 2)
                {
                    Destroy(gameObject);
                }
                else
                {
                    bounceCount++;
                }

            }
            }
        else if (magicUpgrades.GetComponent<magicUpgrades>().earthUpgrade >= 3){
            // Upgrades 3 and 4 use the same area hit, with base damage at 3 and 1.5 times at 4;
            // the second ground contact destroys the projectile.
            if (other.gameObject.layer == LayerMask.NameToLayer("ground")){
                GameObject.Find("character").GetComponent<characterController>().earthMagicActive = false;
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach(GameObject enemy in enemies)
                {
                    if (enemy.transform.position.x > gameObject.transform.position.x - 5 && enemy.transform.position.x < gameObject.transform.position.x + 5)
                    {
                        if (enemy.GetComponent<statusEffekt>().freeze)
                        {
                            if (enemy.GetComponent<enemyController>().isBossEnemy)
                            {
                                enemy.GetComponent<enemyController>().addDamage(500, magicType.earthMagic);
                            }
                            else
                            {
                                enemy.GetComponent<enemyController>().addDamage(
                                    enemy.GetComponent<enemyController>().maxHealth / 3, magicType.earthMagic);
                            }
                            
                            Instantiate(shatterParticle, enemy.transform.position, Quaternion.identity);
                        }
                        Instantiate(impactParticle, enemy.transform.position, Quaternion.identity);
                        enemy.GetComponent<statusEffekt>().hitByEarthMagic();
                        if (magicUpgrades.GetComponent<magicUpgrades>().earthUpgrade >= 4)
                        {
                            enemy.GetComponent<enemyController>().addDamage(earthDmg * 1.5, magicType.earthMagic);
                        }
                        else
                        {
                            enemy.GetComponent<enemyController>().addDamage(earthDmg, magicType.earthMagic);
                        }
                    }
                }

                if (bounceCount == 1)
                {
                    Destroy(gameObject);
                }
                else
                {
                    bounceCount++;
                }
            }
            }
        else
        {
            // Below upgrade 3 the first ground contact destroys the projectile; upgrade 2 raises
            // impact damage to 1.25 times, so 8 deals 10.
            if (other.gameObject.layer == LayerMask.NameToLayer("ground"))
            {
                GameObject.Find("character").GetComponent<characterController>().earthMagicActive = false;
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach(GameObject enemy in enemies)
                {
                    if (enemy.transform.position.x > gameObject.transform.position.x - 5 && enemy.transform.position.x < gameObject.transform.position.x + 5)
                    {
                        if (enemy.GetComponent<statusEffekt>().freeze)
                        {
    
                            Instantiate(shatterParticle, enemy.transform.position, Quaternion.identity);
                            
                            if (enemy.GetComponent<enemyController>().isBossEnemy)
                            {
                                enemy.GetComponent<enemyController>().addDamage(500, magicType.earthMagic);
                            }
                            else{
                                enemy.GetComponent<enemyController>().addDamage(
                                    enemy.GetComponent<enemyController>().maxHealth / 3, magicType.earthMagic);
                            }
                        }
                        Instantiate(impactParticle, enemy.transform.position, Quaternion.identity);
                        enemy.GetComponent<statusEffekt>().hitByEarthMagic();
                        if (magicUpgrades.GetComponent<magicUpgrades>().earthUpgrade >= 2)
                        {
                            enemy.GetComponent<enemyController>().addDamage(earthDmg * 1.25, magicType.earthMagic);
                        }
                        else
                        {
                            enemy.GetComponent<enemyController>().addDamage(earthDmg, magicType.earthMagic);
                        }
                    }
                }
                Destroy(gameObject);
            }
        }
    }

    public void Push(Vector2 force)
    {
        // An impulse only moves a dynamic body, which is why onDragEnd calls ActivateRb first.
        rb.AddForce(force, ForceMode2D.Impulse);
    }

    public void ActivateRb()
    {
        rb.isKinematic = false;
    }

    /// <summary>
    /// Clearing both velocities and making the body kinematic holds the projectile still at its
    /// spawn point while aiming.
    /// </summary>
    public void DeactivateRb()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = 0;
        rb.isKinematic = true;
    }

    private void onDragStart()
    {
        if (!earthMagicShot)
        {
            DeactivateRb();
            // The drag is measured from the wand position, not from where the touch began.
            startPoint = magicWand.transform.position;
            trajectory.prepareDots();
            trajectory.ShowDots();
        }
    }

    private void onDrag()
    {
        if (!earthMagicShot)
        {
            endPoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            distance = Vector2.Distance(startPoint, endPoint);
            // Force points from the touch back toward the wand, like a sling, with length distance
            // times pushForce: a wand at (0,0), a touch at (-2,-1) and pushForce 1.5 give a force
            // of (3, 1.5).
            direction = (startPoint - endPoint).normalized;
            force = direction * distance * pushForce;
            
            Debug.DrawLine(startPoint, endPoint);
            // The preview starts at the projectile's position, which stays fixed while the body is
            // kinematic.
            trajectory.UpdateDots(projectilePosition, force);
        }
    }
    
    private void onDragEnd()
    {
        ActivateRb();
        Push(force);
        GameObject.Find("character").GetComponent<characterController>().lastShotEarthMagic = Time.time;
        trajectory.ClearDots();
        trajectory.HideDots();
        RuntimeManager.PlayOneShot(earthWooshSound);
    }
}
