/// <summary>
/// Each frame sizes this object's particles by how far Globals.addLevel has got toward
/// Globals.valTillTurn. emitParticle releases one particle when FluidPipetteparticle calls it.
/// </summary>
[System.Serializable]
public class FluidParticles : UnityEngine.MonoBehaviour 
{
    public FluidParticles() {}
    public virtual void Start()
    {}
    public virtual void Update()
    {
        // Lifetime is five times the cube of that ratio, clamped to 1..9. A ratio of 1 gives
        // lifetime 5, speed -10.75 and size 4.5, which is capped at 3.
        float lifetime = Globals.addLevel / Globals.valTillTurn * (Globals.addLevel / Globals.valTillTurn) * (Globals.addLevel / Globals.valTillTurn) * 5;
        UnityEngine.MonoBehaviour.print("-> " + lifetime + "    Globals.addLevel: " + Globals.addLevel + "     Globals.valTillTurn: " + Globals.valTillTurn);
        if (lifetime > 9)
            lifetime = 9;
        if (lifetime < 1)
            lifetime = 1;
        float speed = -12 + lifetime / 4;
        if (speed > -5)
            speed = -5;
        float size = lifetime - 1 + lifetime / 10;
        if (size > 3)
            size = 3;
        particleSystem.startLifetime = lifetime;
        particleSystem.startSpeed = speed;
        particleSystem.startSize = size;
    }

    public virtual void emitParticle()
    {
        particleSystem.Emit(1);
    }
    public virtual void Main() {}
}
