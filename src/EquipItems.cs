/*
 * On start, turns each configured item ID into a game item with a random quality and level, and
 * equips it on this object's InvEquipment, adding that component if absent.
 */
using System;
using UnityEngine;
[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;
	
	private void Start()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment invEquipment = GetComponent<InvEquipment>();
			if (invEquipment == null)
			{
				invEquipment = gameObject.AddComponent<InvEquipment>();
			}
			for (int i = 0, imax = itemIDs.Length; i < imax; i++)
			{
				int itemID = itemIDs[i];
				InvBaseItem invBaseItem = InvDatabase.FindByID(itemID);
				if (invBaseItem != null)
				{
					InvGameItem invGameItem = new InvGameItem(itemID, invBaseItem);
					// Random.Range is exclusive for ints, so quality is drawn from 0 to 11.
					invGameItem.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, 12);
					invGameItem.itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel);
					invEquipment.Equip(invGameItem);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + itemID);
				}
			}
		}
		// This runs even when itemIDs is null or empty, so the component always removes itself
		// after its first Start.
		Destroy(this);
	}
}
