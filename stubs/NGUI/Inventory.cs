// Stand-ins for NGUI's inventory example classes (outside code), written from EquipItems.cs, their
// only caller: items are registered in the database, and Equip puts an item on the equipment.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public int id;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
}

public class InvGameItem
{
	/// <summary>Values 0 to 11, as EquipItems draws them.</summary>
	public enum Quality { }

	public readonly int itemID;
	public readonly InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem) { itemID = id; this.baseItem = baseItem; }
}

public static class InvDatabase
{
	public static readonly List<InvBaseItem> items = new List<InvBaseItem>();

	public static void Register(InvBaseItem item) { items.Add(item); }
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvBaseItem item in items) if (item.id == id) return item;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	public readonly List<InvGameItem> equipped = new List<InvGameItem>();

	/// <summary>Equips the item and returns nothing it replaced (every item has its own slot here).</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		equipped.Add(item);
		return null;
	}
}

public static class NGUITools
{
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max)
	{
		return min == max ? min : Random.Range(min, max + 1);
	}
}
