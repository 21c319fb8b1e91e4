/*
 * Tilts the object about x to follow inputVal each frame, and moves playStatus from 1 to 2 when
 * the condition at the end holds.
 */
using UnityEngine;

[System.Serializable]
public class Griff : MonoBehaviour { private float rotAngle;
public Griff() {
        
}
public void Start() {
}

public void Update () {
 rotAngle = Globals.inputVal * 1.8f;
 // An input of 60 gives 108 degrees, which wraps to -72.
 if(rotAngle > 90) rotAngle -= 180;
 Vector3 angles = transform.localEulerAngles;
 angles.x = rotAngle;
 transform.localEulerAngles = angles;
 if(Globals.inputVal == 0 && Globals.playStatus == 1 && Globals.valTillTurn <= Globals.addLevel && Globals.colorChanged) Globals.playStatus = 2; 
}
}
