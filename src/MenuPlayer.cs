/*
 * Shows which weapon the menu character holds. Each list entry pairs an inventory type with a held
 * model and a store display model. Changing the weapon hides every model, fires the Animator's
 * Equip trigger, waits equipTime seconds, then shows the models of each entry whose type matches.
 * Only one equip coroutine runs at a time, so the last type requested is the one shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FPSWeapons;

public class MenuPlayer : MonoBehaviour
{
    [System.Serializable]
    private class Weapons
    {
        [SerializeField]
        private string name;
        public InventoryType Type;
        public GameObject PlayerObject;
        public GameObject StoreObject;
    }
    private Animator anim;
    [SerializeField]
    private InventoryType currentWeapon;
    [SerializeField]
    private List<Weapons> weapons;
    [SerializeField]
    private Transform nextWeaponTransform;
    [SerializeField]
    private Transform prevWeaponTransform;

    [Range(0, 5)]
    [SerializeField]
    private float equipTime = 1;
    private Coroutine equipRoutine;


    /// <summary>
    /// Re-equips on every enable, so the shown model matches currentWeapon after the menu is
    /// reactivated. The Animator is cached once.
    /// </summary>
    private void OnEnable()
    {
        if (!anim)
        {
            anim = GetComponent<Animator>();
        }
        ActiveGun(currentWeapon);
    }

    public void ActiveGun(InventoryType type)
    {
        currentWeapon = type;
        // A fast second change stops the equip still running, so only the last weapon shows.
        if (equipRoutine != null)
            StopCoroutine(equipRoutine);
        equipRoutine = StartCoroutine(ActiveGun());
    }

    /// <summary>
    /// Hides every model before the wait, and afterwards shows all entries of the current type, so
    /// duplicate types appear together.
    /// </summary>
    IEnumerator ActiveGun()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].PlayerObject)
            {
                if (weapons[i].PlayerObject.activeInHierarchy)
                {
                    weapons[i].PlayerObject.SetActive(false);
                }
            }
            if (weapons[i].StoreObject)
            {
                if (weapons[i].StoreObject.activeInHierarchy)
                {
                    weapons[i].StoreObject.SetActive(false);
                }
            }
        }
        anim.SetTrigger("Equip");
        // equipTime is limited to 0 through 5 in the inspector and counts scaled time.
        yield return new WaitForSeconds(equipTime);
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].Type.Equals(currentWeapon))
            {
                if (weapons[i].PlayerObject)
                {
                    weapons[i].PlayerObject.SetActive(true);
                }

                if (weapons[i].StoreObject)
                {
                    weapons[i].StoreObject.SetActive(true);
                }
            }
        }

        StopCoroutine(ActiveGun());

    }

    private void NextWeapon()
    {
        // The enum's hash code, its underlying integer value, is used as the list index, so the
        // list order has to follow the enum order.
        int index = currentWeapon.GetHashCode();
        index++;
        MonoBehaviour.print("Index next:" + index);
        // Clamps past the end: with 4 weapons and current value 3, index 4 becomes 3.
        if (index >= weapons.Count)
        {
            index = weapons.Count - 1;
        }

        if (weapons[index].StoreObject)
        {
            weapons[index].StoreObject.SetActive(true);
            weapons[index].StoreObject.transform.position = nextWeaponTransform.position;
        }


    }

    private void PreviousWeapon()
    {
        int index = currentWeapon.GetHashCode();
        index--;
        MonoBehaviour.print("Index :" + index);
        // Wraps below zero: current value 0 gives -1, which becomes the last entry.
        if (index < 0)
        {
            index = weapons.Count - 1;
        }

        if (weapons[index].StoreObject)
        {
            weapons[index].StoreObject.SetActive(true);
            weapons[index].StoreObject.transform.position = prevWeaponTransform.position;

        }
    }



}
