/// <summary>
/// Component whose Start, Update and Main bodies are empty, so it adds no behavior.
/// </summary>
[System.Serializable]
public class FluessigkeitUmschlag : UnityEngine.MonoBehaviour 
{
    public FluessigkeitUmschlag() {}
    public virtual void Start()
    {}
    public virtual void Update()
    {}
    public virtual void Main() {}
}
