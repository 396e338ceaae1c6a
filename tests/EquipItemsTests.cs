/*
 * Checks that EquipItems equips each registered item ID, warns once about an unknown one, and
 * removes itself after one frame.
 */
using UnityEngine;
using Xunit;

public class EquipItemsTests : GameTest
{
	[Fact]
	public void KnownItemsAreEquippedAndTheScriptRemovesItself()
	{
		InvDatabase.Register(new InvBaseItem { id = 1, minItemLevel = 2, maxItemLevel = 5 });
		// Its minimum and maximum level are both 7, so its level must be exactly 7, while item 1
		// may land anywhere from 2 to 5.
		InvDatabase.Register(new InvBaseItem { id = 2, minItemLevel = 7, maxItemLevel = 7 });
		GameObject hero = new GameObject("Hero");
		hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 99, 2 };
		Engine.Frame();
		InvEquipment equipment = hero.GetComponent<InvEquipment>();
		Assert.Equal(2, equipment.equipped.Count);
		Assert.InRange(equipment.equipped[0].itemLevel, 2, 5);
		Assert.Equal(7, equipment.equipped[1].itemLevel);
		Assert.All(equipment.equipped, item => Assert.InRange((int)item.quality, 0, 11));
		Assert.Single(Debug.logs.FindAll(l => l.StartsWith("Warning: Can't resolve the item ID of 99")));
		Assert.Null(hero.GetComponent<EquipItems>());
	}
}
