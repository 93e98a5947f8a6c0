/*
 * Drives one upgrade button in the shop: it holds the button's locked, selectable or obtained
 * status and its level, swaps the button sprite to match, and writes a rank title built from the
 * GameObject name. Selecting the button highlights it only when it is selectable, then enables or
 * disables the scene's "buyButton". It also hands itself to the shopController on "newShopCanvas",
 * which loads the description and cost. The set methods change only the status field; the sprite
 * follows when updateButton or OnDeselect runs next. Awake finds both scene objects by name, so
 * they must exist when it runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TMPro;

public class shopButtonController : MonoBehaviour, ISelectHandler, IDeselectHandler
{
   
    public enum status{locked, selectable, obtained}
    public status buttonStatus;
    GameObject shop;
    public Sprite lockedButton;
    public Sprite selectableButton;
    public Sprite obtainedButton;
    public Sprite clickedButton;
    GameObject obtainButton;
    /// <summary>
    /// Rank from 0 to 5, raised by shopController on each purchase; it also picks the description
    /// text asset and the price tier.
    /// </summary>
    public int currentLevel;
    public GameObject text;
   

    /// <summary>
    /// Shows the sprite for the status set in the inspector and caches the shop and buy button,
    /// which OnSelect needs.
    /// </summary>
    void Awake(){
        shop = GameObject.Find("newShopCanvas");

        if(buttonStatus == status.locked){
            GetComponent<Button>().image.sprite = lockedButton;
        }else if(buttonStatus == status.selectable){
            GetComponent<Button>().image.sprite = selectableButton;
        }else if(buttonStatus == status.obtained){
            GetComponent<Button>().image.sprite = obtainedButton;
        }

        obtainButton = GameObject.Find("buyButton");
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Re-applies the status sprite and rank title. A level outside 0 to 5 leaves the text
    /// unchanged.
    /// </summary>
    public void updateButton(){

        if(buttonStatus == status.locked){
            GetComponent<Button>().image.sprite = lockedButton;
        }else if(buttonStatus == status.selectable){
            GetComponent<Button>().image.sprite = selectableButton;
        }else if(buttonStatus == status.obtained){
            GetComponent<Button>().image.sprite = obtainedButton;
        }

        if(currentLevel == 0){
             // For example, a GameObject named "fire" at level 2 shows "Fire Mage".
             text.GetComponent<TextMeshProUGUI>().SetText(UppercaseFirst(gameObject.name)+ " Apprentice");
        }else if(currentLevel == 1){
            text.GetComponent<TextMeshProUGUI>().SetText(UppercaseFirst(gameObject.name)+ " Novice");
        }else if(currentLevel == 2){
            text.GetComponent<TextMeshProUGUI>().SetText(UppercaseFirst(gameObject.name)+ " Mage");
        }else if(currentLevel == 3){
            text.GetComponent<TextMeshProUGUI>().SetText(UppercaseFirst(gameObject.name)+ " Archmage");
        }else if(currentLevel == 4){
            text.GetComponent<TextMeshProUGUI>().SetText(UppercaseFirst(gameObject.name)+ " Ascended");
        }else if(currentLevel == 5){
            text.GetComponent<TextMeshProUGUI>().SetText(UppercaseFirst(gameObject.name)+ " Maxed");
        }

      
    }
    /// <summary>
    /// Capitalises only the first character, so "ice" becomes "Ice"; null or empty input gives an
    /// empty string.
    /// </summary>
    string UppercaseFirst(string s)
     {
         // Check for empty string.
         if (string.IsNullOrEmpty(s))
         {
             return string.Empty;
         }
         // Return char and concat substring.
         return char.ToUpper(s[0]) + s.Substring(1);
     }

     /// <summary>
     /// Only records the status; call updateButton to show the new sprite.
     /// </summary>
     public void setObtained(){
         buttonStatus = status.obtained;
     }

     public void setSelectable(){
         buttonStatus = status.selectable;
     }

     public void setLocked(){
         buttonStatus = status.locked;
     }
    
   
    /// <summary>
    /// Only a selectable button gets the clicked sprite and enables the buy button, restoring that
    /// button's sprite from its buyButtonController. Locked and obtained buttons disable it. The
    /// shop is told about every selection, so the description and cost still update for locked or
    /// maxed buttons.
    /// </summary>
    public void OnSelect(BaseEventData eventData){
       
        if(buttonStatus == status.selectable){
            GetComponent<Button>().image.sprite = clickedButton;
            obtainButton.GetComponent<Button>().interactable = true;
            obtainButton.GetComponent<Button>().image.sprite = obtainButton.GetComponent<buyButtonController>().spriteButton;
        }else if(buttonStatus == status.locked){
            obtainButton.GetComponent<Button>().interactable = false;
        }else if(buttonStatus == status.obtained){
            obtainButton.GetComponent<Button>().interactable = false;
        }
        shop.GetComponent<shopController>().changeSelectedButton(this);
    }

    

    /// <summary>
    /// Puts back the sprite for the current status, undoing the clicked sprite that OnSelect set.
    /// </summary>
    public void OnDeselect(BaseEventData data){
        if(buttonStatus == status.locked){
            GetComponent<Button>().image.sprite = lockedButton;
        }else if(buttonStatus == status.selectable){
            GetComponent<Button>().image.sprite = selectableButton;
        }else if(buttonStatus == status.obtained){
            GetComponent<Button>().image.sprite = obtainedButton;
        }

    }
}
