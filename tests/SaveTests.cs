/*
 * Checks GameProgress saving and loading through the save scripts. Destroying a TutorialAddWeapon
 * writes a slot file, while its removal by a scene load writes nothing. A TestSaver restores slot
 * 0, the player's pose is restored only once MainQuest is above 0, and per-object flags are stored
 * and read back. The clear-saves button is tested with its modal confirmation. Files land in the
 * per-test data folder, and SaveScene builds one layout so that saved ids, counts and statuses can
 * be checked by value.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	/// <summary>
	/// The slot file that both tutorial tests look at: the first deserializes it, and the unload
	/// test expects it not to exist.
	/// </summary>
	string SlotFile => Path.Combine(dataPath, "saveSlot1.0_0");

	/// <summary>Player at (1, 0, 2) holding a Gun, another Inventar, a door, and a far LOD child with an InteractiveObject.</summary>
	static GameObject[] SaveScene(bool withSaver)
	{
		GameObject chest = null, door = null, far = null;
		GameObject player = World(new Vector3(1, 0, 2), () => {
			chest = Content.Make("Chest", null, new Vector3(5, 0, 0), typeof(Inventar));
			Host.Set(chest.GetComponent<Inventar>(), "_uniqID", 5);
			door = Content.Make("Door", null, new Vector3(0, 0, 5), typeof(OpenDoor), typeof(BoxCollider));
			Host.Set(door.GetComponent<OpenDoor>(), "_uniqID", 2);
			// The far child sits 100 units away under the LOD object, and the first test expects
			// it inactive until the save.
			GameObject lod = Content.Make("Lod", null, Vector3.zero, typeof(DZLodSystem));
			far = Content.Make("Far", lod.transform, new Vector3(100, 0, 0), typeof(InteractiveObject));
			Host.Set(far.GetComponent<InteractiveObject>(), "_uniqID", 7);
			if (withSaver) Content.Make("Saver", null, Vector3.zero, typeof(TestSaver));
		});
		return new[] { player, chest, door, far };
	}

	[Fact]
	public void DestroyingTutorialAddWeaponSavesSlot0()
	{
		GameObject[] s = SaveScene(false);
		Inventar inv = s[0].GetComponent<Inventar>();
		inv.AddObjects(Inventar.GOTypes.Gun, 1);
		inv.AddObjects(Inventar.GOTypes.Gun_Ammo, 10);
		s[1].GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Shotgun_Ammo, 3);
		// Opening the door gives it status 1. The far object is never activated and keeps 0, which
		// yields statuses {1, 0} for ids {2, 7}.
		s[2].GetComponent<OpenDoor>().ActivateByInventar(inv);
		Host.Run(1.2f);
		// The gun is taken before the save and is expected back at gun number 0 afterwards.
		s[0].GetComponent<HumAimatorController>().TakeGun(1);
		Assert.False(s[3].activeSelf);
		GameProgress.MainQuest = 4;
		// Destroying the tutorial with MainQuest at 4 is expected to store 4 under
		// MainQuestProgress, reactivate the far child and show exactly one rewarded video.
		Object.Destroy(Make<TutorialAddWeapon>("Tutorial", Vector3.zero).gameObject);
		Host.Frames();

		Assert.Equal(0, s[0].GetComponent<HumAimatorController>().CurrentGunNum);
		Assert.Equal(4, PlayerPrefs.GetInt("MainQuestProgress"));
		Assert.True(s[3].activeSelf);
		Assert.Equal(1, Count("Advertisement.Show rewardedVideo"));
		GameProgress.GameSavedInfo saved;
		using (FileStream f = File.OpenRead(SlotFile))
			saved = (GameProgress.GameSavedInfo)new XmlSerializer(typeof(GameProgress.GameSavedInfo)).Deserialize(f);
		Assert.Equal(1, saved._player_position.x, 3);
		Assert.Equal(2, saved._player_position.z, 3);
		// The player's Inventar is saved under id 1 and the chest under 5. The counts {2, 110} are
		// above the 1 Gun and 10 Gun_Ammo added by hand.
		int p = System.Array.IndexOf(saved._inventaresIDs, 1), c = System.Array.IndexOf(saved._inventaresIDs, 5);
		Assert.Equal(new[] { Inventar.GOTypes.Gun, Inventar.GOTypes.Gun_Ammo }, saved._inventarAllObjectsTypes[p]);
		Assert.Equal(new[] { 2, 110 }, saved._inventarAllObjectsCounts[p]);
		Assert.Equal(new[] { 3 }, saved._inventarAllObjectsCounts[c]);
		Assert.Equal(new[] { 2, 7 }, saved._interactivObjsIDs);
		Assert.Equal(new[] { 1, 0 }, saved._interactivObjsStatuses);
	}

	[Fact]
	public void TutorialAddWeaponGrantsAndSavesNothingWhenTheSceneUnloads()
	{
		Inventar inv = World(Vector3.zero).GetComponent<Inventar>();
		Make<TutorialAddWeapon>("Tutorial", Vector3.zero);
		// Loading scene 0 removes the tutorial, which is expected to grant nothing and write no
		// slot file.
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		Host.Frames();

		Assert.Empty(inv.allObjects);
		Assert.False(File.Exists(SlotFile));
	}

	[Fact]
	public void TestSaverLoadsSlot0OnAwake()
	{
		// With no save written yet, building with a TestSaver sets MainQuest from 3 to 0 and
		// leaves the player where it was built.
		GameProgress.MainQuest = 3;
		GameObject[] s = SaveScene(true);
		Assert.Equal(0, GameProgress.MainQuest);
		Assert.Equal(new Vector3(1, 0, 2), s[0].transform.position);

		s[0].GetComponent<Inventar>().AddObjects(Inventar.GOTypes.Silver_Key, 2);
		s[2].GetComponent<OpenDoor>().ActivateByInventar(s[0].GetComponent<Inventar>());
		s[0].transform.position = new Vector3(3, 0, 4);
		s[0].transform.eulerAngles = new Vector3(0, 90, 0);
		GameProgress.MainQuest = 2;
		GameProgress.SaveSlot(0);

		// After the reset, NotSaved is an InteractiveObject that is not in the save, and the
		// second load is expected to destroy it. Keys, the door's status, the pose and MainQuest 2
		// all come back.
		Host.Reset();
		GameObject gone = null;
		Host.Build(() => gone = Content.Make("NotSaved", null, Vector3.zero, typeof(InteractiveObject)));
		s = SaveScene(true);
		Host.Frames();
		Assert.Equal(2, GameProgress.MainQuest);
		Assert.Equal(2, s[0].GetComponent<Inventar>().allObjects[Inventar.GOTypes.Silver_Key]);
		Assert.Equal(1, s[2].GetComponent<OpenDoor>().Status);
		Assert.True(s[2].GetComponent<OpenDoor>().isOpened);
		Assert.Equal(3, s[0].transform.position.x, 3);
		Assert.Equal(90, s[0].transform.eulerAngles.y, 2);
		Assert.True(gone == null);
	}

	[Fact]
	public void PlayerPoseIsRestoredOnlyOnceTheQuestHasBegun()
	{
		// The player here is a bare tagged object. With MainQuest 0, PlayerSaveLoad leaves it at
		// the origin. Once MainQuest is 1, a new PlayerSaveLoad restores the saved position (3, 1,
		// 4) and the 90-degree yaw.
		GameObject player = Make<Transform>("Player", new Vector3(3, 1, 4)).gameObject;
		player.tag = "Player";
		player.transform.eulerAngles = new Vector3(0, 90, 0);
		GameProgress.SavePlayer();
		player.transform.position = Vector3.zero;
		player.AddComponent<PlayerSaveLoad>();
		Host.Frames();
		Assert.Equal(Vector3.zero, player.transform.position);

		GameProgress.MainQuest = 1;
		player.transform.eulerAngles = Vector3.zero;
		player.AddComponent<PlayerSaveLoad>();
		Host.Frames();
		Assert.Equal(new Vector3(3, 1, 4), player.transform.position);
		Assert.Equal(90, player.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void ObjectFlagsAreStoredAndReadBack()
	{
		// A flag set without a value reads true, a flag set to false reads false, and an unknown
		// name reads false. The values survive Host.Reset.
		GameProgress.SetIsObjectActive("Gate");
		GameProgress.SetIsObjectActive("Bridge", false);
		Host.Reset();
		Assert.True(GameProgress.GetIsObjectActive("Gate"));
		Assert.False(GameProgress.GetIsObjectActive("Bridge"));
		Assert.False(GameProgress.GetIsObjectActive("Unknown"));
	}

	[Fact]
	public void ClearSavesButtonAsksThenClears()
	{
		Host.Build(() => Content.Assets());
		// With no save present, the button hides itself on its first frame.
		GameObject hidden = Content.UiButton("Clear", null, "Clear saves");
		hidden.AddComponent<BtnClearAllSave>();
		Host.Frames();
		Assert.False(hidden.activeSelf);

		Make<Transform>("Player", Vector3.zero).gameObject.tag = "Player";
		GameProgress.MainQuest = 1;
		GameProgress.SaveSlot(0);
		GameObject button = Content.UiButton("Clear", null, "Clear saves");
		button.AddComponent<BtnClearAllSave>();
		Host.Frames();
		// Cancel closes the modal and keeps the save. Submit then clears the slot files and the
		// MainQuestProgress key, and hides the button.
		Assert.True(Host.Click("Clear saves"));
		Assert.NotNull(Object.FindObjectOfType<DZModalWindow>());
		Host.Press("Cancel");
		Host.Frames();
		Assert.Null(Object.FindObjectOfType<DZModalWindow>());
		Assert.True(GameProgress.GetSavedFilesExist(0) && button.activeSelf);

		Host.Click("Clear saves");
		Host.Press("Submit");
		Assert.False(GameProgress.GetSavedFilesExist(0));
		Assert.Equal(-1, PlayerPrefs.GetInt("MainQuestProgress", -1));
		Assert.False(button.activeSelf);
	}
}
