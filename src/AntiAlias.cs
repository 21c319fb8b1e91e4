/// <summary>
/// Sets the game's anti-aliasing when it starts.
/// </summary>
[System.Serializable]
public class AntiAlias : UnityEngine.MonoBehaviour 
{
    public AntiAlias() {}
    public virtual void Start()
    {
        // Requests 8x multisampling for the whole game once this component starts; later quality
        // changes can override it.
        UnityEngine.QualitySettings.antiAliasing = 8;
    }
    public virtual void Main() {}
}
