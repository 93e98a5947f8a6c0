/*
 * Holds the tower's health and mirrors it on a slider, loading scene index 2 once health reaches
 * zero. An Enemy entering the tower's trigger plays a sound and the hit animation, deals its
 * enemyController dmg, and is destroyed.
 */
using UnityEngine;
 using UnityEngine.SceneManagement;
 using UnityEngine.UI;
using FMODUnity;
 public class towerController : MonoBehaviour
{
    public int maxHealth;
    public int currentHealth;
  
    public Slider healthSlider;
    private Animator anim;

    [SerializeField]
    private EventReference damageSound;
    void Start()
    {
        currentHealth = maxHealth;
        
        anim = GetComponent<Animator>();

        healthSlider.maxValue = maxHealth;
        healthSlider.value =  currentHealth;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other){
        if(other.tag == "Enemy"){
            
            RuntimeManager.PlayOneShot(damageSound);
            anim.SetTrigger("hit");
            addDamage(other.gameObject.GetComponent<enemyController>().dmg);
            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// Negative damage raises health without a cap. The slider updates before the death check.
    /// </summary>
    public void addDamage(int damage){
        currentHealth -= damage;
         healthSlider.value =  currentHealth;
        if(currentHealth <= 0){
            die();
        }
    }

    void die(){
        SceneManager.LoadScene(2);
    }


    
}
