using UnityEngine;

/// <summary>
/// Создаёт объект по порогу достижения прогресса игры.
/// </summary>
public class GenerateObjByGameProgress : MonoBehaviour
{

    [SerializeField]
    private int targetProgress;
    [SerializeField]
    private Transform objPerfub;
    [SerializeField]
    private int _limitProgress = 99999999;

    /// <summary>
    /// Запускаемся при создании оюъекта в мире.
    /// </summary>
    void Start()
    {
        // Polls every 2.555 s from the first frame. It spawns once MainQuest lies in
        // [targetProgress, _limitProgress).
        InvokeRepeating("DoWork", 0, 2.555f);
    }

    /// <summary>
    /// Проверяем и выполняем созданиеслучае если...
    /// </summary>
    void DoWork()
    {
        // если собрали достаточно используем
        if (GameProgress.MainQuest >= targetProgress && GameProgress.MainQuest < _limitProgress && objPerfub != null)
        {
            // наконец нашли себя
            CancelInvoke("DoWork");
            Instantiate(objPerfub);
            // Removes only this component and leaves the GameObject, so the prefab is never
            // spawned twice.
            Destroy(this);
        }
    }
}
