using UnityEngine;

public static class SocialConector
{
	//Placeholder, the real store page is not known
	const string storePage = "https://store.example/lantern-game";
	
	public static void Rate ()
	{
		Application.OpenURL(storePage);
	}
	
	public static void PostMessage (string message, string title)
	{
		Application.OpenURL("mailto:?subject=" + WWW.EscapeURL(title) + "&body=" + WWW.EscapeURL(message + storePage));
	}
}
