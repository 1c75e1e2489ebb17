/*
 * Startup scene. It initializes analytics, ad and push-notification services and stores two link
 * strings in PlayerPrefs. It then loads the "game" scene once more than a second has passed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class Splash : MonoBehaviour 
{
	float countTimeToStart;
	void Start () 
	{
        // Logging is skipped when no GoogleAnalytics instance exists.
        if (GoogleAnalytics.instance)
            GoogleAnalytics.instance.LogScreen("Splash Screen");
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.showSplash();
        PlayerPrefs.SetString("URL_GAME", "market://details?id=com.dorvevio.dk3");
        PlayerPrefs.SetString("URL_FACEBOOK", "https://www.facebook.com/dorvevio");
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER").HandleNotificationOpened(HandleNotificationOpened).EndInit();
	}

	/// <summary>
	/// Opened notifications are accepted but trigger no action.
	/// </summary>
	private static void HandleNotificationOpened(OSNotificationOpenedResult result)
	{	

    }
	
	void Update () 
	{

		countTimeToStart += Time.deltaTime;
		if(countTimeToStart > 1f)
		{
			Application.LoadLevel("game");
		}
	}
}
