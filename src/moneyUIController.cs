/*
 * Shows the current money from the shared upgrades object as text, rewriting the label on every
 * frame.
 */
using UnityEngine;
using TMPro;

public class moneyUIController : MonoBehaviour
{
    private GameObject magicUpgrades;

    void Start()
    {
        magicUpgrades = GameObject.Find("magicUpgrades");
    }
    // Update is called once per frame
    void Update()
    {
        GetComponent<TextMeshProUGUI>().SetText(magicUpgrades.GetComponent<magicUpgrades>().currentMoney.ToString());
    }
}
