using System;
using UnityEngine;

/// <summary>
/// This script will randomly create an item with the specified ID when the scene loads.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// A null or empty list equips nothing. The component removes itself in every case.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Integer Random.Range excludes the upper bound, so qualities 0..11 are drawn. 12 must
			// match the number of Quality values.
			int itemQualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, itemQualityCount);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// The script no longer needs to be present
		Destroy(this);
	}
}
