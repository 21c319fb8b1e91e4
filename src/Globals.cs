/*
 * Static fields hold state that the other scripts share: user details, fill and input values, and
 * playStatus, which the pouring scripts advance from 1 to 2 to 3.
 */
using UnityEngine;

[System.Serializable]
public class Globals : MonoBehaviour { public Globals() {
        
}
public static bool mobileVersion = true;
public static Gamestats GameStats = new Gamestats(91);
public static string userName = string.Empty;
public static string userMail = string.Empty;
public static string userPhone = string.Empty;
public static string userCountry = string.Empty;
public static string personalBestString = string.Empty;
public static float personalBest;
public static float fillLevel;
public static float addLevel;
public static float inputVal;
public static float measuredVal;
public static float correctVal;
/// <summary>
/// Only a default, since PipetteFluid.Start replaces it with a random value from 50 to 69.
/// </summary>
public static float valTillTurn = 33;
public static int playStatus;
public static int tropfAfterSwitch;
public static int score;
public static bool colorChanged;
public static bool showHS;
public static int userPos;
}
