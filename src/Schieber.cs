/*
 * On start, places the mcSchieber clip from the SWF on the overlay stage at two thirds of the
 * screen width and half the height.
 */
using UnityEngine;
using pumpkin.display;

[System.Serializable]
public class Schieber : MonoBehaviour { private float MovieClipScale;
private Stage stage;

private MovieClip mcSchieber;
public Schieber() {
        
}
public void Start() {
 stage = MovieClipOverlayCameraBehaviour.instance.stage;
 
 float MovieClipScaleX = Screen.width / 1024.0f;
 float MovieClipScaleY = Screen.height / 768.0f;
 
 // The smaller ratio to the 1024x768 layout keeps the clip on screen, so 1280x720 gives 0.9375.
 if(MovieClipScaleX <= MovieClipScaleY) MovieClipScale = MovieClipScaleX;
 else MovieClipScale = MovieClipScaleY;
 
 mcSchieber = new MovieClip("FlashRes/GUI_Gameplay.swf:mcSchieber");
 mcSchieber.x = Screen.width/3*2;
 mcSchieber.y = Screen.height/2;
 mcSchieber.scaleX = MovieClipScale;
 mcSchieber.scaleY = MovieClipScale;
 stage.addChild(mcSchieber);
}

public void Update() {
}
}
