/*
 * Moves an enemy left, tracks its health and awards gold when it dies. Awake scales maxHealth by
 * the spawner's wave count, scales speed down, fills the health slider and tints a child renderer
 * by immunity, with bosses drawing a random immunity. Update picks a speed from the statusEffekt
 * freeze and ice flags and the shared upgrade levels. addDamage, called by the magic controllers,
 * lowers health unless the magic type matches the immunity.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemyController : MonoBehaviour
{
    public int maxHealth;
    public int currentHealth;
    public float speed;
    float actualSpeed;
    public int dmg;
    public int killGold;

    private GameObject magicUpgrades;

    public bool knockback;
    public float knockbackStart;
    public float knockbackDuration;

    Animator anim;
    Rigidbody2D rb;

    public Slider healthSlider;
    
    private enemySpawn spawner;

    public magicType immunity;

    public bool isBossEnemy;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Awake()
    {
        spawner = GameObject.Find("enemySpawner").GetComponent<enemySpawn>();
        anim = gameObject.GetComponent<Animator>();
        magicUpgrades = GameObject.Find("magicUpgrades");
        // Integer math with the multiplication first: a base of 100 at waveCount 3 adds 300/4 =
        // 75, giving 175.
        maxHealth += spawner.waveCount*maxHealth/4;
        currentHealth = maxHealth;
        // Inspector speeds are in hundredths, so 150 becomes 1.5.
        speed /= 100;
        rb = GetComponent<Rigidbody2D>();
        healthSlider.maxValue = maxHealth;
        healthSlider.value = currentHealth;

        if (isBossEnemy)
        {
            // Integer Random.Range excludes 4, so a boss gets one of the magicType values 0 to 3.
            immunity = (magicType)Random.Range(0, 4);
        }

        print(immunity);
        // airMagic gets the same tint as fireMagic.
        if (immunity == magicType.airMagic)
        {
            // The tinted part is the third child of the first child, so the prefab must keep that
            // hierarchy.
            gameObject.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Renderer>().material.color = new Color(0.4627451f, 1f, 0.694117676f);
        }
        else if(immunity == magicType.fireMagic){
            gameObject.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Renderer>().material.color = new Color(0.4627451f, 1f, 0.694117676f);
        }
        else if(immunity == magicType.earthMagic){
            gameObject.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Renderer>().material.color = new Color(0.352941185f, 0.1098039225f, 0.06666667f);
        }
        else if(immunity == magicType.iceMagic){
            gameObject.transform.GetChild(0).GetChild(2).gameObject.GetComponent<Renderer>().material.color = new Color(0.53333336f, 0.909803927f, 0.9607843f);
        }
    }

    void Update()
    {
        if (gameObject.GetComponent<statusEffekt>().freeze == false)
        {
            if (gameObject.GetComponent<statusEffekt>().ice == true && magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 2)
            {
                // Ice slows the enemy to half speed, or to a third at iceUpgrade 2 and above:
                // speed 1.5 becomes 0.75 or 0.5.
                actualSpeed = speed / 3;
            }
            else if (gameObject.GetComponent<statusEffekt>().ice == true)
            {
                actualSpeed = speed / 2;
            }
            else
            {
                actualSpeed = speed;
            }
            if (knockback == false)
            {
                // Subtracting 1 from x before normalizing steers the velocity leftward, and its
                // length is reset to actualSpeed every frame.
                rb.velocity = new Vector2(rb.velocity.x - 1, rb.velocity.y).normalized * actualSpeed;
            }

            if (knockback == true)
            {
                if (magicUpgrades.GetComponent<magicUpgrades>().airUpgrade >= 4)
                {
                    // Knockback pushes right and ignores ice slowing; below airUpgrade 4 it uses
                    // half speed.
                    rb.velocity = new Vector2(rb.velocity.x + 1, rb.velocity.y).normalized * speed;
                }
                else{
                    rb.velocity = new Vector2(rb.velocity.x + 1, rb.velocity.y).normalized * speed / 2;
                }
            }

            // This is checked after the velocity step, so the frame on which knockback ends still
            // moves right.
            if ((knockbackStart + knockbackDuration < Time.time) && knockback == true)
            {
                knockback = false;
            }
        }

        if (gameObject.GetComponent<statusEffekt>().freeze == true)
        {
            // Frozen enemies are held in place every frame, which overrides knockback.
            rb.velocity = Vector2.zero;
        }
        
    }

    /// <summary>
    /// Immune damage, and damage to an enemy already dead, is ignored completely, with no health
    /// change and no slider update.
    /// </summary>
    public void addDamage(int damage, magicType magic)
    {
        if (magic != immunity && currentHealth > 0)
        {
            currentHealth -= damage;
            healthSlider.value = currentHealth;
            if (currentHealth <= 0)
            {
                die();
            }
        }
    }
    
    public void addDamage(double damage, magicType magic)
    {
        if (magic != immunity && currentHealth > 0)
        {
            // Mathf.RoundToInt rounds fractional damage half to even: 4.5 deals 4 and 5.5 deals 6.
            currentHealth -= Mathf.RoundToInt((float)damage);
            healthSlider.value = currentHealth;
            if (currentHealth <= 0)
            {
                die();
            }
        }
    }

    /// <summary>
    /// Gold is added before Destroy; Destroy takes effect at end of frame, and further hits in the
    /// same frame are ignored, as health is already down.
    /// </summary>
    void die()
    {
        magicUpgrades.GetComponent<magicUpgrades>().currentMoney += killGold;
        Destroy(this.gameObject);
    }

    
}
