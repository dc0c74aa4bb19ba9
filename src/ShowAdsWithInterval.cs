/*
 * Shows the default video ad each _adsInterval seconds of game time, starting one interval after
 * Start.
 */
using UnityEngine;

public class ShowAdsWithInterval : MonoBehaviour
{
    private float _nextAdsTime;
    [SerializeField]
    private float _adsInterval = 180;

    void Start ()
    {
        _nextAdsTime = Time.time + _adsInterval;
    }

    void Update ()
    {
        if (Time.time < _nextAdsTime)
            return;
        
        _nextAdsTime = Time.time + _adsInterval;
        DZADSController.ShowDefaultVideo();
    }
}
