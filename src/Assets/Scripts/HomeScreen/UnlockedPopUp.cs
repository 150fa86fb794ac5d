/*
 * Shows a newly unlocked item. NewUnlock opens the popup and spawns a spinning copy of
 * currentSpawn under spawnPos. Then either changeToNew equips Item and notifies listeners through
 * change, or closePopUp just hides the popup; both destroy the copy and clear UnlockText.
 */
using System;
using TMPro;
using UnityEngine;

public class UnlockedPopUp : MonoSingleton<UnlockedPopUp> {
    public StoreItem Item;
    public StoreItem NewItem;
    public TextMeshProUGUI UnlockText;
    public GameObject PopUP;
    public Transform spawnPos;
    public GameObject currentSpawn;
    public GameObject spawned;
    public int itemType;
    public bool popUp;

    public delegate void UnlockedPopUPEvent();
    public static event UnlockedPopUPEvent change;
    
    public void NewUnlock()
    {
        PopUP.SetActive(true);
        spawned = Instantiate(currentSpawn, spawnPos);
        // Layer 5 is Unity's built-in UI layer. The loop below sets it only on direct children,
        // not on deeper descendants.
        spawned.layer = 5;
        foreach (Transform child in spawned.transform)
        {
            child.gameObject.layer = 5;   
        }
        
        spawned.transform.localScale = spawned.transform.localScale * 42f;
        spawned.transform.localPosition = new Vector3(-2, 10, -100);
        
        var rot = spawned.AddComponent<Rotator>();
        rot.SelectedAxis = Rotator.Axis.y;
        rot.Rotate = true;

        // The new copy is the last child, so each branch destroys every earlier child; with 4
        // children, indices 0 to 2 go and index 3 stays. Destroy is deferred to the end of the
        // frame, so the indices stay valid between calls. childCount is read once, so the separate
        // check for 2 cannot also fire.
        var childCount = spawnPos.transform.childCount;
        if (childCount == 4)
        {
            Destroy(spawnPos.transform.GetChild(2).gameObject);
            Destroy(spawnPos.transform.GetChild(1).gameObject);
            Destroy(spawnPos.transform.GetChild(0).gameObject);
        }
        else if (childCount == 3)
        {
            Destroy(spawnPos.transform.GetChild(1).gameObject);
            Destroy(spawnPos.transform.GetChild(0).gameObject);
        }

        if (childCount == 2)
        {
            Destroy(spawnPos.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Only Bike and Rider items are stored as the chosen item; other types still raise change and
    /// close the popup.
    /// </summary>
    public void changeToNew()
    {
        if (Item.ItemType == StoreItem.Type.Bike)
        {
            PersistenceEngine.Instance.ChosenItem = Item.Name;
        }
        
        if (Item.ItemType == StoreItem.Type.Rider)
        {
            PersistenceEngine.Instance.ChosenRider = Item.Name;
        }
        
        change();
        PopUP.SetActive(false);
        Destroy(spawned);
        UnlockText.text = string.Empty;
    }



    public void closePopUp()
    {
        PopUP.SetActive(false);
        Destroy(spawned);
        UnlockText.text = string.Empty;
    }
}
