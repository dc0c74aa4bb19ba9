using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Static holder of story progress and save slots. MainQuest lives in memory and reaches
/// PlayerPrefs only through SaveSlot.
/// </summary>
public class GameProgress
{
    // Индекс текущего прогресса прохождения игры
    private static int _mainQuestProgress = 0;
    public static int MainQuest
    {
        get
        {
            return _mainQuestProgress;
        }
        set
        {
            _mainQuestProgress = value;
        }
    }

    // Данные для сохранения
    private const string _mainQuestParam = "MainQuestProgress"; // основной прогресс
    /// <summary>
    /// PlayerPrefs keys are this prefix plus X, Y, Z or RY, for example "Player_X". SavePlayer and
    /// LoadPlayer must use the same suffixes.
    /// </summary>
    private const string playerParam = "Player_"; // префикс для параметров игрока
    
    // Позиционирование
    [System.Serializable]
    public class GameSavedInfo
    {
        /// <summary>
        /// Parallel arrays: entry i of each inventory array describes the same inventory, and the
        /// same holds for the two interactive object arrays, so their lengths must match.
        /// </summary>
        public Vector3 _player_position = Vector3.zero;
        public Vector3 _player_eulerAngles = Vector3.zero;
        public int[] _inventaresIDs = new int[0];
        public Inventar.GOTypes[][] _inventarAllObjectsTypes;
        public int[][] _inventarAllObjectsCounts;
        public int[] _interactivObjsIDs = new int[0];
        public int[] _interactivObjsStatuses = new int[0];
    }

    /// <summary>
    /// Created once and reused for every save and load.
    /// </summary>
    private static XmlSerializer _allGameSerialazer = new XmlSerializer(typeof(GameSavedInfo));

    /// <summary>
    /// Проверить актвивен ли объект по ключу.
    /// </summary>
    /// <param name="objectName">название объекта из сцены</param>
    /// <returns>true - если объект включен</returns>
    public static bool GetIsObjectActive(string objectName = "")
    {
        // Any stored value above zero counts as active. A missing key reads as 0, so objects never
        // set are inactive.
        return PlayerPrefs.GetInt(objectName, 0) > 0;
    }

    /// <summary>
    /// Установить активность игрового объекта 
    /// </summary>
    /// <param name="objectName">название объекта в сцены</param>
    /// <param name="isActive">значение активности</param>
    public static void SetIsObjectActive(string objectName = "", bool isActive = true)
    {
        // Stored as 1 or 0 under the object's own name, in the same PlayerPrefs space as the other
        // keys here.
        PlayerPrefs.SetInt(objectName, (isActive ? 1 : 0));
    }

    /// <summary>
    /// The application version is part of the name, so a build with another version looks for
    /// different files. The slot number follows the underscore, so slot 3 ends in "_3".
    /// </summary>
    private static string saveFileName = "saveSlot" + Application.version + "_";

