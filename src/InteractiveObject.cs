/*
 * Base for things the player can act on with an inventory: subclasses override the check, the
 * action, the label and the icon, and use Status to hold their progress.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour {

	[SerializeField] private int _uniqID;
	public int UniqID { get { return _uniqID; } }

	private int _status;
	public int Status {
		get {
			return _status;
		}
		set {
			_status = value;
		}
	}

	/// <summary>
	/// A negative status removes the whole game object.
	/// </summary>
	public virtual void InitStatus(int status = 0) {
		Status = status;
		if(Status < 0) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// By default any inventory may activate.
	/// </summary>
	public virtual bool CheckActivateByInventar(Inventar inventar) { return true; }

	public virtual void ActivateByInventar(Inventar inventar) { 
	}

	public virtual string GetName() {
		return "Action";
	}

	public virtual Sprite GetIcon() {
		return GameContentAsset.Instance.iconActionOpenDoor;
	}
}
