// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): no ad network here; each
// call is only logged.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string gameId) => Debug.Log("Advertisement.Initialize " + gameId);
		public static void Show(string placementId) => Debug.Log("Advertisement.Show " + placementId);
	}
}
