// The game's content as the start builds it, since the Unity scenes and art are not here: the
// GameObjectsAsset with blank placeholder prefabs, humanoids over a bone chain, UI panels and one
// small scene. Run it inside Host.Build, which wakes the objects once they are all made.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Content
{
	public static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Prefab(string name, params Type[] components) => Host.Asset(Make(name, null, Vector3.zero, components));

	static GameObject Gun(string name, Inventar.GOTypes ammo, float coneAngle, bool automatic)
	{
		GameObject gun = Prefab(name, typeof(WeaponGun));
		Host.Set(gun.GetComponent<WeaponGun>(), "_ammoType", ammo);
		gun.GetComponent<WeaponGun>().coneAngle = coneAngle;
		gun.GetComponent<WeaponGun>().automatic = automatic;
		Make("Muzzle", gun.transform, Vector3.forward * 0.3f, typeof(WeaponBuletStartPoint));
		return gun;
	}

	/// <summary>Registers GameObjectsAsset, the content that GameContentAsset.Instance loads.</summary>
	public static GameContentAsset Assets()
	{
		var asset = ScriptableObject.CreateInstance<GameContentAsset>();
		asset.gunTypePistolet = Gun("Pistol", Inventar.GOTypes.Gun_Ammo, 0, false);
		asset.gunTypeShotgun = Gun("Shotgun", Inventar.GOTypes.Shotgun_Ammo, 2.5f, false);
		asset.gunTypeAutomat = Gun("Automat", Inventar.GOTypes.Machinegun_Ammo, 0.5f, true);
		asset.gunBulletType1 = Prefab("Bullet");
		asset.effectParticleTrasser = Prefab("Trasser", typeof(ParticleSystem));
		asset.effectParticleSparks = Prefab("Sparks", typeof(ParticleSystem));
		asset.effectParticleSparksGround = Prefab("SparksGround", typeof(ParticleSystem));
		asset.effectAudioPistolShoot = Prefab("PistolShoot", typeof(AudioSource));
		asset.effectStaticFireFlash = Prefab("FireFlash");
		asset.effectDamagePointModel = Prefab("DamagePoint");
		asset.effectOldParticleBloodSplash = Prefab("BloodSplash", typeof(ParticleSystem));
		asset.monsterZombie = Host.Asset(Monster("Zombie"));
		asset.monsterCreature1 = Host.Asset(Monster("Creature1"));
		asset.uiModalWindow = Prefab("ModalWindow", typeof(DZModalWindow));
		foreach (var f in typeof(GameContentAsset).GetFields())
			if (f.FieldType == typeof(Sprite)) f.SetValue(asset, new Sprite { name = f.Name });
		Host.Register("GameObjectsAsset", asset);
		return asset;
	}

	/// <summary>A humanoid Animator over a bone chain named like HumanBodyBones; feet 0.1 above the pivot.</summary>
	public static GameObject Humanoid(string name, Vector3 position)
	{
		GameObject body = Make(name, null, position, typeof(Animator));
		body.GetComponent<Animator>().avatar = new Avatar { isHuman = true };
		Transform hips = Make("hips", body.transform, Vector3.up * 1f).transform;
		Transform spine = Make("spine", hips, Vector3.up * 0.1f).transform;
		Transform chest = Make("chest", spine, Vector3.up * 0.3f).transform;
		Make("head", Make("neck", chest, Vector3.up * 0.3f).transform, Vector3.up * 0.1f);
		Make("LeftHand", Make("LeftShoulder", chest, new Vector3(-0.2f, 0.2f, 0)).transform, new Vector3(-0.2f, -0.2f, 0.3f));
		Make("RightHand", Make("RightShoulder", chest, new Vector3(0.2f, 0.2f, 0)).transform, new Vector3(0.2f, -0.2f, 0.3f));
		Make("LeftFoot", hips, new Vector3(-0.1f, -0.9f, 0));
		Make("RightFoot", hips, new Vector3(0.1f, -0.9f, 0));
		return body;
	}

	/// <summary>A humanoid with CharLife; hips, chest, head and left hand are damageable body parts.</summary>
	public static GameObject Monster(string name)
	{
		GameObject monster = Humanoid(name, Vector3.zero);
		monster.AddComponent<CharLife>();
		foreach (Transform part in monster.GetComponentsInChildren<Transform>())
			if (part.name == "hips" || part.name == "chest" || part.name == "head" || part.name == "LeftHand") {
				part.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
				part.gameObject.AddComponent<Rigidbody>().isKinematic = true;
				part.gameObject.AddComponent<BodyPartDamage>();
			}
		return monster;
	}

	/// <summary>The player as the scene holds it: HumInitialaser adds the rest when it starts.</summary>
	public static GameObject Player(Vector3 position)
	{
		GameObject player = Humanoid("Player", position);
		player.tag = "Player";
		Host.Set(player.AddComponent<Inventar>(), "_uniqID", 1);
		player.AddComponent<HumInitialaser>();
		return player;
	}

	public static GameObject Camera(Vector3 position)
	{
		GameObject rig = Make("CameraRig", null, position);
		Make("MainCamera", rig.transform, new Vector3(0, 1.6f, -3), typeof(UnityEngine.Camera)).tag = "MainCamera";
		return rig;
	}

	public static GameObject Floor()
	{
		GameObject floor = Make("Floor", null, Vector3.down * 0.5f, typeof(BoxCollider));
		floor.GetComponent<BoxCollider>().size = new Vector3(40, 1, 40);
		return floor;
	}

	/// <summary>A UI button: Button and Image, its label in a child Text.</summary>
	public static GameObject UiButton(string name, Transform parent, string label)
	{
		GameObject button = Make(name, parent, Vector3.zero, typeof(Button), typeof(Image));
		Make("Label", button.transform, Vector3.zero, typeof(Text)).GetComponent<Text>().text = label;
		return button;
	}

	public static GameObject Indicator(string name, Transform parent)
	{
		GameObject image = Make(name, parent, Vector3.zero, typeof(Image));
		image.GetComponent<Image>().type = Image.Type.Filled;
		return image;
	}

	/// <summary>The UI panels the scripts look up, under one canvas.</summary>
	public static Transform Ui()
	{
		Transform canvas = Make("Canvas", null, Vector3.zero).transform;
		GameObject actions = Make("TargetActivePanel", canvas, Vector3.zero, typeof(TargetActivePanel));
		Host.Set(actions.GetComponent<TargetActivePanel>(), "_baseButton", UiButton("ActionButton", actions.transform, "").transform);
		GameObject inventar = Make("InventarPanel", canvas, Vector3.zero, typeof(PanelPlayerInventar));
		GameObject panel = Make("Panel", inventar.transform, Vector3.zero);
		Host.Set(inventar.GetComponent<PanelPlayerInventar>(), "_panel", panel);
		Host.Set(inventar.GetComponent<PanelPlayerInventar>(), "_baseButton", UiButton("ItemButton", panel.transform, "").transform);
		Indicator("Life", canvas).AddComponent<PlayerLifeIndicator>();
		UiButton("ClearSaves", canvas, "Clear saves").AddComponent<BtnClearAllSave>();
		return canvas;
	}

	/// <summary>
	/// The start's scene: floor, camera, player, UI, ads, the saver, a tutorial task (move the stick;
	/// when done it hands out a gun and saves), a key pickup and a door that needs the key.
	/// </summary>
	public static void Scene()
	{
		Assets();
		Floor();
		Camera(Vector3.zero);
		Player(Vector3.zero);
		Transform canvas = Ui();
		Make("Ads", null, Vector3.zero, typeof(DZADSController));
		Make("Saver", null, Vector3.zero, typeof(TestSaver));
		GameObject task = Make("MoveTask", null, Vector3.zero, typeof(MoveAroundJob), typeof(TutorialAddWeapon));
		Host.Set(task.GetComponent<MoveAroundJob>(), "_MoveByArrow", true);
		Host.Set(task.GetComponent<MoveAroundJob>(), "_lookAraund", false);
		Host.Set(task.GetComponent<MoveAroundJob>(), "_imageInicator", Indicator("MoveProgress", canvas).GetComponent<Image>());
		GameObject key = Make("SilverKey", null, new Vector3(0, 0, 1.5f), typeof(TakeObject));
		Host.Set(key.GetComponent<TakeObject>(), "_goType", Inventar.GOTypes.Silver_Key);
		Host.Set(key.GetComponent<TakeObject>(), "_uniqID", 3);
		GameObject door = Make("Door", null, new Vector3(0.8f, 0, 2.5f), typeof(OpenDoor), typeof(BoxCollider));
		Host.Set(door.GetComponent<OpenDoor>(), "_nededObj", Inventar.GOTypes.Silver_Key);
		Host.Set(door.GetComponent<OpenDoor>(), "_uniqID", 2);
		door.GetComponent<BoxCollider>().center = Vector3.up;
		door.GetComponent<BoxCollider>().size = new Vector3(1, 2, 0.1f);
	}
}
