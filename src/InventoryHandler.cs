/*
 * Keeps the weapons as children of this object with only the selected one active, shows that gun's
 * ammo and name on tagged text elements, and switches guns when number keys 1 to capacity are
 * pressed.
 */
using TMPro;
using UnityEngine;

public class InventoryHandler : MonoBehaviour
{
    [SerializeField] private int capacity = 3;
    private int currentIndex;
    private TMP_Text ammoText;
    private TMP_Text gunText;
    public int CurrentIndex
    {
        get => currentIndex;
    }

    private void Start()
    {
        ammoText = GameObject.FindGameObjectWithTag("Ammo").GetComponent<TMP_Text>();
        gunText = GameObject.FindGameObjectWithTag("Gun").GetComponent<TMP_Text>();
    }

    private void Update()
    {
        Transform child = transform.GetChild(currentIndex);
        Gun gun = child.GetComponent<Gun>();

        if (child != null && gun)
        {
            // Shows loaded ammo over reserve, for example "7/0".
            ammoText.text = gun.Ammo.ToString() + "/" + gun.Rounds.ToString();
            gunText.text = gun.name;
        }
        
        //check which input is pressed
        for (int i = 0; i < capacity; i++)
        {
            //if it is not the same as current, swap to it
            if (Input.GetKeyDown(KeyCode.Alpha1 + i) && i != currentIndex)
            {
                Switch(i);
                // Returns so that at most one switch happens per frame.
                return;
            }
        }
    }

    private void Switch(int index)
    {
        // An index past the child count gives null, and then nothing changes.
        Transform target = index < transform.childCount ? transform.GetChild(index) : null;
        Transform curr = transform.GetChild(currentIndex);

        if (target)
        {
            target.gameObject.SetActive(true);

            Gun currGun = curr.GetComponent<Gun>();
            if (currGun)
            {
                // Resets the gun being put away so an unfinished reload is dropped instead of
                // completing later.
                currGun.ResetState();
            }
            curr.gameObject.SetActive(false);
            currentIndex = index;   
        }
    }
}
