[System.Serializable]
public class CamPos : UnityEngine.MonoBehaviour 
{
    public CamPos() {}
    public virtual void Start()
    {
        // Integer division: height/width is 0 on any landscape screen, so camX is 0 there; a
        // 1080x2160 portrait screen gives 2*14 = 28.
        int camX = UnityEngine.Screen.height / UnityEngine.Screen.width * 14;
        UnityEngine.Vector3 pos = ((UnityEngine.Component)this).transform.position;
        pos.x = camX;
        ((UnityEngine.Component)this).transform.position = pos;
    }
    public virtual void Update() {}
    public virtual void Main() {}
}
