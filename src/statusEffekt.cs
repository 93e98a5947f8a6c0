/*
 * Tracks elemental status flags on an enemy and resolves how air, fire, ice and earth hits combine
 * into them. The hitBy methods set or clear flags and stamp lastChange. Update clears all flags
 * once statusRefresh seconds have passed since lastChange, deals burn damage every burnTick
 * seconds, and shows one status icon plus animator bools. Because the check methods run in a fixed
 * order, the last true flag wins the icon: burn over freeze, earth, ice, fire and then air. Air
 * hits spread burn or freeze to nearby enemies to the right. Start overwrites the inspector
 * immunity with the enemyController's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class statusEffekt : MonoBehaviour
{
    public bool air;
    public bool ice;
    public bool earth;
    public bool fire;
    public bool freeze;
    public bool burn;


    public Sprite imgAir;
    public Sprite imgIce;
    public Sprite imgEarth;
    public Sprite imgFire;
    public Sprite imgFreeze;
    public Sprite imgBurn;
    public Sprite reset;

    /// <summary>
    /// Base burn damage, scaled in Update by the spawner's waveCount divided by 10.
    /// </summary>
    public int burnDmg;
    public float burnTick;
    private float lastDmg;

    /// <summary>
    /// Start of the current status window; it is set ahead of now to lengthen a status or behind
    /// now to shorten it.
    /// </summary>
    private float lastChange;
    /// <summary>
    /// Seconds a status lasts from lastChange before Update clears every flag.
    /// </summary>
    public float statusRefresh;
    private GameObject[] enemies;

    private Animator anim;
    private GameObject magicUpgrades;

    public magicType immunity;
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        magicUpgrades = GameObject.Find("magicUpgrades");
        immunity = gameObject.GetComponent<enemyController>().immunity;
    }

    // Update is called once per frame
    void Update()
    {
        
        // With lastChange 10 and statusRefresh 4, every flag clears on the first frame after time
        // 14.
        if(lastChange + statusRefresh < Time.time){
            air = false;
            fire = false;
            ice = false;
            earth = false;
            freeze = false;
            burn = false;
        }

        if(burn == true && Time.time > burnTick + lastDmg){
            
            lastDmg = Time.time;
            // With burnDmg 20 and waveCount 3 each tick deals 20*3/10 = 6 fire damage.
            gameObject.GetComponent<enemyController>().addDamage(burnDmg*(GameObject.Find("enemySpawner").GetComponent<enemySpawn>().waveCount)/10,magicType.fireMagic);
        }
        



        // Each later check overwrites the icon, so when several flags are set the last one in this
        // order is shown.
        checkAir();
        checkFire();
        checkIce();
        checkEarth();
        checkFreeze();
        checkBurn();

        

        // With no flag set the icon returns to the reset sprite.
        if( air == false && fire == false && ice == false && earth == false && freeze == false && burn == false ){
            // The icon Image must be child 1 of this enemy's child 0.
            gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = reset;
        }

    }

    void checkAir(){
        if(air == true){
           
            gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = imgAir;
        }
       
    }
    void checkFire(){
        if(fire == true){
           
            gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = imgFire;
        }
        
    }
    /// <summary>
    /// Unlike the icon-only checks, ice, freeze and burn also switch their animator bool off when
    /// the flag is false.
    /// </summary>
    void checkIce(){
        if(ice == true ){
            
            anim.SetBool("ice",true);
            gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = imgIce;
        }else{
            anim.SetBool("ice",false);
        }
    }
    void checkEarth(){
        if(earth == true){
           
            gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = imgEarth;
        }
    }
    void checkFreeze(){
        if(freeze == true){
            anim.SetBool("freeze",true);
            gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = imgFreeze;
        }else{
            anim.SetBool("freeze",false);
        }
    }
    
    void checkBurn(){
        if(burn == true){
            anim.SetBool("burn",true);
            gameObject.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = imgBurn;
            
        }else{
            anim.SetBool("burn",false);
        }
    }

    /// <summary>
    /// The first set flag, in the order air, fire, ice, earth, burn, freeze, picks the reaction.
    /// When immunity is iceMagic the chain is skipped and air is simply set with a fresh timer.
    /// </summary>
    public void hitByAirMagic(){
        anim.SetTrigger("gettingHit");
        if(immunity != magicType.iceMagic){
            if(air == true){
                
                lastChange = Time.time;
            }else if(fire == true){
                fire = false;
                air = true;
                
                lastChange = Time.time;
            }else if(ice == true){
                // Air on ice becomes freeze, whose shortened duration applyFreeze sets.
                freeze = true;
                ice = false;
                air = false;
                applyFreeze();
            }else if(earth == true){
                earth = false;
                air = true;
                
                lastChange = Time.time;
            }else if(burn == true){
                // Every Enemy with an x strictly between this x and x + 4 has its status cleared
                // and burn applied. This enemy fails the strict test, so it keeps its own burn and
                // timer.
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach(GameObject g in enemies){
                    if(g.transform.position.x > gameObject.transform.position.x && g.transform.position.x < (gameObject.transform.position.x)+4){
                        g.GetComponent<statusEffekt>().resetStatus();
                        g.GetComponent<statusEffekt>().applyBurn();
                        
                    }
                }
                burn = true;
                
            }else if(freeze == true){
                
                // Spreads freeze only to enemies within 5 units to the right that currently have
                // ice.
                enemies = GameObject.FindGameObjectsWithTag("Enemy");
                foreach(GameObject g in enemies){
                    if(g.transform.position.x > gameObject.transform.position.x && g.transform.position.x < (gameObject.transform.position.x)+5 && g.GetComponent<statusEffekt>().ice == true){
                        g.GetComponent<statusEffekt>().resetStatus();
                        g.GetComponent<statusEffekt>().applyFreeze();
                       
                    }
                }
            }

        }else{
            air = true;
            lastChange = Time.time;
        }

    }

    /// <summary>
    /// The hit animation is skipped while burning. Fire on ice or on freeze cancels both without
    /// starting a new status.
    /// </summary>
    public void hitByFireMagic(){
        
        if(immunity != magicType.fireMagic){
            if(burn == false){
                anim.SetTrigger("gettingHit");
            }
            if(air == true){
                
                air = false;
                fire = true;
                
                lastChange = Time.time;
            }else if(fire == true){
                fire = true;
                
                lastChange = Time.time;
            }else if(ice == true){
                
                ice = false;
                fire = false;
            }else if(earth == true){
                
                earth = false;
                burn = true;
                
                lastChange = Time.time;
            }else if(burn == true){
                burn = true;
                
                fire = false;
                // Rewinds the timer so burn ends 1.5 s from now: with statusRefresh 4 at time 10,
                // lastChange becomes 7.5 and burn clears after 11.5.
                lastChange = Time.time - statusRefresh+1.5f;
            }else if(freeze == true){
                
                freeze = false;
                fire = false;
            }else{
                
                lastChange = Time.time;
                fire = true;
            }

        }
    }
    /// <summary>
    /// With iceUpgrade at 4 or more, each ice application stamps lastChange 2 s ahead, making ice
    /// last statusRefresh + 2 seconds.
    /// </summary>
    public void hitByIceMagic(){
        anim.SetTrigger("gettingHit");
        if(immunity != magicType.iceMagic){
        if(air == true){
                
            air = false;
            ice = true;
            if(magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 4){
                lastChange = Time.time + 2;
            }else {lastChange = Time.time;}
            
        }else if(fire == true){
            
            fire = false;
            ice = false;
        }else if(ice == true){
            
            ice = true;
            if(magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 4){
                lastChange = Time.time + 2;
            }else {lastChange = Time.time;}
        }else if(earth == true){
           
            earth = false;
            ice = true;
            if(magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 4){
                lastChange = Time.time + 2;
            }else {lastChange = Time.time;}
        }else if(burn == true){
            
            burn = false;
            ice = false;
        }else if(freeze == true){
            
            freeze = true;
            ice = false;
        }else{
            
            ice = true;
            if(magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 4){
                lastChange = Time.time + 2;
            }else {lastChange = Time.time;}
        }
        }
    }
    /// <summary>
    /// Fire plus earth turns into burn with a fresh timer. Earth on burn keeps the burn timer, and
    /// earth on freeze replaces freeze but keeps freeze's remaining time.
    /// </summary>
    public void hitByEarthMagic(){
        anim.SetTrigger("gettingHit");
        if(immunity != magicType.earthMagic){
        if(air == true){
                
            air = false;
            earth = true;
            
            lastChange = Time.time;
        }else if(fire == true){
            
            burn = true;
            earth = false;
            fire = false;
            
            lastChange = Time.time;
        }else if(ice == true){
            
            ice = false;
            earth = true;
            
            lastChange = Time.time;
        }else if(earth == true){
            
            earth = true;
             lastChange = Time.time;
        }else if(burn == true){
            
            burn = true;
            earth = false;
        }else if(freeze == true){
           
            freeze = false;
            earth = true;
        }else{
            
            earth = true;
             lastChange = Time.time;
        }
        }
    }

    /// <summary>
    /// Clears the flags only; lastChange stays, so the next apply call sets the duration.
    /// </summary>
    public void resetStatus(){
        air = false;
        fire = false;
        ice = false;
        earth = false;
        burn = false;
        freeze = false;
    }

    /// <summary>
    /// Gives freeze half the normal duration: with statusRefresh 4 it lasts 2 s, or 3 s once
    /// iceUpgrade is 4 or more.
    /// </summary>
    public void applyFreeze(){
        if(immunity != magicType.iceMagic){
            freeze = true;
            if(magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 4){
                lastChange = Time.time - statusRefresh/2 +1;
            }else {lastChange = Time.time - statusRefresh/2 ;}
        } 
    }
    /// <summary>
    /// Gives burn 1.5 s, ignored when the immunity is fireMagic.
    /// </summary>
    public void applyBurn(){
        
        if(immunity != magicType.fireMagic){
            burn = true;
            lastChange = Time.time - statusRefresh+1.5f;
        } 
    }
    
}
