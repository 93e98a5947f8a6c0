/*
 * Locks a shop buy button when its upgrade cost exceeds the money held by the "magicUpgrades"
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class buyButtonController : MonoBehaviour
{
    GameObject magicUpgrades;

    int upgradeCost;

    public Sprite lockedButton;
    public Sprite spriteButton;

    void Awake()
    {
        magicUpgrades = GameObject.Find("magicUpgrades");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setUpgradeCost(int newCost){
        upgradeCost = newCost;
    }

    public void checkCosts(){
        // This only locks. A button already locked stays so even if money later suffices, and an
        // unset cost of 0 locks only on negative money.
        if(upgradeCost > magicUpgrades.GetComponent<magicUpgrades>().currentMoney){
            setInactive();
        }
    }

    public void setInactive(){
        GetComponent<Button>().image.sprite = lockedButton;
        GetComponent<Button>().interactable = false;
    }

}
