/*
 * During play (playStatus 1), input drains Globals.fillLevel in 0.5 steps with particle bursts,
 * while the local fillLevel trails behind to drive the column's scale and height. In playStatus 2
 * with colorChanged set, it raises the camera, then derives correctVal from the column top and
 * sets playStatus 3.
 */
using UnityEngine;

[System.Serializable]
public class PipetteFluid : MonoBehaviour { public GameObject tropfen;
public GameObject pipetteparticles;
public GameObject actionCam;
public float fillLevel;
private float yVal = 99.45921f;
private float tropfReleaseCount;
public void Start() {
 Globals.fillLevel = 100;
 fillLevel = Globals.fillLevel;
 // Integer Random.Range excludes 20, so the result runs from 50 to 69.
 Globals.valTillTurn = 50 + Random.Range(0,20);
}

public void Update() {
 float fluidTop;
 float camMaxHeight = 130.0f;
 float camPos;
 
 if(Globals.playStatus == 1) {
    
     if(Globals.fillLevel < 0) Globals.fillLevel = 0;
     // This caps the lag at 0.5, and the display then closes the gap by 0.1 per frame.
     if(fillLevel > Globals.fillLevel + 0.5f) fillLevel = Globals.fillLevel + 0.5f;
     if(fillLevel > Globals.fillLevel) fillLevel -= 0.1f;
     
     float scaleVal = fillLevel/5;
     Vector3 scale = transform.localScale;
     scale.z = scaleVal;
     transform.localScale = scale;     
     
     float positionVal = -2+fillLevel*yVal/100;
     Vector3 position = transform.position;
     position.y = positionVal;
     transform.position = position;
     
     if(Globals.fillLevel > 0) {     
      // An input of 5 adds 10 per second, which releases one drop each second.
      tropfReleaseCount += Time.deltaTime * Globals.inputVal * 2;
      
      if(tropfReleaseCount > 10) {
       Globals.fillLevel -= 0.5f;
       StartCoroutine(pipetteparticles.GetComponent<FluidPipetteparticle>().emitParticle());
       // Subtracting keeps the overflow for the next drop instead of dropping it.
       tropfReleaseCount -= 10;
      }
     }
 }
 
 if(Globals.playStatus == 2 && Globals.colorChanged) {
 	   	
 	camMaxHeight = 155;
 	   	
 	// The camera climbs 5 per frame and is clamped at 155, so correctVal is computed only on a
 	// later frame.
 	if(actionCam.transform.position.y < camMaxHeight) {
 		camPos = actionCam.transform.position.y + 5;
 		Vector3 camPosition = actionCam.transform.position;
 		camPosition.y = camPos;
 		actionCam.transform.position = camPosition;
 		
 		if(actionCam.transform.position.y >= camMaxHeight) {
 		   	Vector3 camClamped = actionCam.transform.position;
 		   	camClamped.y = camMaxHeight;
 		 	actionCam.transform.position = camClamped;
 		}
 		
 	} else {
		fluidTop = transform.position.y + transform.localScale.z / 2 * 10;
		// Top of the fluid column, converted and rounded to two decimals; a top at 110.75 gives 10.
		Globals.correctVal = Mathf.Round((169.5f - fluidTop)/5.875f*100)/100;
		Globals.playStatus = 3;
 	}
 }

}

public void addTropfen() {
 Instantiate(tropfen, new Vector3(0.5f, -2, 2), transform.rotation);
}

	
}
