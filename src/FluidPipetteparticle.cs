/// <summary>
/// While Globals.playStatus is 1, copies its private RGB values each frame onto the fluid and
/// ruehrer materials, and shifts those values once Globals.addLevel reaches Globals.valTillTurn.
/// emitParticle drives each drop and raises addLevel, the value FluidParticles scales its particles
/// by.
/// </summary>
[System.Serializable]
public class FluidPipetteparticle : UnityEngine.MonoBehaviour 
{
    public UnityEngine.AudioClip theDropSnd;
    public UnityEngine.GameObject fluidparticles;
    public UnityEngine.GameObject fluid;
    public UnityEngine.GameObject ruehrer;
    private float valR;
    private float valG;
    private float valB;

    public FluidPipetteparticle()
    {
        valR = 0.739f;
	    valG = 0.879f;
	    valB = 1.0f;
    }

    public virtual void Start()
    {}
    public virtual void Update()
    {
        if (Globals.playStatus == 1)
        {
            // Once addLevel reaches valTillTurn, red rises at 0.261 per second and green falls at
            // 0.879 per second. Both reach their limits of 1 and 0 after about one second and set
            // colorChanged.
            if (Globals.valTillTurn <= Globals.addLevel)
            {
                if (valR < 1.0f)
                    valR += 0.261f * UnityEngine.Time.deltaTime;
                if (valR > 1.0f)
                {
                    valR = 1.0f;
                    Globals.colorChanged = true;
                }
                if (valG > 0)
                    valG -= 0.879f * UnityEngine.Time.deltaTime;
    
                if (valG < 0)
                {
                    valG = 0;
                    Globals.colorChanged = true;
                }
            }            
		    UnityEngine.Color fluidColor = fluid.transform.renderer.material.color;
		    fluidColor.r = valR;
		    fluidColor.g = valG;
		    fluidColor.b = valB;
		    fluidColor.a = 1.0f;
		    fluid.transform.renderer.material.color = fluidColor;
		    
		    UnityEngine.Color ruehrerColor = ruehrer.transform.renderer.material.color;
		    ruehrerColor.r = valR;
		    ruehrerColor.g = valG;
		    ruehrerColor.b = valB;
		    ruehrerColor.a = 1.0f;
		    ruehrer.transform.renderer.material.color = ruehrerColor;
        }
    }

    /// <summary>
    /// Coroutine: emits the drop, waits 1.18 s, plays the sound, and adds a splash only while red
    /// is below 1. It then adds 0.5 to addLevel, and each drop past valTillTurn increments
    /// tropfAfterSwitch.
    /// </summary>
    public virtual System.Collections.IEnumerator emitParticle()
    {
        particleSystem.Emit(1);
        yield return new UnityEngine.WaitForSeconds(1.18f);
        sndDrop();
        if (valR < 1.0f)
            fluidparticles.GetComponent<FluidParticles>().emitParticle();
        Globals.addLevel += 0.5f;
        if (Globals.addLevel > Globals.valTillTurn)
            Globals.tropfAfterSwitch++;
    }

    public virtual void sndDrop()
    {
        UnityEngine.AudioSource.PlayClipAtPoint(theDropSnd, new UnityEngine.Vector3(0, 1, -10));
    }


    public virtual void Main() {}
}
