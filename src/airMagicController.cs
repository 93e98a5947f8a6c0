/*
 * Moves an air projectile and applies its hit effects. Awake gives the body a single impulse along
 * airMagicDirector. The speed is speedUpgrade when the airUpgrade level is 2 or more, otherwise
 * magicSpeed. On entering a trigger, the projectile removes itself on the "enemy" or "ground"
 * layers, and it damages, status-marks and knocks back anything tagged "Enemy".
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;

public class airMagicController : MonoBehaviour
{
   public float magicSpeed;
   public float knockBack;
   public int airDmg;
   public float speedUpgrade;
   GameObject magicUpgrades;

   /// <summary>
   /// Must be set before the object is created, because Awake reads it at once. Only its direction
   /// matters, since it is normalized, and a zero vector gives no motion.
   /// </summary>
   public Vector2 airMagicDirector;

   private Rigidbody2D myRB;

   [SerializeField] private EventReference hitAirMagicSound;







    private void Awake() {
        magicUpgrades = GameObject.Find("magicUpgrades");
        myRB = GetComponent<Rigidbody2D>();

        if(magicUpgrades.GetComponent<magicUpgrades>().airUpgrade >= 2){
            myRB.AddForce(airMagicDirector.normalized * speedUpgrade, ForceMode2D.Impulse);
        }else{
            myRB.AddForce(airMagicDirector.normalized * magicSpeed, ForceMode2D.Impulse);
        }

        
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other) {

        
        // Destroy takes effect at the end of the frame, so the damage block below still runs for
        // the same collider.
        if(other.gameObject.layer == LayerMask.NameToLayer("enemy") || other.gameObject.layer == LayerMask.NameToLayer("ground")){
            Destroy(gameObject);
        }

        // Layer and tag are checked separately. An "Enemy"-tagged object on another layer is
        // damaged, but the projectile continues.
        if(other.tag == "Enemy"){
            RuntimeManager.PlayOneShot(hitAirMagicSound); 
            other.gameObject.GetComponent<enemyController>().addDamage(airDmg, magicType.airMagic);
            other.gameObject.GetComponent<statusEffekt>().hitByAirMagic();
            other.gameObject.GetComponent<enemyController>().knockback = true;
            // With knockbackStart set to the current time, the enemy's knockback lasts knockBack
            // seconds from this hit.
            other.gameObject.GetComponent<enemyController>().knockbackStart = Time.time;
            other.gameObject.GetComponent<enemyController>().knockbackDuration = knockBack;
        }

    }

}
