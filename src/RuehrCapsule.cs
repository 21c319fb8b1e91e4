/*
 * Spins the object about its local y axis at 720 degrees per second, which is two turns a second.
 */
using UnityEngine;

[System.Serializable]
public class RuehrCapsule : MonoBehaviour { private float rotAngle;
public RuehrCapsule() {
        
}
public void Start() {
}

public void Update () {
 rotAngle += Time.deltaTime * 720;
 if(rotAngle > 360.0f) rotAngle -= 360.0f;
 Vector3 angles = transform.localEulerAngles;
 angles.y = rotAngle;
 transform.localEulerAngles = angles;
}
}
