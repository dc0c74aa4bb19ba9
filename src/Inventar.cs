/*
 * Holds an object's items as counts keyed by item type, with an ID that other code uses to find a
 * specific inventory. AddObjects both adds and takes items and drops any type whose count falls to
 * zero or below, so changes made through it leave only positive counts. GetIcon maps each type to
 * a shared icon and returns null for none.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class Inventar : MonoBehaviour {

	/// <summary>
	/// Each value serializes to XML as its number through the XmlEnum attributes.
	/// </summary>
	[Serializable]
	public enum GOTypes {
		[XmlEnumAttribute("0")]none		= 0,
		[XmlEnumAttribute("1")]Gun 		= 1,
		[XmlEnumAttribute("2")]Shotgun	= 2,
		[XmlEnumAttribute("3")]Machinegun 	= 3,
		[XmlEnumAttribute("4")]Bomb_with_a_clock	= 4,
		[XmlEnumAttribute("5")]Silver_Key 	= 5,
		[XmlEnumAttribute("6")]Gun_Ammo 		= 6,
		[XmlEnumAttribute("7")]Shotgun_Ammo	= 7,
		[XmlEnumAttribute("8")]Machinegun_Ammo	= 8,
		[XmlEnumAttribute("9")]Flat_Battery	= 9,
		[XmlEnumAttribute("10")]Charged_Battery = 10,
		[XmlEnumAttribute("11")]Can_With_Fuel = 11,
	}

	/// <summary>
	/// A type and count pair written as XML attributes.
	/// </summary>
	public class Item {
		[XmlAttribute]public GOTypes type;
		[XmlAttribute]public int count;
	}

	[SerializeField] private int _uniqID;
	public int UniqID { get { return _uniqID; } }

	[SerializeField] private Dictionary<GOTypes, int> _typesCount = new Dictionary<GOTypes, int>();  

	public static Sprite GetIcon(GOTypes typeOfObject)
	{
		switch(typeOfObject) {
			case GOTypes.Gun: return GameContentAsset.Instance.iconGunPistol;
			case GOTypes.Silver_Key: return GameContentAsset.Instance.iconSilverKey;
			case GOTypes.Bomb_with_a_clock: return GameContentAsset.Instance.iconBomb;
			case GOTypes.Gun_Ammo: return GameContentAsset.Instance.iconGunPistolAmmo;
			case GOTypes.Shotgun: return GameContentAsset.Instance.iconGunShot;
			case GOTypes.Shotgun_Ammo: return GameContentAsset.Instance.iconGunShotAmmo;
			case GOTypes.Machinegun: return GameContentAsset.Instance.iconGunRifle;
			case GOTypes.Machinegun_Ammo: return GameContentAsset.Instance.iconGunRifleAmmo;
			case GOTypes.Flat_Battery: return GameContentAsset.Instance.iconBattery;
			// Flat and charged batteries share one icon.
			case GOTypes.Charged_Battery: return GameContentAsset.Instance.iconBattery;
			case GOTypes.Can_With_Fuel: return GameContentAsset.Instance.iconJerrycan;
		}

		return null;
	}

	public Dictionary<GOTypes, int> allObjects { get { return _typesCount; } } 

	/// <summary>
	/// Example: 2 keys plus -1 leaves 1, then -2 more reaches -1 and the key is removed; adding -1
	/// for a type not held inserts it and removes it straight away. The result is always true.
	/// </summary>
	public bool AddObjects(GOTypes objType, int count) {
		if(allObjects.ContainsKey(objType)) {
			allObjects[objType] += count;
		} else {
			allObjects.Add(objType, count);
		}

		if(allObjects[objType] <= 0) {
			allObjects.Remove(objType);
		}

		return true;
	}
}
