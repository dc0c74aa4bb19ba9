/*
 * Start picks the ad ID, googlePlayID on Android and iosID otherwise, and initializes Unity Ads
 * with it. Any code can then call the static ShowDefaultVideo to request the "rewardedVideo"
 * placement. IsAdsEnabled is a shared switch, and setting it false turns that call into a no-op.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Система показа рекламы.
/// </summary>
public class DZADSController : MonoBehaviour
{
    public string googlePlayID = "12345";
    public string iosID = "12345";
    private static string _currentAdsID = "12345";

    private static bool _isAdsEnabled = true;

    /// <summary>
    /// Включена ли реклама?
    /// </summary>
    public static bool IsAdsEnabled
    {
        get
        {
            return _isAdsEnabled;
        }
        set
        {
            _isAdsEnabled = value;
        }
    }

    void Start ()
    {
        // Определяем платформу
        if(Application.platform == RuntimePlatform.Android)
        {
            _currentAdsID = googlePlayID;
        }
        else
        {
            // Every non-Android platform, the editor included, ends up with iosID.
            _currentAdsID = iosID;
        }

        // Инициализации подключения рекламы
        Advertisement.Initialize(_currentAdsID);
    }

    /// <summary>
    /// Показать видеорекламму.
    /// </summary>
    public static void ShowDefaultVideo()
    {
        if (!IsAdsEnabled)
            return;

        Advertisement.Show("rewardedVideo");
    }
}
