using UnityEngine;

/// <summary>
/// Advances MainQuest from _gameProgressToWork to _gameProgressToSet once the player's Inventar
/// holds at least _targetCount of _targetType.
/// </summary>
public class SetGameProgressByInventarItem : MonoBehaviour {

    Inventar _playerInventar;

    [SerializeField ]Inventar.GOTypes _targetType = Inventar.GOTypes.Silver_Key;

    [SerializeField]
    private int _targetCount = 1;

    [SerializeField]
    private int _gameProgressToSet = 2;
    
    // прогресс до проверки
    [SerializeField]
    private int _gameProgressToWork = 1;

    // Use this for initialization
	void Start ()
    {
        // Checks every 1.111 s and keeps polling afterwards. The progress guard stops any effect
        // once MainQuest differs.
        InvokeRepeating("Check", 0, 1.111f);
    }

    // Проверяем ели ли требуемый предмет
    void Check()
    {
        // Проверяем не выполнен ли уже
        if (GameProgress.MainQuest != _gameProgressToWork)
            return;

        // Проверяем дуйствоет ли скрипт
        if (_playerInventar == null)
        {
            if (GameObject.FindGameObjectWithTag("Player") == null)
            {
                return;
            }
            // The inventory is cached after the first successful lookup.
            _playerInventar = GameObject.FindGameObjectWithTag("Player").GetComponent<Inventar>();
        }
        if (_playerInventar == null)
            return;

        // Проверяем содержит ли инвентарь требуемый предмет
        if (_playerInventar.allObjects.ContainsKey(_targetType))
        {
            if (_playerInventar.allObjects[_targetType] >= _targetCount)
            {
                GameProgress.MainQuest = _gameProgressToSet;
            }
        }
    }
}
