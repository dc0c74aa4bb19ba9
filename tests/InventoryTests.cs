/*
 * Checks the Inventar item store and the scripts around it. It covers counts set from an
 * InitInventar by id, adding and removing items, and icon lookup. It also covers the Fire3 list,
 * Fire3 while Fire2 is held adding items, the interaction panel offering the nearest object's
 * action, and pickups that remove themselves. Each test builds objects through Host.Build or Make
 * and advances time with Host.Frames or Host.Run. It then reads the visible UI texts with
 * Host.Shown and clicks them by label.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using T = Inventar.GOTypes;

public class InventoryTests : GameTest
{
	[Fact]
	public void CountsAddAndEmptyItemsDrop()
	{
		GameContentAsset asset = null;
		Inventar first = null, second = null;
		Host.Build(() => {
			asset = Content.Assets();
			first = Make<Inventar>("First", Vector3.zero);
			second = Make<Inventar>("Second", Vector3.zero);
			Host.Set(second, "_uniqID", 2);
			InitInventar init = Make<InitInventar>("Init", Vector3.zero);
			// The InitInventar targets inventory id 2, so after the first frame only Second holds
			// the two bombs. First keeps its default id and stays empty.
			Host.Set(init, "_inventarID", 2);
			Host.Set(init, "_objType", T.Bomb_with_a_clock);
			Host.Set(init, "_objCount", 2);
		});
		Host.Frames();
		Assert.Empty(first.allObjects);
		Assert.Equal(2, second.allObjects[T.Bomb_with_a_clock]);
		second.AddObjects(T.Gun_Ammo, 5);
		second.AddObjects(T.Gun_Ammo, 5);
		Assert.Equal(10, second.allObjects[T.Gun_Ammo]);
		// Taking 3 from a count of 2 goes below zero (2 - 3 = -1), and the entry is removed rather
		// than kept at zero or below.
		second.AddObjects(T.Bomb_with_a_clock, -3);
		Assert.False(second.allObjects.ContainsKey(T.Bomb_with_a_clock));
		Assert.Same(asset.iconSilverKey, Inventar.GetIcon(T.Silver_Key));
		Assert.Same(asset.iconBattery, Inventar.GetIcon(T.Charged_Battery));
		Assert.Null(Inventar.GetIcon(T.none));
	}

	[Fact]
	public void Fire3TogglesTheListAndFire2HeldAddsItems()
	{
		GameContentAsset asset = null;
		Inventar player = null;
		Host.Build(() => {
			asset = Content.Assets();
			player = Make<Inventar>("Player", Vector3.zero);
			player.gameObject.tag = "Player";
			Content.Ui();
		});
		player.AddObjects(T.Silver_Key, 1);
		Host.Frames();
		Assert.DoesNotContain("Silver_Key (1)", Host.Shown());
		Host.Press("Fire3");
		Assert.Contains("Silver_Key (1)", Host.Shown());
		Assert.Contains(Object.FindObjectsOfType<Image>(), i => i.sprite == asset.iconSilverKey);
		Host.Press("Fire3");
		Assert.DoesNotContain("Silver_Key (1)", Host.Shown());

		// With Fire2 held, one Fire3 press opens the list and also grants items: a second
		// Silver_Key, 1000 Gun_Ammo and a Machinegun.
		Host.Hold("Fire2");
		Host.Press("Fire3");
		Assert.Contains("Silver_Key (2)", Host.Shown());
		Assert.Contains("Gun_Ammo (1000)", Host.Shown());
		Assert.Equal(1, player.allObjects[T.Machinegun]);
	}

	[Fact]
	public void InteractionPanelOffersWhatTheNearestObjectAllows()
	{
		Inventar player = World(Vector3.zero, () => {
			GameObject door = Content.Make("Door", null, new Vector3(0, 0, 2), typeof(OpenDoor), typeof(BoxCollider));
			Host.Set(door.GetComponent<OpenDoor>(), "_nededObj", T.Silver_Key);
		}).GetComponent<Inventar>();
		// The door needs a Silver_Key the player does not yet hold, so after just over a second it
		// is not offered.
		Host.Run(1.1f);
		Assert.DoesNotContain("Door", Host.Shown());

		// The chest at distance 1 is nearer than the door at 2, so the panel lists the chest's
		// contents. Clicking an entry moves the whole stack of 2 to the player.
		Inventar chest = Make<Inventar>("Chest", new Vector3(0, 0, 1));
		chest.AddObjects(T.Silver_Key, 2);
		Host.Run(1.1f);
		Assert.Contains("Silver_Key (2)", Host.Shown());
		Assert.True(Host.Click("Silver_Key (2)"));
		Assert.Equal(2, player.allObjects[T.Silver_Key]);
		Assert.Empty(chest.allObjects);

		// With the chest gone, the door is the nearest object. The player now holds the key, so
		// Door is offered and clicking it opens the door.
		Object.Destroy(chest.gameObject);
		Host.Run(1.1f);
		Assert.Contains("Door", Host.Shown());
		Assert.DoesNotContain("Silver_Key (2)", Host.Shown());
		Host.Click("Door");
		Assert.True(Object.FindObjectOfType<OpenDoor>().isOpened);

		// The pickup is offered under its item name. Clicking it adds one bomb, and the pickup is
		// gone after the frame.
		Host.Set(Make<TakeObject>("Bomb", new Vector3(0, 0, 1)), "_uniqID", 4);
		Host.Run(1.1f);
		Assert.Contains("Bomb_with_a_clock", Host.Shown());
		Host.Click("Bomb_with_a_clock");
		Host.Frames();
		Assert.Equal(1, player.allObjects[T.Bomb_with_a_clock]);
		Assert.Null(Object.FindObjectOfType<TakeObject>());
	}

	[Fact]
	public void PickupAddsItsItemAndGoes()
	{
		Inventar inv = Make<Inventar>("Player", Vector3.zero);
		TakeObject pickup = Make<TakeObject>("Pickup", Vector3.zero);
		Host.Set(pickup, "count", 3);
		// Calling ActivateByInventar directly skips the panel. The pickup adds its count of 3 and
		// reads as null after the next frame.
		pickup.ActivateByInventar(inv);
		Host.Frames();
		Assert.Equal(3, inv.allObjects[T.Bomb_with_a_clock]);
		Assert.True(pickup == null);
	}
}
