/*
 * Shows the earth spell's remaining cooldown as a shrinking radial image and a rounded seconds
 * counter. Its length comes from cooldownEarthMagic on the "character" object, which must exist
 * when Start runs. UseSpell either begins the countdown or, while it is running, plays
 * cantUseSpellSound without restarting it. Update ticks the timer only while isCooldown is set,
 * and it resets the display once the timer is negative.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FMODUnity;

public class CDEarthMagic : MonoBehaviour
{
    [SerializeField] private Image imageCooldown;
    [SerializeField] private TMP_Text textCooldown;

    bool isCooldown = false;
    float cooldownTime;
    float cooldownTimer = 0f;
    private GameObject characterController;

    [SerializeField] private EventReference cantUseSpellSound;



    // Start is called before the first frame update
    void Start()
    {
        textCooldown.gameObject.SetActive(false);
        imageCooldown.fillAmount = 0f;
        characterController = GameObject.Find("character");
        cooldownTime = characterController.GetComponent<characterController>().cooldownEarthMagic;
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isCooldown){
            ApplyCooldown();
        }
    }

    private void ApplyCooldown(){

        cooldownTimer -= Time.deltaTime;

        // The test is strictly below zero. With a cooldown of 0, the first tick gives a negative
        // timer and ends the countdown before any division by cooldownTime happens.
        if(cooldownTimer < 0f){
            isCooldown = false;
            textCooldown.gameObject.SetActive(false);
            imageCooldown.fillAmount = 0f;
        }else{
            textCooldown.text = Mathf.RoundToInt(cooldownTimer).ToString();
            imageCooldown.fillAmount = cooldownTimer / cooldownTime;
        }

    }

    public void UseSpell(){
        // A repeated call during the countdown does not reset the timer. Only the sound plays.
        if(isCooldown){
            RuntimeManager.PlayOneShot(cantUseSpellSound); 
        }else{
            isCooldown = true;
            textCooldown.gameObject.SetActive(true);
            cooldownTimer = cooldownTime;
        }

    }
}
