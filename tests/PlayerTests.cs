/*
 * Drives the player and monster scripts through the host. It covers falling and landing with foot
 * IK, turning by input axes, and taking, firing and putting away a gun. It also covers body-part
 * damage ending in a ragdoll, and the life indicator, where death removes control. Tests set input
 * with Host.Axis, Host.Press and Host.Hold, and advance time with Host.Frames or Host.Run. They
 * then read positions, Animator parameters and layer or IK weights.
 */
using UnityEngine;
using Xunit;
using T = Inventar.GOTypes;

public class PlayerTests : GameTest
{
	[Fact]
	public void PlayerFallsLandsStandsAndTurns()
	{
		GameObject player = World(Vector3.up);
		Animator antr = player.GetComponent<Animator>();
		Host.Frames();
		Assert.Null(player.GetComponent<HumInitialaser>());
		Assert.NotNull(player.GetComponent<FootIKPosition>());
		// Starting one unit up, the player has dropped below 0.95 within 0.3 s with animator layer
		// 1 weighted in. The landing flag is not set yet.
		Host.Run(0.3f);
		Assert.True(player.transform.position.y < 0.95f);
		Assert.True(antr.GetLayerWeight(1) > 0);
		Assert.False(antr.GetBool("landing"));
		Host.Run(2);
		Assert.True(antr.GetBool("landing"));
		// After a further 3 s the player rests within 0.15 of the floor. Layer 1 weight is back to
		// 0 and the left foot IK weight is full.
		Host.Run(3);
		Assert.InRange(player.transform.position.y, 0, 0.15f);
		Assert.Equal(0, antr.GetLayerWeight(1), 3);
		Assert.Equal(1, antr.GetIKPositionWeight(AvatarIKGoal.LeftFoot));

		// Two frames of full Vertical input push the forward parameter past 0.9. Half a second of
		// Horizontal input then turns the yaw to between 45 and 135 degrees while the player stays
		// on the floor.
		Host.Axis("Vertical", 1);
		Host.Frames(2);
		Assert.True(antr.GetFloat("forward") > 0.9f);
		Host.Axis("Vertical", 0);
		Host.Axis("Horizontal", 1);
		Host.Run(0.5f);
		Assert.InRange(player.transform.eulerAngles.y, 45, 135);
		Assert.InRange(player.transform.position.y, 0, 0.15f);
	}

	[Fact]
	public void GunIsTakenFiredAndPutAway()
	{
		GameObject monster = null;
		GameObject player = World(Vector3.zero, () => monster = Content.Monster("Zombie"));
		// The monster stands 6 units ahead with a yaw of 180, facing the player.
		monster.transform.position = new Vector3(0, 0, 6);
		monster.transform.eulerAngles = new Vector3(0, 180, 0);
		Inventar inv = player.GetComponent<Inventar>();
		inv.AddObjects(T.Gun, 1);
		inv.AddObjects(T.Gun_Ammo, 10);
		Host.Frames(2);
		// Fire2 puts the gun in the right-hand bone and moves all 10 rounds of Gun_Ammo out of the
		// inventory into the gun.
		Host.Press("Fire2");
		WeaponGun gun = Object.FindObjectOfType<WeaponGun>();
		Assert.Same(player.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightHand), gun.transform.parent);
		Assert.Equal(10, gun.PatronesCount);
		Assert.False(inv.allObjects.ContainsKey(T.Gun_Ammo));

		// After 3 s, one Fire1 spends a round, brings the monster's lifes to 0 and raises the
		// muzzle's forward.y by more than 0.03.
		Host.Run(3);
		Transform muzzle = gun.GetComponentInChildren<WeaponBuletStartPoint>().transform;
		Vector3 aim = muzzle.forward;
		Host.Press("Fire1");
		Host.Frames();
		Assert.Equal(9, gun.PatronesCount);
		Assert.Equal(0, monster.GetComponent<CharLife>().lifes, 3);
		Assert.True(muzzle.forward.y > aim.y + 0.03f);

		// A BodyPartDamage crate 0.5 ahead at height 1.5 makes Fire1 set Kick instead of firing,
		// so the count stays at 9.
		BodyPartDamage near = Content.Make("Crate", null, new Vector3(0, 1.5f, 0.5f), typeof(BoxCollider), typeof(BodyPartDamage)).GetComponent<BodyPartDamage>();
		Host.Press("Fire1");
		Assert.True(player.GetComponent<Animator>().GetBool("Kick"));
		Assert.Equal(9, gun.PatronesCount);

		// A second Fire2 puts the gun away: the weapon is destroyed and its 9 remaining rounds
		// return to Gun_Ammo.
		Host.Press("Fire2");
		Host.Frames();
		Assert.True(gun == null);
		Assert.Equal(9, inv.allObjects[T.Gun_Ammo]);
	}

	[Fact]
	public void BodyPartsMultiplyDamageUntilTheMonsterDies()
	{
		GameObject monster = null;
		Host.Build(() => monster = Content.Monster("Zombie"));
		Host.Frames();
		BodyPartDamage Part(string name) => System.Array.Find(monster.GetComponentsInChildren<BodyPartDamage>(), p => p.name == name);
		CharLife life = monster.GetComponent<CharLife>();
		// One point each on head, chest and LeftHand leaves 2 lifes. The Animator is still enabled
		// and the hips stay kinematic.
		Part("head").SetDamage(1, Vector3.zero);
		Part("chest").SetDamage(1, Vector3.zero);
		Part("LeftHand").SetDamage(1, Vector3.zero);
		Assert.Equal(2, life.lifes, 3);
		Assert.True(monster.GetComponent<Animator>().enabled);
		Assert.True(Part("hips").GetComponent<Rigidbody>().isKinematic);

		// A chest hit with force (0, 0, 10) disables the Animator and makes the hips
		// non-kinematic. After a frame the chest moves at 10 along z, and a final head hit brings
		// lifes to 0.
		Part("chest").SetDamage(1, Vector3.forward * 10);
		Assert.False(monster.GetComponent<Animator>().enabled);
		Assert.False(Part("hips").GetComponent<Rigidbody>().isKinematic);
		Host.Frames();
		Assert.Equal(10, Part("chest").GetComponent<Rigidbody>().velocity.z, 3);
		Part("head").SetDamage(1, Vector3.zero);
		Assert.Equal(0, life.lifes, 3);
	}

	[Fact]
	public void PlayerLifeShowsOnTheIndicatorAndDeathRemovesControl()
	{
		GameObject player = World(Vector3.zero);
		Host.Frames(2);
		HumSimpleLife life = player.GetComponent<HumSimpleLife>();
		// The readings fit a full life of 5: (5 - 2) / 5 = 0.60 after the first hit, and (5 - 5) /
		// 5 = 0.00 after the further 3. The first hit also sets the Hit flag.
		life.AddDamage(2);
		Host.Frames();
		Assert.True(player.GetComponent<Animator>().GetBool("Hit"));
		Assert.Contains("Life fill 0.60", Host.Shown());

		// Death sets the Death flag, removes the controller, physics script and collider, disables
		// foot IK and destroys the HumSimpleLife itself.
		life.AddDamage(3);
		Host.Frames();
		Assert.True(player.GetComponent<Animator>().GetBool("Death"));
		Assert.Contains("Life fill 0.00", Host.Shown());
		Assert.Null(player.GetComponent<HumUserController>());
		Assert.Null(player.GetComponent<HumPhysic>());
		Assert.Null(player.GetComponent<Collider>());
		Assert.False(player.GetComponent<FootIKPosition>().enabled);
		Assert.True(life == null);
	}
}
