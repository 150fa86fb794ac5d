/*
 * Builds the store's two item grids, bikes and riders, from their StoreItem arrays when it wakes.
 * Each item gets a saved record in PersistenceEngine the first time its ID is seen, then a GUI
 * entry initialized from it. UpdateStore and UpdateStore2 refresh one grid's visuals and switch
 * which scroll view and tab underline is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreController : MonoSingleton<StoreController>
{
    #region Serializables
    /// <summary>
    /// Bicicletas y ropa
    /// </summary>
    [SerializeField] private StoreItem[] _items;
    [SerializeField] private StoreItem[] _items2;

    [SerializeField] private GameObject _guiItemPrefab;

    [SerializeField] private Transform _itemsParent;
    [SerializeField] private Transform _itemsParent2;

    [SerializeField] private GameObject _bikesScroll;
    [SerializeField] private GameObject _ridersScroll;
    [SerializeField] private GameObject _bikesUnderline;
    [SerializeField] private GameObject _ridersUnderline;
    #endregion

    public StoreItem[] Items { get { return _items; } }
    public StoreItem[] Items2 { get { return _items2; } }

    protected override void Awake()
    {
        base.Awake();

        ProcessStoreItems(_items, _itemsParent);
        ProcessStoreItems(_items2, _itemsParent2);
    }

    void ProcessStoreItems(StoreItem[] items, Transform parent)
    {
        // Sorting requires StoreItem to be comparable; the sorted order is also the child order
        // UpdateStore relies on.
        System.Array.Sort(items);

        Dictionary<string, StoreItemData> storeItems = PersistenceEngine.Instance.StoreItems;

        for (int x = 0; x < items.Length; x++)
        {
            // Only unseen IDs get a record seeded from the asset's defaults; saved lock state and
            // counters are left as stored.
            if (!storeItems.ContainsKey(items[x].ID))
            {
                StoreItemData item;
                item = new StoreItemData();
                item.RVCounter = items[x].RVCounter;
                item.Locked = items[x].Locked;
                storeItems.Add(items[x].ID, item);
            }

            PersistenceEngine.Instance.StoreItems = storeItems;

            GameObject storeItem = Instantiate(_guiItemPrefab);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position.
            storeItem.transform.SetParent(parent, false);
            storeItem.GetComponent<StoreItemController>().Initialize(items[x]);
        }
    }

    void UpdateStore(StoreItem[] items, Transform parent)
    {
        for (int x = 0; x < items.Length; x++)
        {
            // Assumes child x is the entry created for item x, which holds because Awake adds them
            // in the same sorted order.
            parent.GetChild(x).GetComponent<StoreItemController>().UpdateVisuals();
        }
    }

    public void UpdateStore()
    {
        UpdateStore(_items, _itemsParent);
        _bikesScroll.SetActive(true);
        _ridersScroll.SetActive(false);
        _bikesUnderline.SetActive(true);
        _ridersUnderline.SetActive(false);
    }

    public void UpdateStore2()
    {
        UpdateStore(_items2, _itemsParent2);
        _bikesScroll.SetActive(false);
        _ridersScroll.SetActive(true);
        _bikesUnderline.SetActive(false);
        _ridersUnderline.SetActive(true);
    }
}
