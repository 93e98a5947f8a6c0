/*
 * Toggles between a closed-shop button and an opened shop panel, playing a click sound on each
 * change.
 */
using UnityEngine;
using FMODUnity;

public class UI : MonoBehaviour
{

    private GameObject openButton;
    private GameObject shop;
    [SerializeField] private EventReference ButtonClickSound;


    // Start is called before the first frame update
    void Start()
    {
        openButton = GameObject.Find("shopClosed");
        shop = GameObject.Find("shopOpened");
        // GameObject.Find only returns active objects, so the panel must start active to be found,
        // and it is hidden only after lookup.
        shop.SetActive(false);
    }


    public void openShop(){

        RuntimeManager.PlayOneShot(ButtonClickSound); 
        openButton.SetActive(false);
        shop.SetActive(true);

    }

    public void closeShop(){

        RuntimeManager.PlayOneShot(ButtonClickSound); 
        openButton.SetActive(true);
        shop.SetActive(false);

    }
}
