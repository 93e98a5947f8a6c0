/*
 * Runs the upgrade shop: it tracks the selected shopButtonController, shows the description and
 * price of that button's next level, and carries out purchases. A button's OnSelect calls
 * changeSelectedButton, which loads a text asset named from the button name and level, then calls
 * changeCost to push the price to the "cost" label and to the buyButtonController. buyUpgrade
 * charges the current level's price to magicUpgrades.currentMoney, raises the matching element
 * counter and the button level, then refreshes the cost, the button and the description before
 * playing a sound. Start finds the scene objects by name, so it must have run, and a button must
 * have been selected, before buyUpgrade is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TMPro;
using FMODUnity;
public class shopController : MonoBehaviour
{


    GameObject description;


    TextAsset newDescription;
    /// <summary>
    /// Set by changeSelectedButton; every other method reads it without a null check.
    /// </summary>
    shopButtonController selectedButton;

    GameObject magicUpgrades;
    GameObject[] shopButtons;
    GameObject upgradeCost;
    GameObject buyButton;

    /// <summary>
    /// FMOD event played once per completed purchase.
    /// </summary>
    [SerializeField]
    private EventReference BuyUpgradeSound;
    void Start()
    {
        buyButton = GameObject.Find("buyButton");
        description = GameObject.Find("descriptionText");
        magicUpgrades = GameObject.Find("magicUpgrades");
        upgradeCost = GameObject.Find("cost");
        
       
       

        
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void changeSelectedButton(shopButtonController nameButton){
    
        selectedButton = nameButton;
       
        // The path uses the next level, so the button "air" at level 0 loads Resources/Text/air1.
        // Resources.Load returns null when no such asset exists, so each name and level needs a
        // matching text asset.
        newDescription = Resources.Load<TextAsset>("Text/"+ nameButton.name+(nameButton.currentLevel+1));

        description.GetComponent<TextMeshProUGUI>().SetText(newDescription.text);

        changeCost();

        
        
    }

    /// <summary>
    /// Once the level reaches 5 the button is marked obtained and the buy button is set inactive,
    /// then the button sprite and title are redrawn.
    /// </summary>
    void updateButtons(){
        if(selectedButton.currentLevel >= 5){
            selectedButton.setObtained();
            buyButton.GetComponent<buyButtonController>().setInactive();
        }

        
        shopButtons = GameObject.FindGameObjectsWithTag("shopButton");

        
        selectedButton.updateButton();

    }

    /// <summary>
    /// Maps levels 0 to 4 to upgrade1 to upgrade5; level 2, for example, shows and sets upgrade3.
    /// At level 5 no branch matches, so the label and the buy button keep the last price.
    /// </summary>
    public void changeCost(){

        if(selectedButton.currentLevel == 0){
            upgradeCost.GetComponent<TextMeshProUGUI>().SetText(magicUpgrades.GetComponent<magicUpgrades>().upgrade1.ToString());
            buyButton.GetComponent<buyButtonController>().setUpgradeCost(magicUpgrades.GetComponent<magicUpgrades>().upgrade1);
            buyButton.GetComponent<buyButtonController>().checkCosts();
        }else if(selectedButton.currentLevel == 1){
            upgradeCost.GetComponent<TextMeshProUGUI>().SetText(magicUpgrades.GetComponent<magicUpgrades>().upgrade2.ToString());
            buyButton.GetComponent<buyButtonController>().setUpgradeCost(magicUpgrades.GetComponent<magicUpgrades>().upgrade2);
            buyButton.GetComponent<buyButtonController>().checkCosts();
        }else if(selectedButton.currentLevel == 2){
            upgradeCost.GetComponent<TextMeshProUGUI>().SetText(magicUpgrades.GetComponent<magicUpgrades>().upgrade3.ToString());
            buyButton.GetComponent<buyButtonController>().setUpgradeCost(magicUpgrades.GetComponent<magicUpgrades>().upgrade3);
            buyButton.GetComponent<buyButtonController>().checkCosts();
        }else if(selectedButton.currentLevel == 3){
            upgradeCost.GetComponent<TextMeshProUGUI>().SetText(magicUpgrades.GetComponent<magicUpgrades>().upgrade4.ToString());
            buyButton.GetComponent<buyButtonController>().setUpgradeCost(magicUpgrades.GetComponent<magicUpgrades>().upgrade4);
            buyButton.GetComponent<buyButtonController>().checkCosts();
        }else if(selectedButton.currentLevel == 4){
            upgradeCost.GetComponent<TextMeshProUGUI>().SetText(magicUpgrades.GetComponent<magicUpgrades>().upgrade5.ToString());
            buyButton.GetComponent<buyButtonController>().setUpgradeCost(magicUpgrades.GetComponent<magicUpgrades>().upgrade5);
            buyButton.GetComponent<buyButtonController>().checkCosts();
        }
    }

    /// <summary>
    /// The price charged is the one for the level before the increment, so a level 0 purchase costs
    /// upgrade1.
    /// </summary>
    public void buyUpgrade(){
        

        
        if(selectedButton.currentLevel == 0){
            magicUpgrades.GetComponent<magicUpgrades>().currentMoney -= magicUpgrades.GetComponent<magicUpgrades>().upgrade1;
        }else if(selectedButton.currentLevel == 1){
            magicUpgrades.GetComponent<magicUpgrades>().currentMoney -= magicUpgrades.GetComponent<magicUpgrades>().upgrade2;
        }else if(selectedButton.currentLevel == 2){
            magicUpgrades.GetComponent<magicUpgrades>().currentMoney -= magicUpgrades.GetComponent<magicUpgrades>().upgrade3;
        }else if(selectedButton.currentLevel == 3){
            magicUpgrades.GetComponent<magicUpgrades>().currentMoney -= magicUpgrades.GetComponent<magicUpgrades>().upgrade4;
        }else if(selectedButton.currentLevel == 4){
            magicUpgrades.GetComponent<magicUpgrades>().currentMoney -= magicUpgrades.GetComponent<magicUpgrades>().upgrade5;
        }
        
        // Names must match "air", "fire", "earth" or "ice" exactly; any other name is charged and
        // levelled without raising an element counter.
        if(selectedButton.name == "air"){
            magicUpgrades.GetComponent<magicUpgrades>().airUpgrade ++;
        }else if(selectedButton.name == "fire"){
            magicUpgrades.GetComponent<magicUpgrades>().fireUpgrade ++;
        }else if(selectedButton.name == "earth"){
            magicUpgrades.GetComponent<magicUpgrades>().earthUpgrade ++;
        }else if(selectedButton.name == "ice"){
            magicUpgrades.GetComponent<magicUpgrades>().iceUpgrade ++;
        }
        

        // Incremented after charging so that changeCost below shows the next tier's price.
        selectedButton.currentLevel ++;

        changeCost();

        // Runs after the increment, so the fifth purchase, which reaches level 5, marks the button
        // obtained.
        updateButtons();

        buyButton.GetComponent<buyButtonController>().checkCosts();

        // Loads the description for the new next level; after the first fire purchase this is
        // Text/fire2.
        newDescription = Resources.Load<TextAsset>("Text/"+ selectedButton.name+(selectedButton.currentLevel+1));
        description.GetComponent<TextMeshProUGUI>().SetText(newDescription.text);

        RuntimeManager.PlayOneShot(BuyUpgradeSound);
       
    }
}
