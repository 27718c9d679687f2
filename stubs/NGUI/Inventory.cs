// Stand-in for NGUI's example inventory system (InvBaseItem, InvGameItem, InvDatabase, InvEquipment,
// UIItemStorage, UIItemSlot), written from the project's callers: databases of base items, items made from
// them, equipment slots that attach the item's prefab through InvAttachmentPoint, storage and click-to-swap slots.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The definition of an item, kept in an InvDatabase.</summary>
[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Boots,
		Trinket,
	}

	/// <summary>The item's ID within its database (the lower 16 bits of a full ID).</summary>
	public int id16;
	public string name = "";
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>The prefab shown on the character when the item is equipped.</summary>
	public GameObject attachment;
	public string iconName = "";
}

/// <summary>An item made from a base item, with its quality and level.</summary>
[Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary,
	}

	[SerializeField]
	int mBaseItemID;
	[SerializeField]
	InvBaseItem mBaseItem;

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	InvGameItem()
	{
	}

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	/// <summary>The base item given when made, or else the one the ID finds in the databases.</summary>
	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null)
				mBaseItem = InvDatabase.FindByID(mBaseItemID);
			return mBaseItem;
		}
	}

	public string name
	{
		get
		{
			InvBaseItem bi = baseItem;
			return bi == null ? null : quality + " " + bi.name;
		}
	}

	public override string ToString()
	{
		return name ?? "(no base item)";
	}
}

/// <summary>A scene component holding base items; every live database is in `list`.</summary>
public class InvDatabase : MonoBehaviour
{
	/// <summary>Picks the database in full IDs: the upper 16 bits of an ID are the databaseID.</summary>
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>The live databases, in the order their objects were made.</summary>
	public static InvDatabase[] list
	{
		get { return Host.Components<InvDatabase>(); }
	}

	/// <summary>The base item of a full ID: the upper 16 bits pick the database, the lower 16 the item's id16.</summary>
	public static InvBaseItem FindByID(int id32)
	{
		int dbID = (id32 >> 16) & 0xFFFF;
		int itemID = id32 & 0xFFFF;
		foreach (InvDatabase db in list)
		{
			if (db.databaseID != dbID || db.items == null)
				continue;
			foreach (InvBaseItem item in db.items)
			{
				if (item != null && item.id16 == itemID)
					return item;
			}
		}
		return null;
	}
}

/// <summary>
/// The items a character wears, one per slot. Equipping an item attaches its base item's prefab through the
/// InvAttachmentPoint children of the same slot.
/// </summary>
public class InvEquipment : MonoBehaviour
{
	const int SlotCount = (int)InvBaseItem.Slot.Trinket + 1;

	[SerializeField]
	InvGameItem[] mItems = new InvGameItem[SlotCount];

	/// <summary>Puts the item in its base item's slot and returns the item it displaced; an item without a slot comes back unchanged.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null)
			return null;
		InvBaseItem bi = item.baseItem;
		if (bi == null || bi.slot == InvBaseItem.Slot.None)
			return item;
		return Replace(bi.slot, item);
	}

	/// <summary>
	/// Puts the item (or null, to empty it) in the slot and returns the item that was there. An item that does
	/// not belong in the slot is refused: it comes back unchanged and nothing changes.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None || (int)slot < 0 || (int)slot >= SlotCount)
			return item;
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot))
			return item;
		EnsureSlots();
		InvGameItem previous = mItems[(int)slot];
		mItems[(int)slot] = item;

		GameObject prefab = item != null ? item.baseItem.attachment : null;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>(true))
		{
			if (point.slot == slot)
				point.Attach(prefab);
		}
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if ((int)slot < 0 || (int)slot >= SlotCount)
			return null;
		EnsureSlots();
		return mItems[(int)slot];
	}

	void EnsureSlots()
	{
		if (mItems == null)
			mItems = new InvGameItem[SlotCount];
		else if (mItems.Length < SlotCount)
			Array.Resize(ref mItems, SlotCount);
	}
}

/// <summary>A bag of item places, by index; the list grows as places are filled.</summary>
public class UIItemStorage : MonoBehaviour
{
	/// <summary>The number of places; Replace refuses an index at or past it. 0 or less means no limit.</summary>
	public int maxItemCount = 8;

	[SerializeField]
	List<InvGameItem> mItems = new List<InvGameItem>();

	public List<InvGameItem> items
	{
		get
		{
			if (mItems == null)
				mItems = new List<InvGameItem>();
			return mItems;
		}
	}

	/// <summary>The item at the index, null for an empty place or an index out of range.</summary>
	public InvGameItem GetItem(int slot)
	{
		return (slot >= 0 && slot < items.Count) ? items[slot] : null;
	}

	/// <summary>Puts the item in the place and returns the one that was there; an index out of range gives the item back.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || (maxItemCount > 0 && slot >= maxItemCount))
			return item;
		List<InvGameItem> list = items;
		while (list.Count <= slot)
			list.Add(null);
		InvGameItem previous = list[slot];
		list[slot] = item;
		return previous;
	}
}

/// <summary>
/// A UI slot showing one item. A click (NGUI's OnClick message) swaps the slot's item with the item held
/// by the pointer, which is shared by all slots.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item held by the pointer.</summary>
	protected static InvGameItem mDraggedItem;

	static UIItemSlot()
	{
		Host.Cleared += () => mDraggedItem = null;
	}

	/// <summary>Host-side: the item held by the pointer, which the next click on a slot puts there.</summary>
	public static InvGameItem heldItem
	{
		get { return mDraggedItem; }
		set { mDraggedItem = value; }
	}

	/// <summary>The sprite that shows the observed item's icon (the editor sets it); hidden while the place is empty.</summary>
	public UISprite icon;

	protected abstract InvGameItem observedItem { get; }

	/// <summary>Puts the item in the observed place and returns the one it displaced (or the item itself if refused).</summary>
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		mDraggedItem = Replace(mDraggedItem);
	}

	/// <summary>Shows the observed item each frame, as NGUI's slot does: its base item's icon, or nothing.</summary>
	void Update()
	{
		if (icon == null)
			return;
		InvGameItem item = observedItem;
		InvBaseItem bi = item != null ? item.baseItem : null;
		icon.enabled = bi != null;
		icon.spriteName = bi != null ? bi.iconName : "";
	}
}
