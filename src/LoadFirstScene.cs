/*
 * Loads the scene at build index 1 as soon as this starts.
 */
using UnityEngine;

[System.Serializable]
public class LoadFirstScene : MonoBehaviour { public LoadFirstScene() {
        
}
public void Start() {
 Application.LoadLevel(1);
}

public void Update() {
}
}
