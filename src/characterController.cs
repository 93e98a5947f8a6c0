/*
 * Turns single-finger touches into four spells fired from magicWand. A touch start records the
 * time and position. A release before fireTapLength casts air toward the start point. A hold past
 * fireTapLength that drags left casts earth, and one that stays right of the wand casts fire. A
 * swipe right that ends casts ice. Each cast needs its upgrade level on "magicUpgrades", then
 * notifies the matching cooldown indicator found in Start and creates the prefab. The shopOpen,
 * iceMagicActive and isMagicActive flags block further input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;

public class characterController : MonoBehaviour
{
    public Transform magicWand;
    public GameObject airMagic;
    public GameObject fireMagic1;
    public GameObject fireMagic2;
    public GameObject fireMagic3;
    public GameObject iceMagic;
    public GameObject earthMagic;
    GameObject magicUpgrades;
    public bool shopOpen;
    public float cooldownAirMagic;
    public float cooldownIceMagic;
    public float cooldownEarthMagic;
    public float cooldownFireMagic;
    float lastShotAirMagic;
    [HideInInspector]
    public float lastShotIceMagic;
    [HideInInspector]
    public float lastShotEarthMagic;
    /// <summary>
    /// startPos and endPos are world positions. realStart keeps the touch-down position in screen
    /// pixels so it can be converted again later.
    /// </summary>
    Vector2 startPos, endPos, direction;

    Vector2 realStart;
    public float throwForce;
    public float fireTapLength;
    public Quaternion airRotation;
    private GameObject spawnedFire;
    Vector2 fireDirection;
    public Quaternion fireRotation;
    /// <summary>
    /// Set when fire is cast. While it is true, both the hold path and the tap-release path are
    /// closed.
    /// </summary>
    public bool isMagicActive;
    float tappedSince;
    public bool iceMagicActive;
    public float swipeLength;
    public bool earthMagicActive;
    public float earthMagicForce;
    private GameObject iceCooldown;
    private GameObject airCooldown;
    private GameObject earthCooldown;
    private GameObject fireCooldown;



    // Start is called before the first frame update
    void Start()
    {
        magicUpgrades = GameObject.Find("magicUpgrades");
        iceCooldown = GameObject.Find("iceButton");
        airCooldown = GameObject.Find("airButton");
        earthCooldown = GameObject.Find("earthButton");
        fireCooldown = GameObject.Find("fireButton");
    }

    
    void Update()
    {


        // Only touch 0 is read. A new press restarts the tap timer and both start positions.
        if(Input.touchCount > 0){

            if(Input.GetTouch(0).phase == TouchPhase.Began){
                tappedSince = Time.time;
                startPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                realStart = Input.GetTouch(0).position;
                
                    
            }

        }



        
            
            // While the shop is open or iceMagicActive is set, no spell can be cast.
            if(!iceMagicActive && !shopOpen){
               // Hold path: the touch has lasted longer than fireTapLength. Shorter touches fall
               // to the else branch below.
               if(Input.touchCount > 0 && tappedSince + fireTapLength < Time.time && !isMagicActive){
                endPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                // A swipe is more than swipeLength upward or rightward in world units. Example:
                // start (0,0), end (-1,3), swipeLength 2: the y gain of 3 qualifies, but x did not
                // increase, so the code falls through to the earth check.
                if(endPos.x - startPos.x > swipeLength || endPos.y - startPos.y > swipeLength){
                    if(endPos.x > startPos.x){
                        // Ice needs the finger lifted. While still held, the return below skips
                        // earth and fire for this frame.
                        if(Input.GetTouch(0).phase == TouchPhase.Ended && Time.time > lastShotIceMagic + cooldownIceMagic && magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 1){
                            
                            UseIceMagic();


                            iceMagicActive = true;
                        return;
                        }
                        return;
                    }
                }
            

                // Any leftward drag casts earth. Drags with no leftward movement go to fire.
                if(endPos.x - startPos.x < 0f){
                    
                    if(Time.time > lastShotEarthMagic + cooldownEarthMagic && !earthMagicActive && magicUpgrades.GetComponent<magicUpgrades>().earthUpgrade >= 1){
                        UseEarthMagic();
                        earthMagicActive = true;
                        return;

                    }
                    
                }else{
                    // Fire only fires toward the wand's right side. The angle uses the touch-down
                    // point, not where the finger is now.
                    if(magicWand.position.x < Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x){
                        fireDirection = Camera.main.ScreenToWorldPoint(realStart) - magicWand.position;
                        // Atan2 gives the aim in degrees. For a direction of (1,1), the angle is
                        // 45, turning the projectile about the z axis.
                        float fireAngle = Mathf.Atan2(fireDirection.y, fireDirection.x) * Mathf.Rad2Deg;
                        fireRotation = Quaternion.AngleAxis(fireAngle, Vector3.forward);
                        if(magicUpgrades.GetComponent<magicUpgrades>().fireUpgrade >= 1){
                            UseFireMagic(fireDirection, fireRotation);
                            isMagicActive = true;
                            return;
                        }
                        
                    } 
                }

    
            }else{
                
                if(Input.touchCount > 0){


                // A short tap acts on release. A swipe that qualifies is still checked for ice
                // first.
                if(Input.GetTouch(0).phase == TouchPhase.Ended && !isMagicActive){

                    endPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                if(endPos.x - startPos.x > swipeLength || endPos.y - startPos.y > swipeLength){
                    if(endPos.x > startPos.x){
                        if(Input.GetTouch(0).phase == TouchPhase.Ended && Time.time > lastShotIceMagic + cooldownIceMagic && magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade >= 1){
                            
                            UseIceMagic();


                            iceMagicActive = true;
                        return;
                        }
                        return;
                    }
                }


                    // Air uses its own last-shot time, which is stored here before the coroutine
                    // starts.
                    if(Time.time > lastShotAirMagic + cooldownAirMagic){
                            direction = Camera.main.ScreenToWorldPoint(realStart) - magicWand.position;


                            lastShotAirMagic = Time.time;
                            
                            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                            airRotation = Quaternion.AngleAxis(angle, Vector3.forward);

                            StartCoroutine(UseAirMagic(direction, airRotation));

                            

                    }
                }

            }
  
         }
        
    }







    }

    /// <summary>
    /// Fires one air projectile, a second one 0.25 s later at airUpgrade 3, and a third one 0.25 s
    /// after that at airUpgrade 5. Each uses the wand position at its own moment.
    /// </summary>
    IEnumerator UseAirMagic(Vector2 airMagicDirection, Quaternion rotation){

        airCooldown.GetComponent<CDAirMagic>().UseSpell();
        // Written to the prefab before Instantiate, so each copy carries the direction into its
        // Awake, which applies the force.
        airMagic.GetComponent<airMagicController>().airMagicDirector = airMagicDirection;
        Instantiate(airMagic, magicWand.position, rotation);
        
        if(magicUpgrades.GetComponent<magicUpgrades>().airUpgrade >= 3){
            yield return new WaitForSeconds(0.25f);
            Instantiate(airMagic, magicWand.position, rotation);

        }


        if(magicUpgrades.GetComponent<magicUpgrades>().airUpgrade >= 5){
            yield return new WaitForSeconds(0.25f);
            Instantiate(airMagic, magicWand.position, rotation);

        }
        
        

    }



    void UseFireMagic(Vector2 fireMagicDirection, Quaternion rotation){
        fireCooldown.GetComponent<CDFireMagic>().UseSpell();

        // Higher fire tiers pick a larger prefab spawned further left: 1.5 units at level 5, 1.25
        // units at levels 3–4, and 1 unit otherwise.
        if(magicUpgrades.GetComponent<magicUpgrades>().fireUpgrade >= 5){
            spawnedFire = Instantiate(fireMagic3, magicWand.position - new Vector3(1.5f, 0f, 0f), rotation);
        }else if(magicUpgrades.GetComponent<magicUpgrades>().fireUpgrade >= 3){
            spawnedFire = Instantiate(fireMagic2, magicWand.position - new Vector3(1.25f, 0f, 0f), rotation);
        }else{
            spawnedFire = Instantiate(fireMagic1, magicWand.position - new Vector3(1f, 0f, 0f), rotation);
        }
        
        

    }

    void UseIceMagic(){

        iceCooldown.GetComponent<CDIceMagic>().UseSpell();
        Instantiate(iceMagic, magicWand.position, Quaternion.identity);

    }

    void UseEarthMagic(){
        earthCooldown.GetComponent<CDEarthMagic>().UseSpell();
        Instantiate(earthMagic, magicWand.position, Quaternion.identity);



    }

    /// <summary>
    /// Called from outside this class. While shopOpen is true, Update ignores every touch except
    /// for recording its start.
    /// </summary>
    public void openShop(){
        shopOpen = true;
    }

    public void closeShop(){
        shopOpen = false;
    }

}
