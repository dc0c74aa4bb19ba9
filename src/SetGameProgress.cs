using UnityEngine;

/// <summary>
/// Устанавливает прогресс игры по объекту.
/// </summary>
public class SetGameProgress : MonoBehaviour
{
    [SerializeField]
    /// Выполнять при уничтожении объекта
    private bool onDestroy = true;
    [SerializeField]
    /// Значение которое записать в прогресс
    private int volue = 1;

    // Use this for initialization
    void Start ()
    {
        // меняем значении прогресса при создания объекта
        if(!onDestroy)
            GameProgress.MainQuest = volue;
    }

    /// <summary>
    /// Overwrites MainQuest rather than taking the larger value. OnDestroy also runs when the scene
    /// unloads, so the value is set then too.
    /// </summary>
    void OnDestroy()
    {
        // Меняем значении прогресса при уничтожения объекта
        if(onDestroy)
            GameProgress.MainQuest = volue;
    }
	
}
