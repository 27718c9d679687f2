using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attach this script to a button to randomly create an item whenever the mouse clicks it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Only use items from the first database
		List<InvBaseItem> baseItems = InvDatabase.list[0].items;
		// An empty first database equips nothing.
		if (baseItems.Count == 0) return;

		// Integer Random.Range excludes the upper bound, giving qualities 0..11 and valid list
		// indices.
		int itemQualityCount = 12;
		int baseItemID = UnityEngine.Random.Range(0, baseItems.Count);
		InvBaseItem baseItem = baseItems[baseItemID];
		InvGameItem item = new InvGameItem(baseItemID, baseItem);
		item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, itemQualityCount);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
