/*
 * Builds an ID-keyed lookup of the serialized store items each time the asset is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Store Item List", menuName = "Store Item List", order = 1)]
public class StoreItemList : ScriptableObject
{
	[SerializeField] private List<StoreItem> StoreItems;
    private Dictionary<string, StoreItem> _itemList;
	public Dictionary<string, StoreItem> ItemList { get { return _itemList; } }

	private void OnEnable()
	{
		_itemList = new Dictionary<string, StoreItem>();

		foreach (StoreItem item in StoreItems)
		{
			// Dictionary.Add throws on a duplicate or null key, so every item needs a unique,
			// non-null ID.
			_itemList.Add(item.ID, item);
		}
	}
}
