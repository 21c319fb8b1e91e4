[System.Serializable]
public class CamPos : UnityEngine.MonoBehaviour 
{
    public CamPos() {}
    public virtual void Start()
    {
        // Aspect ratio times 14: a 1024x768 landscape screen gives 10.5; a 1080x2160 portrait
        // screen gives 2*14 = 28.
        float camX = (float)UnityEngine.Screen.height / UnityEngine.Screen.width * 14;
        UnityEngine.Vector3 pos = transform.position;
        pos.x = camX;
        transform.position = pos;
    }
    public virtual void Update() {}
    public virtual void Main() {}
}
