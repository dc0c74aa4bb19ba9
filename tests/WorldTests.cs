/*
 * Tests the world's interactive objects (key doors, door groups, a fuel generator, a bomb gate, a
 * cut-scene door and quest progress). Each is built from bare GameObjects with Make or
 * Content.Make and wired with Host.Set. They are then driven through CheckActivateByInventar and
 * ActivateByInventar or by letting time pass. Status values and inventory counts in allObjects are
 * the main signals checked.
 */
using UnityEngine;
using Xunit;
using T = Inventar.GOTypes;

public class WorldTests : GameTest
{
	/// <summary>
	/// Adds a BoxCollider next to the requested component and returns the component. The door tests
	/// read Collider.enabled, so a collider must exist.
	/// </summary>
	static T2 WithCollider<T2>(string name, Vector3 position) where T2 : Component =>
		Content.Make(name, null, position, typeof(T2), typeof(BoxCollider)).GetComponent<T2>();

	[Fact]
	public void KeyDoorNeedsItsItemAndSwingsOpenAndShut()
	{
		OpenDoor door = WithCollider<OpenDoor>("Door", Vector3.zero);
		// This door requires a Silver_Key. Without one, the check fails and activation leaves the
		// door closed.
		Host.Set(door, "_nededObj", T.Silver_Key);
		Inventar inv = Make<Inventar>("Player", Vector3.zero);
		Host.Frames();
		Assert.False(door.CheckActivateByInventar(inv));
		door.ActivateByInventar(inv);
		Assert.False(door.isOpened);

		inv.AddObjects(T.Silver_Key, 1);
		Assert.True(door.CheckActivateByInventar(inv));
		door.ActivateByInventar(inv);
		// Halfway through opening, at 0.5 s, the collider is off and y lies between 300 and 340.
		// At 1.1 s the door rests at 260 with the collider on again.
		Assert.Equal(1, door.Status);
		Host.Run(0.5f);
		Assert.False(door.GetComponent<Collider>().enabled);
		Assert.InRange(door.transform.eulerAngles.y, 300, 340);
		Host.Run(0.6f);
		Assert.Equal(260, door.transform.eulerAngles.y, 2);
		Assert.True(door.GetComponent<Collider>().enabled);
		// A second activation closes the door and sets Status 2. The key is not used up, so its
		// count stays 1.
		door.ActivateByInventar(inv);
		Host.Run(1.1f);
		Assert.Equal(2, door.Status);
		Assert.Equal(1, inv.allObjects[T.Silver_Key]);
		// eulerAngles reports values in [0, 360), so a closed door can read just under 360 instead
		// of 0.
		Assert.True(door.transform.eulerAngles.y < 0.01f || door.transform.eulerAngles.y > 359.99f);
	}

	[Fact]
	public void DoorGroupTogglesAllDoorsThroughTheHelperAndOnATimer()
	{
		var doors = new[] { WithCollider<InterfaceDoorOpen>("A", Vector3.zero), WithCollider<InterfaceDoorOpen>("B", Vector3.one) };
		foreach (InterfaceDoorOpen d in doors) Host.Set(d, "_openAngle", new Vector3(0, 90, 0));
		ButtonManipulateDoorMassive group = Make<ButtonManipulateDoorMassive>("Group", Vector3.zero);
		Host.Set(group, "_doors", doors);
		ButtonManipulateDoorMassiveHelper helper = Make<ButtonManipulateDoorMassiveHelper>("Helper", Vector3.zero);
		Host.Set(helper, "_doors", group);
		Host.Frames();

		// The helper forwards activation to the group, and a null inventory is accepted. After 1.1
		// s the group has Status 1 and both doors are at 90.
		helper.ActivateByInventar(null);
		Host.Run(1.1f);
		Assert.Equal(1, group.Status);
		Assert.All(doors, d => Assert.Equal(90, d.transform.localEulerAngles.y, 2));
		// Toggling the group again sets Status 0, and the doors report closed at once.
		group.ActivateByInventar(null);
		Assert.Equal(0, group.Status);
		Assert.All(doors, d => Assert.False(d.Opened));

		// The timer opens the group on its first frame, holds it open through 10.9 s and closes it
		// by 11.1 s.
		Make<ManipulateDoors>("Timer", Vector3.zero);
		Host.Frames();
		Assert.Equal(1, group.Status);
		Host.Run(10.9f);
		Assert.Equal(1, group.Status);
		Host.Run(0.2f);
		Assert.Equal(0, group.Status);
	}

