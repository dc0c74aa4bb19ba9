using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Настройки ссылок на контент игры.
/// </summary>
public class GameContentAsset : ScriptableObject
{
    private const string path = "Resources";
    private const string name = "GameObjectsAsset";
    private const string extension = ".asset";

    private static GameContentAsset instance;
    
    /// <summary>
    /// Оружия.
    /// </summary>
    [Header("Оружие")]
    public GameObject gunTypePistolet;
    public GameObject gunTypeAutomat;
    public GameObject gunTypeShotgun;

    /// <summary>
    /// Пули.
    /// </summary>
    [Header("Пули")]
    public GameObject gunBulletType1;

    /// <summary>
    /// Эффекты.
    /// </summary>
    [Header("Эффекты")]
    public GameObject effectParticleTrasser;
    public GameObject effectParticleSparks;
    public GameObject effectParticleSparksGround;
    public GameObject effectAudioPistolShoot;
    public GameObject effectStaticFireFlash;
    public GameObject effectDamagePointModel;
    public GameObject effectOldParticleBloodSplash;

    [Header("Монстры")]
    public GameObject monsterZombie;
    public GameObject monsterCreature1;

    [Header("Окна")]
    public GameObject uiModalWindow;

    /// <summary>
    /// Иконки.
    /// </summary>
    [Header("Иконки")]
    public Sprite iconActionOpenDoor;
    public Sprite iconGunPistol;
    public Sprite iconGunPistolAmmo;
    public Sprite iconGunRifle;
    public Sprite iconGunRifleAmmo;
    public Sprite iconGunShot;
    public Sprite iconGunShotAmmo;
    public Sprite iconSilverKey;
    public Sprite iconBomb;
    public Sprite iconDetonateBomb;
    public Sprite iconRadioStation;
    public Sprite iconBattery;
    public Sprite iconGenerator;
    public Sprite iconJerrycan; // Канистра

    public static GameContentAsset Instance
    {
        get
        {
            // Load the scriptable object instance.
            if (instance == null)
            {
                instance = Resources.Load<GameContentAsset>(name);
                // If still null, create it.
                if (instance == null)
                {
                    instance = CreateInstance<GameContentAsset>();
                }
            }
            return instance;
        }
    }
}
