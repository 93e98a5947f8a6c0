/*
 * Keeps the ice spell's cooldown indicator in step with the cooldown length given by
 * cooldownIceMagic. Start resets the image and text to an idle state and caches that length. Once
 * UseSpell sets isCooldown, each Update subtracts Time.deltaTime, updates the seconds text and
 * fill ratio, and clears everything when the timer passes zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FMODUnity;

public class CDIceMagic : MonoBehaviour
{
    [SerializeField] private Image imageCooldown;
    [SerializeField] private TMP_Text textCooldown;

    bool isCooldown = false;
    float cooldownTime;
    float cooldownTimer = 0f;
    private GameObject characterController;
    [SerializeField] private EventReference iceShatterSound;



    // Start is called before the first frame update
    void Start()
    {
        
        textCooldown.gameObject.SetActive(false);
        imageCooldown.fillAmount = 0f;
        characterController = GameObject.Find("character");
        // Throws if no active object named "character" with a characterController component exists
        // at Start.
        cooldownTime = characterController.GetComponent<characterController>().cooldownIceMagic;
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
        // A second call while cooling down is ignored, so the countdown is never restarted early.
        if(!isCooldown){
            isCooldown = true;
            textCooldown.gameObject.SetActive(true);
            cooldownTimer = cooldownTime;
        }

    }



    


}
