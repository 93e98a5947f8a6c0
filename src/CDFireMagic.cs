/*
 * Counts down the fire spell's cooldown on screen. Start hides the number and clears the fill,
 * then takes the duration from the "character" object's cooldownFireMagic. UseSpell arms the
 * timer, and Update lowers it by the frame time, shows the remaining seconds and scales the fill
 * against the full duration.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CDFireMagic : MonoBehaviour
{
    [SerializeField] private Image imageCooldown;
    [SerializeField] private TMP_Text textCooldown;

    bool isCooldown = false;
    float cooldownTime;
    float cooldownTimer = 0f;

    private GameObject characterController;
    



    // Start is called before the first frame update
    void Start()
    {
        
        textCooldown.gameObject.SetActive(false);
        imageCooldown.fillAmount = 0f;
        characterController = GameObject.Find("character");
        cooldownTime = characterController.GetComponent<characterController>().cooldownFireMagic;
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
            // RoundToInt rounds to the nearest whole number, so 0.4 s left shows "0" while the
            // fill is still visible.
            textCooldown.text = Mathf.RoundToInt(cooldownTimer).ToString();
            imageCooldown.fillAmount = cooldownTimer / cooldownTime;
        }

    }

    public void UseSpell(){
        // Calls made during a running countdown are ignored without any feedback, and the timer
        // keeps its current value.
        if(!isCooldown){
            isCooldown = true;
            textCooldown.gameObject.SetActive(true);
            cooldownTimer = cooldownTime;
        }

    }
}
