/*
 * Holds the shared upgrade level of each magic type and the player's money, which other scripts
 * read and change.
 */
using UnityEngine;

public class magicUpgrades : MonoBehaviour
{
    public int airUpgrade;
    public int fireUpgrade;
    public int earthUpgrade;
    public int iceUpgrade;

    public int currentMoney;
    
    public int upgrade1;
    public int upgrade2;
    public int upgrade3;
    public int upgrade4;
    public int upgrade5;

}