    /// <summary>
    /// Сохранить игрока
    /// </summary>
    public static void SavePlayer()
    {
        // Does nothing when no object is tagged "Player".
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            PlayerPrefs.SetFloat(playerParam + "X", player.transform.position.x);
            PlayerPrefs.SetFloat(playerParam + "Y", player.transform.position.y);
            PlayerPrefs.SetFloat(playerParam + "Z", player.transform.position.z);
            PlayerPrefs.SetFloat(playerParam + "RY", player.transform.eulerAngles.y);
        }
    }

    /// <summary>
    /// Загрузить данные игрока.
    /// </summary>
    public static void LoadPlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            // Missing keys read as 0, so without an earlier SavePlayer the player is moved to the
            // origin. Yaw falls back to the current value.
            player.transform.position =
                new Vector3(PlayerPrefs.GetFloat(playerParam + "X"), PlayerPrefs.GetFloat(playerParam + "Y"),
                    PlayerPrefs.GetFloat(playerParam + "Z"));
            // Only yaw is restored. Pitch and roll are set to 0.
            player.transform.eulerAngles =
                new Vector3(0, PlayerPrefs.GetFloat(playerParam + "RY", player.transform.eulerAngles.y), 0);
        }
    }

    /// <summary>
    /// Сохранить игру.
    /// </summary>
    /// <param name="slotNum">Номер ячейки сохранения</param>
    public static void SaveSlot(int slotNum = 0)
    {
        // Вкючить рекламму
        DZADSController.ShowDefaultVideo();

        // Убрать всё оружие
        HumAimatorController[] humAnims = Object.FindObjectsOfType<HumAimatorController>();

        foreach (var humAnim in humAnims)
        {
            humAnim.TakeGun(0);
        }

        // сохранить данные об квесте
        PlayerPrefs.SetInt(_mainQuestParam, MainQuest);

        // Включить все объекты для сохранения
        DZLodSystem.ForceActivateAll();

        // Создаем сериализатор
        XmlWriter saveWriter =
            XmlWriter.Create(Path.Combine(Application.persistentDataPath, saveFileName + slotNum));

        // FindObjectsOfType below skips inactive objects, so this depends on the forced activation
        // above. Anything still inactive is not written.
        GameSavedInfo gameSavedInfo = new GameSavedInfo();

        // Сохраняем позиицю игрока
        gameSavedInfo._player_position = GameObject.FindWithTag("Player").transform.position;
        gameSavedInfo._player_eulerAngles = GameObject.FindWithTag("Player").transform.eulerAngles;

        // Ищем все объекты для сохранения
        Inventar[] iventars = Object.FindObjectsOfType<Inventar>();
        gameSavedInfo._inventaresIDs = new int[iventars.Length];
        gameSavedInfo._inventarAllObjectsTypes = new Inventar.GOTypes[iventars.Length][];
        gameSavedInfo._inventarAllObjectsCounts = new int[iventars.Length][];
        for (int i = 0; i < iventars.Length; i++)
        {
            // Сохраняем данные инвентаря
            gameSavedInfo._inventaresIDs[i] = iventars[i].UniqID;
            gameSavedInfo._inventarAllObjectsTypes[i] = new Inventar.GOTypes[iventars[i].allObjects.Count];
            gameSavedInfo._inventarAllObjectsCounts[i] = new int[iventars[i].allObjects.Count];
            // A dictionary's Keys and Values enumerate in matching order, so types[i][k] pairs
            // with counts[i][k].
            iventars[i].allObjects.Keys.CopyTo(gameSavedInfo._inventarAllObjectsTypes[i], 0);
            iventars[i].allObjects.Values.CopyTo(gameSavedInfo._inventarAllObjectsCounts[i], 0);
        }

        InteractiveObject[] interactiveObjects = Object.FindObjectsOfType<InteractiveObject>();
        gameSavedInfo._interactivObjsIDs = new int[interactiveObjects.Length];
        gameSavedInfo._interactivObjsStatuses = new int[interactiveObjects.Length];
        for (int i = 0; i < interactiveObjects.Length; i++)
        {
            // Сохраняем данные объектов взаимодействия
            gameSavedInfo._interactivObjsIDs[i] = interactiveObjects[i].UniqID;
            gameSavedInfo._interactivObjsStatuses[i] = interactiveObjects[i].Status;
        }

        // The whole slot file is rewritten on each save.
        _allGameSerialazer.Serialize(saveWriter, gameSavedInfo);
        saveWriter.Close();
    }

    /// <summary>
    /// Сериализовать все данные об объекте взаимодействия.
    /// </summary>
    /// <param name="takeObject">Объект</param>
    /// <param name="stream">Поток сереализации</param>
    private static void SerializeSingleTakeObject(TakeObject takeObject, Stream stream)
    {
        XmlSerializer xmlser = new XmlSerializer(typeof(int));
        xmlser.Serialize(stream, takeObject.transform.GetInstanceID());
    }

    /// <summary>
    /// Проверить существет ли сохранение с таким слотом.
    /// </summary>
    /// <param name="slotNum">Слот сохранения</param>
    /// <returns>true - если файл есть</returns>
    public static bool GetSavedFilesExist(int slotNum = 0)
    {
        if (File.Exists(Path.Combine(Application.persistentDataPath, saveFileName + slotNum)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Загрузить игрушку. :)
    /// </summary>
    /// <param name="slotNum">Номер игрушки</param>
    public static void LoadSlot(int slotNum = 0)
    {
        // Если файла нет очистить
        if (!File.Exists(Path.Combine(Application.persistentDataPath, saveFileName + slotNum)))
        {
            // With no file, progress resets to 0 and the scene keeps its own state.
            MainQuest = 0;
            return;
        }

        // прочитать информацию о основном квесте
        MainQuest = PlayerPrefs.GetInt(_mainQuestParam, 0);

        // Включить все объекты перед загрузкой
        DZLodSystem.ForceActivateAll();

        // Создаем ридер
        XmlReader saveReader = XmlReader.Create(Path.Combine(Application.persistentDataPath, saveFileName + slotNum));

        // Выходим если нет ридера сохранения
        if (saveReader == null)
        {
            return;
        }

        // Создаем сериализатор и присваем из него данные
        // Quest progress above comes from PlayerPrefs, which all slots share. Only the object
        // states and player pose come from this file.
        GameSavedInfo gameSaveInfo = _allGameSerialazer.Deserialize(saveReader) as GameSavedInfo;

        // Ищем все объекты для загрузки
        Inventar[] iventars = Object.FindObjectsOfType<Inventar>();
        for (int i = 0; i < iventars.Length; i++)
        {
            // Matched by UniqID, and only the first match is used. An inventory missing from the
            // file keeps its scene contents.
            int savedIndex = GetIndexByValueIntArray(iventars[i].UniqID, gameSaveInfo._inventaresIDs);

            // Выходим если нет такого для загрузки
            if (savedIndex < 0)
            {
                continue;
            }
            // Загружаем данные
            iventars[i].allObjects.Clear();
            for (int ind = 0; ind < gameSaveInfo._inventarAllObjectsTypes[savedIndex].Length; ind++)
            {
                iventars[i].allObjects.Add(gameSaveInfo._inventarAllObjectsTypes[savedIndex][ind],
                    gameSaveInfo._inventarAllObjectsCounts[savedIndex][ind]);
            }
        }

        InteractiveObject[] interactiveObjects = Object.FindObjectsOfType<InteractiveObject>();
        for (int i = 0; i < interactiveObjects.Length; i++)
        {
            int savedIndex = GetIndexByValueIntArray(interactiveObjects[i].UniqID, gameSaveInfo._interactivObjsIDs);
            // Выходим если нет такого для загрузки
            if (savedIndex < 0)
            {
                // Objects missing from the file get status -1, whereas missing inventories are
                // left untouched.
                interactiveObjects[i].InitStatus(-1);
                continue;
            }

            interactiveObjects[i].InitStatus(gameSaveInfo._interactivObjsStatuses[savedIndex]);
        }


        // Восстанавливаем позицию
        GameObject.FindWithTag("Player").transform.position = gameSaveInfo._player_position;
        // The player pose is applied last, after all object states.
        GameObject.FindWithTag("Player").transform.eulerAngles = gameSaveInfo._player_eulerAngles;

        // Закрываем ридер
        saveReader.Close();
    }

    /// <summary>
    /// Поиск индекса по значению
    /// </summary>
    /// <param name="value">Значение которое ищем</param>
    /// <param name="arrayInt">Масив в котором ищем</param>
    /// <returns>Индекс объекта</returns>
    private static int GetIndexByValueIntArray(int value, int[] arrayInt)
    {
        // Linear search, so a load costs objects times saved IDs. Returns the first index that
        // matches.
        for (int i = 0; i < arrayInt.Length; i++)
        {
            if (arrayInt[i] == value)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Очистить сейв.
    /// </summary>
    public static void Clear()
    {
        // Only slot 0 is deleted. Other slots stay.
        int slotNum = 0;
        if (File.Exists(Path.Combine(Application.persistentDataPath, saveFileName + slotNum)))
        {
            File.Delete(Path.Combine(Application.persistentDataPath, saveFileName + slotNum));
        }
    }
}
