/*
 * Drives the air spell's cooldown indicator. Start hides the countdown text, empties the radial
 * fill and reads the cooldown length from the "character" object's characterController. UseSpell
 * starts a countdown, or plays a refusal sound if one is already running. While the countdown
 * runs, Update shrinks the fill and rewrites the whole-second text each frame until the timer goes
 * below zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using FMODUnity;

public class CDAirMagic : MonoBehaviour
{
    [SerializeField] private Image imageCooldown;
    [SerializeField] private TMP_Text textCooldown;
    private GameObject characterController;

    bool isCooldown = false;
    /// <summary>
    /// Read once in Start, so later changes to cooldownAirMagic do not reach this indicator.
    /// </summary>
    float cooldownTime;
    float cooldownTimer = 0f;

    [SerializeField] private EventReference cantUseSpellSound;


    // Start is called before the first frame update
    void Start()
    {
        textCooldown.gameObject.SetActive(false);
        imageCooldown.fillAmount = 0f;
        characterController = GameObject.Find("character");
        cooldownTime = characterController.GetComponent<characterController>().cooldownAirMagic;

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
            // The fill falls from 1 toward 0. With a 5 s cooldown and 3.4 s left, the fill is 0.68
            // and the text reads "3".
            imageCooldown.fillAmount = cooldownTimer / cooldownTime;
        }

    }

    public void UseSpell(){
        if(!isCooldown){
            isCooldown = true;
            textCooldown.gameObject.SetActive(true);
            cooldownTimer = cooldownTime;
        }else{
           RuntimeManager.PlayOneShot(cantUseSpellSound); 
        }

    }
}
