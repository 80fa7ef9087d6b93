/*
 * Static helpers that hand URLs and settings to the Unity Application and Screen APIs: opening
 * store, social and share pages, checking connectivity, reading the system language, keeping the
 * screen awake and setting a target frame rate.
 */
using UnityEngine;

public class Services : MonoBehaviour 
{
	public static void OpenURL( string s )
	{
		Application.OpenURL( s );	
	}

	public static void Rate_Us( string ios_app_id = "", string android_boundle = "" )
	{
		Application.OpenURL ("market://details?id=" + android_boundle);
	}

	public static bool Have_Mobile_Internet()
	{
		// True for either mobile data or a local network, so any reachable connection counts, not
		// just mobile.
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			return true;
		else 
			return false;
	}
	
	public static void FB_Share( string AppId, string link, string pictureLink, string name, string caption, string description, string redirectUri )
	{
		string url = "http://www.facebook.com/dialog/feed";
		// A null or empty redirect falls back to a default page before the query string is built.
		if (string.IsNullOrEmpty(redirectUri))  {
			redirectUri = "http://www.facebook.com";
		}
		// Every value except AppId is URL-escaped, so AppId must already be valid inside a query
		// string.
		Application.OpenURL( url + "?app_id=" + AppId + "&link=" + WWW.EscapeURL(link) + "&picture=" + WWW.EscapeURL(pictureLink) + "&name=" + WWW.EscapeURL(name) + "&caption=" + WWW.EscapeURL(caption) + "&description=" + WWW.EscapeURL(description) + "&redirect_uri=" + WWW.EscapeURL(redirectUri) );
	}

	public static void FB_Open_Page( string id_andr_digit = "", string id_ios_digit = "" )
	{
		Application.OpenURL("fb://page/"+id_andr_digit);
	}

	public static void TW_Share( string text, string url, string related, string lang = "en" )
	{
		string webUrl = "http://twitter.com/intent/tweet";
		// All four values are escaped; lang defaults to English.
		Application.OpenURL( webUrl + "?text=" + WWW.EscapeURL(text) + "&url=" + WWW.EscapeURL(url) + "&related=" + WWW.EscapeURL(related) + "&lang=" + WWW.EscapeURL(lang) );
	}

	public static void TW_Open_Page( string id_andr = "", string id_ios = "" )
	{
		Application.OpenURL( "twitter://user?user_id=" + id_andr );
	}

	public static string Get_System_Language()
	{
		return Application.systemLanguage.ToString();
	}

	public static void Screen_Never_Sleep()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public static void Set_Framerate( int f )
	{
		Application.targetFrameRate = f;
	}
}
