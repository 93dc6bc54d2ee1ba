/*
 * Splash scene: on first launch it stores a random device id and the default nickname and requests
 * a uid. It then sizes the logo to screen width, waits three seconds and loads the menu.
 */
using UnityEngine;
using System.Collections;
using System;

public class loader : MonoBehaviour {
  public Transform logo;

	private IEnumerator getUID()
	{
		var vars = Encryption.Encrypt(Encryption.GetString("did") + "|" + Encryption.GetString("nick"));	
		WWW www = new WWW(string.Format("http://scores.example/allscores.aspx?a=3&v={0}", WWW.EscapeURL(vars)));
		yield return www;
		if (www.text != string.Empty)
			Encryption.SetString("uid", www.text);
	}

  // Use this for initialization
  IEnumerator Start() 
  {
    if (!PlayerPrefs.HasKey("did"))
    {
      Encryption.SetString("did", System.Guid.NewGuid().ToString());
    }
    if (!PlayerPrefs.HasKey("nick"))
    {
      Encryption.SetString("nick", "Baxter");
      // Only started when no nickname was stored, so later launches never request here.
      StartCoroutine("getUID");
    }

    logo.localScale = new Vector3(Screen.width * 0.75f, 0, Screen.width * 0.75f);
    logo.position = new Vector3(0,0,1);

    yield return new WaitForSeconds(3f);

    Application.LoadLevel("menu");
  }
  
  // Update is called once per frame
  void Update () 
  {
  
  }
}
