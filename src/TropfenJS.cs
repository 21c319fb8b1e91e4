/*
 * Each frame logs the sphere's height and, once it drops below -41, destroys the sphere and this
 * component.
 */
using System;

[Serializable]
public class TropfenJS : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject tropfenSphere;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		UnityEngine.MonoBehaviour.print(tropfenSphere.transform.position.y);
		// The negated test also fires for NaN.
		if (!(tropfenSphere.transform.position.y >= -41))
		{
			UnityEngine.Object.Destroy(tropfenSphere);
			UnityEngine.Object.Destroy(this);
		}
	}
	
	public virtual void Main()
	{
	}
}
