/*
 * Tests monster spawning and the tutorial task chain by building scenes with Host.Build or World,
 * moving time with Host.Run (seconds) or Host.Frames, and asserting on the objects found
 * afterwards. Private fields are set with Host.Set before time moves, so each component runs with
 * the test's values. The same flow serves all three tests: build a scene, set its inputs, advance
 * time, then check what exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using T = Inventar.GOTypes;

public class SpawnAndTutorialTests : GameTest
{
	[Fact]
	public void ZombiesSpawnOutOfSightAndFarOnesAreRemoved()
	{
		GameObject player = null;
		WorldMonsterGenerator gen = null;
		Host.Build(() => {
			Content.Assets();
			Content.Floor();
			Content.Camera(Vector3.zero);
			player = Make<Transform>("Player", Vector3.zero).gameObject;
			player.tag = "Player";
			Make<BoxCollider>("Wall", new Vector3(0, 1, 5)).size = new Vector3(4, 4, 0.2f);
			gen = Make<WorldMonsterGenerator>("Generator", Vector3.zero);
			Host.Set(gen, "delay", 1f);
			Host.Set(gen, "maxCount", 2f);
			// The wall at z=5 blocks sight. The assertions expect zombies only at the (0,1,-10)
			// and (0,1,10) markers, placed at y=0, and every marker gone from under the generator.
			foreach (Vector3 p in new[] { new Vector3(0, 1, -3), new Vector3(0, 1, -25), new Vector3(8, 1, 10), new Vector3(0, 1, -10), new Vector3(0, 1, 10), new Vector3(3, 1, -12) })
				Content.Make("Marker", gen.transform, p);
		});
		// The generator has a one-second delay, so 5.1 seconds allows several spawn attempts, and
		// maxCount 2 caps the result at two zombies.
		Host.Run(5.1f);
		CharLife[] zombies = Object.FindObjectsOfType<CharLife>();
		Assert.Equal(2, zombies.Length);
		Assert.Equal(new Vector3(0, 0, -10), zombies[0].transform.position);
		Assert.Equal(new Vector3(0, 0, 10), zombies[1].transform.position);
		Assert.Single(gen.GetComponentsInChildren<Transform>());

		// Moving the player 100 units away for 12 seconds is expected to remove every zombie.
		player.transform.position = new Vector3(0, 0, 100);
		Host.Run(12);
		Assert.Empty(Object.FindObjectsOfType<CharLife>());
	}

	[Fact]
	public void CreatureSpawnsNearThePlayerAndAgainAfterItDies()
	{
		Host.Build(() => {
			Content.Assets();
			Make<Transform>("Player", new Vector3(0, 0, 20)).gameObject.tag = "Player";
		});
		// The nest is made after Build and has Status 1 before any frame runs.
		Creature1Generator gen = Make<Creature1Generator>("Nest", Vector3.zero);
		gen.Status = 1;
		// At distance 20 nothing spawns. Moving the player to distance 10 gives exactly one
		// creature.
		Host.Frames(3);
		Assert.Empty(Object.FindObjectsOfType<CharLife>());
		GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 10);
		Host.Frames(3);
		CharLife first = Object.FindObjectOfType<CharLife>();
		Assert.Single(Object.FindObjectsOfType<CharLife>());
		// Two damage to the head kills the creature. Its replacement is expected between 9.9 and
		// 10.1 seconds later.
		System.Array.Find(first.GetComponentsInChildren<BodyPartDamage>(), p => p.name == "head").SetDamage(2, Vector3.zero);
		Host.Run(9.9f);
		Assert.Same(first, Object.FindObjectOfType<CharLife>());
		Host.Run(0.2f);
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// detect.
		Assert.True(first == null);
		Assert.Single(Object.FindObjectsOfType<CharLife>());
	}

	[Fact]
	public void TutorialTasksFillGiveWeaponsAndForceTheShotgun()
	{
		GameObject move = null, fire2 = null, fire1 = null;
		Image moveFill = null;
		// The tasks chain move, then Fire2, then Fire1 through _nextJob. The later two start
		// inactive, so only the move task runs at first.
		GameObject player = World(Vector3.zero, () => {
			Transform canvas = GameObject.FindObjectOfType<TargetActivePanel>().transform.parent;
			fire1 = Content.Make("Fire1Task", null, Vector3.zero, typeof(TutorialJobPressButton));
			Host.Set(fire1.GetComponent<TutorialJobPressButton>(), "_countPressedForComplited", 1);
			fire2 = Content.Make("Fire2Task", null, Vector3.zero, typeof(TutorialJobPressButton));
			Host.Set(fire2.GetComponent<TutorialJobPressButton>(), "_buttonName", "Fire2");
			Host.Set(fire2.GetComponent<TutorialJobPressButton>(), "_countPressedForComplited", 2);
			Host.Set(fire2.GetComponent<TutorialJobPressButton>(), "_nextJob", fire1.transform);
			Host.Set(fire2.GetComponent<TutorialJobPressButton>(), "_imageInicator", Content.Indicator("Fire2Fill", canvas).GetComponent<Image>());
			move = Content.Make("MoveTask", null, Vector3.zero, typeof(MoveAroundJob));
			Host.Set(move.GetComponent<MoveAroundJob>(), "_MoveByArrow", true);
			Host.Set(move.GetComponent<MoveAroundJob>(), "_lookAraund", false);
			Host.Set(move.GetComponent<MoveAroundJob>(), "_nextJob", fire2.transform);
			moveFill = Content.Indicator("MoveFill", canvas).GetComponent<Image>();
			Host.Set(move.GetComponent<MoveAroundJob>(), "_imageInicator", moveFill);
			fire2.SetActive(false);
			fire1.SetActive(false);
		});
		Inventar inv = player.GetComponent<Inventar>();
		// With Vertical held at 1, the fill reaches about 0.3 after one second and is green by 3.4
		// seconds. By 4.5 seconds the move task is destroyed, Fire2 is active, and all three guns
		// are in the inventory.
		Host.Axis("Vertical", 1);
		Host.Run(1);
		Assert.Equal(0.3f, moveFill.fillAmount, 2);
		Host.Run(2.4f);
		Assert.Equal(Color.green, moveFill.color);
		Assert.True(move != null);
		Host.Run(1.1f);
		Assert.True(move == null && fire2.activeSelf);
		Assert.True(inv.allObjects.ContainsKey(T.Gun) && inv.allObjects.ContainsKey(T.Shotgun) && inv.allObjects.ContainsKey(T.Machinegun));

		// Fire2 needs two presses, so the first shows a fill of 0.50. The second completes the
		// task, which activates Fire1 and leaves 100 shotgun ammo.
		Host.Press("Fire2");
		Assert.Contains("Fire2Fill fill 0.50", Host.Shown());
		Host.Press("Fire2");
		Host.Run(1.1f);
		Assert.True(fire1.activeSelf);
		Assert.Equal(100, inv.allObjects[T.Shotgun_Ammo]);

		// While this object exists the player is held on gun 2. One frame after it is destroyed
		// the gun number is 0.
		ForceSetWeaponShootgun force = Make<ForceSetWeaponShootgun>("Force", Vector3.zero);
		Host.Run(1.6f);
		Assert.Equal(2, player.GetComponent<HumAimatorController>().CurrentGunNum);
		Object.Destroy(force.gameObject);
		Host.Frames();
		Assert.Equal(0, player.GetComponent<HumAimatorController>().CurrentGunNum);
	}
}
