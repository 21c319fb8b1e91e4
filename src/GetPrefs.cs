/*
 * Copies saved user details from PlayerPrefs into Globals on start; a key that was never saved
 * leaves its empty Globals default in place.
 */
using UnityEngine;

[System.Serializable]
public class GetPrefs : MonoBehaviour { public GetPrefs() {
        
}
public void Start() {
 if (PlayerPrefs.HasKey("userName")) Globals.userName = PlayerPrefs.GetString("userName");
 if (PlayerPrefs.HasKey("userMail")) Globals.userMail = PlayerPrefs.GetString("userMail");
 if (PlayerPrefs.HasKey("userPhone")) Globals.userPhone = PlayerPrefs.GetString("userPhone");
 if (PlayerPrefs.HasKey("userCountry")) Globals.userCountry = PlayerPrefs.GetString("userCountry");

}
}
