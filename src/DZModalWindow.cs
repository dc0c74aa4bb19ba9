using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Окно выбора ответа да/нет.
/// </summary>
public class DZModalWindow : MonoBehaviour 
{
	// Ядро
	public delegate void OnChoose(bool result);

	/// <summary>
	/// Raised with true on Submit and false on Cancel. The window then destroys itself.
	/// </summary>
	public event OnChoose onChoose;

	// Окно игры
	public static DZModalWindow inst = null;


	/// <summary>
	/// Создать новое окно.
	/// </summary>
	public static void Show()
	{
		// inst refers to the most recent window only and is not cleared when that window closes.
		inst = GameObject.Instantiate(GameContentAsset.Instance.uiModalWindow).GetComponent<DZModalWindow>();
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(CrossPlatformInputManager.GetButtonDown("Submit"))
		{
			if(onChoose != null)
			{
				onChoose(true);
			}
			Destroy(this.gameObject);
		}

		// If Submit and Cancel arrive in the same frame, both results are sent.
		if(CrossPlatformInputManager.GetButtonDown("Cancel"))
		{
			if(onChoose != null)
			{
				onChoose(false);
			}
			Destroy(this.gameObject);
		}
	}

}
