using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Класс позволяет сохранить и загрузить данные о игроке.
/// </summary>
public class PlayerSaveLoad : MonoBehaviour
{

	// Use this for initialization
	void Start () {
        // загружаем данные о позиции игрока
        if(GameProgress.MainQuest > 0)
		    GameProgress.LoadPlayer();
	}

    /// <summary>
    /// Saves only after progress is above 0, matching the load guard in Start.
    /// </summary>
    void Save()
    {
        // сохраняем данные о позиции игрока
        if (GameProgress.MainQuest > 0)
            GameProgress.SavePlayer();

    }
}