	[Fact]
	public void GeneratorTakesFuelThenChargesBatteries()
	{
		GameContentAsset asset = null;
		Host.Build(() => asset = Content.Assets());
		GeneratorInteractiveObject gen = Make<GeneratorInteractiveObject>("Generator", Vector3.zero);
		Inventar inv = Make<Inventar>("Player", Vector3.zero);
		inv.AddObjects(T.Flat_Battery, 2);
		// Without fuel the generator shows "Need Fuel" with the jerrycan icon, and activating it
		// leaves Status 0.
		Assert.Equal("Need Fuel", gen.GetName());
		Assert.Same(asset.iconJerrycan, gen.GetIcon());
		gen.ActivateByInventar(inv);
		Assert.Equal(0, gen.Status);

		// The single fuel can is used up and its key removed from allObjects. The generator then
		// shows "Charge" with the battery icon.
		inv.AddObjects(T.Can_With_Fuel, 1);
		gen.ActivateByInventar(inv);
		Assert.Equal(1, gen.Status);
		Assert.False(inv.allObjects.ContainsKey(T.Can_With_Fuel));
		Assert.Equal("Charge", gen.GetName());
		Assert.Same(asset.iconBattery, gen.GetIcon());
		// One activation turns one of the two flat batteries into one charged battery.
		gen.ActivateByInventar(inv);
		Assert.Equal(1, inv.allObjects[T.Flat_Battery]);
		Assert.Equal(1, inv.allObjects[T.Charged_Battery]);
	}

	[Fact]
	public void BombBlowsTheGateTenSecondsAfterItIsPlaced()
	{
		GameObject explosion = Host.Asset(Content.Make("Explosion", null, Vector3.zero, typeof(ParticleSystem)));
		GameObject gate = Content.Make("Gate", null, Vector3.zero, typeof(DestroyGateByBomb), typeof(MeshRenderer), typeof(MeshCollider), typeof(MeshFilter));
		DestroyGateByBomb bomb = gate.GetComponent<DestroyGateByBomb>();
		GameObject opened = Make<Transform>("Passage", Vector3.zero).gameObject, placed = Make<Transform>("Bomb", Vector3.zero).gameObject;
		opened.SetActive(false);
		placed.SetActive(false);
		Host.Set(bomb, "_activateObjByDetonate", opened.transform);
		Host.Set(bomb, "_bomb", placed.transform);
		Host.Set(bomb, "_explosion", explosion.transform);
		Inventar inv = Make<Inventar>("Player", Vector3.zero);
		// Two bombs are added. Placing one leaves one, yet the check fails afterwards because the
		// gate already has a bomb.
		inv.AddObjects(T.Bomb_with_a_clock, 2);

		Assert.True(bomb.CheckActivateByInventar(inv));
		bomb.ActivateByInventar(inv);
		Assert.Equal(1, inv.allObjects[T.Bomb_with_a_clock]);
		Assert.True(placed.activeSelf);
		Assert.False(bomb.CheckActivateByInventar(inv));
		// Detonation falls between 9.9 and 10.1 s. Status becomes 2, the passage shows, the bomb
		// hides, the gate loses its renderer and collider, and the explosion appears at (0, 1.5,
		// 0).
		Host.Run(9.9f);
		Assert.Equal(1, bomb.Status);
		Host.Run(0.2f);
		Assert.Equal(2, bomb.Status);
		Assert.True(opened.activeSelf && !placed.activeSelf);
		Assert.Null(gate.GetComponent<MeshRenderer>());
		Assert.Null(gate.GetComponent<MeshCollider>());
		Assert.Equal(new Vector3(0, 1.5f, 0), Object.FindObjectOfType<ParticleSystem>().transform.position);
	}

