/*
 * Keeps the stack of active powerup meters. Weapon and pickup updates map to their PowerupGUIItem,
 * new items join the bottom of the stack, and a removed item causes the rest to be reranked. The
 * static entry points forward to the instance registered in Awake. They do nothing when there is
 * none, such as before Awake or after OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerupsGUI : MonoBehaviour
{
    /// <summary>
    /// The single instance, set in Awake and cleared in OnDestroy.
    /// </summary>
    private static PowerupsGUI gui;

    public PowerupGUIItem pistolItem;
    public PowerupGUIItem m16Item;
    public PowerupGUIItem shotgunItem;
    public PowerupGUIItem laserItem;
    public PowerupGUIItem rpgItem;
    public PowerupGUIItem chainsawItem;
    public PowerupGUIItem lightningItem;

    public PowerupGUIItem speedupItem;
    public PowerupGUIItem shieldItem;
    public PowerupGUIItem magnetItem;

    /// <summary>
    /// Shown items in stack order. An item's index in this list is also its rank.
    /// </summary>
    private List<PowerupGUIItem> activePowerups;
    
    public static void UpdateGUI( WeaponType weaponType, float value )
    {
        if (gui == null)
            return;
        gui.updateGUI(weaponType, value);
    }

    public void updateGUI( WeaponType weaponType, float value )
    {
        PowerupGUIItem item;
        switch (weaponType)
        {
            case WeaponType.Pistol:
                item = pistolItem;
                break;
            case WeaponType.M16:
                item = m16Item;
                break;
            case WeaponType.Shotgun:
                item = shotgunItem;
                break;
            case WeaponType.Laser:
                item = laserItem;
                break;
            case WeaponType.RPG:
                item = rpgItem;
                break;
            case WeaponType.Chainsaw:
                item = chainsawItem;
                break;
            case WeaponType.Lightning:
                item = lightningItem;
                break;
            // Weapon types without a meter are ignored.
            default:
                return;
        }

        // An item not yet shown appears only for a positive value. It takes the next rank, for
        // example rank 2 when two items are active, and the attached audio plays if present.
        if (!activePowerups.Contains(item))
        {
            if (value <= 0f)
                return;

            item.Show(activePowerups.Count);
            activePowerups.Add(item);
            if (audio != null)
                audio.Play();
        }
        item.SetValue(value);
    }



    public static void UpdateGUI( PickupType powerupType, float value )
    {
        if (gui == null)
            return;
        gui.updateGUI(powerupType, value);
    }

    public void updateGUI( PickupType powerupType, float value )
    {
        PowerupGUIItem item;
        switch(powerupType)
        {
            case PickupType.Speed:
                item = speedupItem;
                break;
            case PickupType.Shield:
                item = shieldItem;
                break;
            case PickupType.Magnet:
                item = magnetItem;
                break;
            // Pickup types without a meter are ignored. Otherwise the same show rules as the
            // weapon overload apply.
            default:
                return;
        }

        if (!activePowerups.Contains(item))
        {
            if (value <= 0f)
                return;

            item.Show(activePowerups.Count);
            activePowerups.Add(item);
            if (audio != null)
                audio.Play();
        }
        item.SetValue(value);
    }

    public static void RemoveItem( PowerupGUIItem item )
    {
        if (gui == null)
            return;
        gui.removeItem(item);
    }

    public void removeItem( PowerupGUIItem item )
    {
        // Reranking closes the gap: removing rank 1 of three moves the old rank 2 to rank 1, and
        // its Update slides it up.
        activePowerups.Remove(item);
        for (int i = 0; i < activePowerups.Count; i++)
        {
            activePowerups[i].SetRank(i);
        }
    }

    // Use this for initialization
    void Awake()
    {
        activePowerups = new List<PowerupGUIItem>();
        gui = this;
        
    }

    void OnDestroy()
    {
        gui = null;
    }
}