	[Fact]
	public void OpeningTheDoorPlaysCutScenesThatHideAndRestoreThePlayer()
	{
		GameObject controller = null, spot = null, first = null, last = null;
		InterfaceDoorOpen door = null;
		InteractiveObject next = null;
		GameObject player = World(Vector3.zero, () => {
			controller = Content.Make("Controller", null, Vector3.zero);
			controller.tag = "GameController";
			spot = Content.Make("Spot", null, new Vector3(5, 0, 5));
			door = WithCollider<InterfaceDoorOpen>("Door", Vector3.zero);
			next = Make<InteractiveObject>("Next", Vector3.zero);
			// Final lives 2 seconds. Intro moves the player to the spot at (5,0,5) and chains to
			// Final.
			last = Host.Asset(Content.Make("Final", null, Vector3.zero, typeof(TutorialFinal), typeof(CatSceneCamera), typeof(CatSceneLifeTime)));
			Host.Set(last.GetComponent<CatSceneLifeTime>(), "_lifeTime", 2f);
			first = Host.Asset(Content.Make("Intro", null, Vector3.zero, typeof(CatSceneCamera), typeof(CatSceneLifeTime)));
			Host.Set(first.GetComponent<CatSceneCamera>(), "_newPlayerPos", spot.transform);
			Host.Set(first.GetComponent<CatSceneLifeTime>(), "_nextScene", last.transform);
			CatSceneShower shower = Make<CatSceneShower>("Shower", Vector3.zero);
			Host.Set(shower, "_catScene", first.transform);
			Host.Set(shower, "_door", door);
			Host.Set(shower, "_interactiveObject", next);
			Host.Set(shower, "_interactiveObjectStatus", 5);
		});
		Host.Frames(2);
		player.GetComponent<Inventar>().AddObjects(T.Gun, 1);
		player.GetComponent<HumAimatorController>().TakeGun(1);
		Assert.Null(Object.FindObjectOfType<CatSceneCamera>());

		// Opening the door starts the intro within two frames and sets the next object's Status to
		// 5. It also leaves no main camera and hides the player and the GameController object.
		door.Opened = true;
		Host.Frames(2);
		Assert.NotNull(Object.FindObjectOfType<CatSceneCamera>());
		Assert.Equal(5, next.Status);
		Assert.True(Camera.main == null && !player.activeSelf && !controller.activeSelf);

		// Cancel skips the intro. It moves the player, spawns Final, resets the gun to 0 and
		// empties the inventory. The player stays hidden until Final's 2 seconds end, and then the
		// camera, player and controller return.
		Host.Press("Cancel");
		Host.Frames();
		Assert.Equal(new Vector3(5, 0, 5), player.transform.position);
		Assert.Contains(Object.FindObjectsOfType<CatSceneLifeTime>(), c => c.name == "Final(Clone)");
		Assert.Equal(0, player.GetComponent<HumAimatorController>().CurrentGunNum);
		Assert.Empty(player.GetComponent<Inventar>().allObjects);
		Assert.False(player.activeSelf);
		Host.Run(2);
		Assert.True(Camera.main != null && player.activeSelf && controller.activeSelf);
		Assert.Null(Object.FindObjectOfType<CatSceneCamera>());
	}

	[Fact]
	public void QuestProgressIsSetAdvancedAndSpawnsOnce()
	{
		GameObject prize = Host.Asset(Content.Make("Prize", null, Vector3.zero, typeof(AudioSource)));
		// With onDestroy off, Start sets progress to 1 within 1.2 s. The generator targets 2, so
		// no prize exists yet.
		Host.Set(Make<SetGameProgress>("Start", Vector3.zero), "onDestroy", false);
		SetGameProgress onDestroy = Make<SetGameProgress>("End", Vector3.zero);
		Host.Set(onDestroy, "volue", 7);
		Inventar player = Make<Inventar>("Player", Vector3.zero);
		player.gameObject.tag = "Player";
		Make<SetGameProgressByInventarItem>("ByKey", Vector3.zero);
		GenerateObjByGameProgress generator = Make<GenerateObjByGameProgress>("Generator", Vector3.zero);
		Host.Set(generator, "targetProgress", 2);
		Host.Set(generator, "_limitProgress", 3);
		Host.Set(generator, "objPerfub", prize.transform);
		Host.Run(1.2f);
		Assert.Equal(1, GameProgress.MainQuest);
		Assert.Empty(Object.FindObjectsOfType<AudioSource>());

		// Gaining a Silver_Key raises progress to 2. Within 5.2 s the generator spawns exactly one
		// prize and destroys itself.
		player.AddObjects(T.Silver_Key, 1);
		Host.Run(1.2f);
		Assert.Equal(2, GameProgress.MainQuest);
		Host.Run(5.2f);
		Assert.Single(Object.FindObjectsOfType<AudioSource>());
		Assert.True(generator == null);

		// End writes its value of 7 only when it is destroyed.
		Object.Destroy(onDestroy.gameObject);
		Host.Frames();
		Assert.Equal(7, GameProgress.MainQuest);
	}
}
