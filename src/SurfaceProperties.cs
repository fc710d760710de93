/*
 * Component that exposes the fields of its Surface value as properties, so other code can read and
 * set them on the GameObject.
 */
using UnityEngine;

public class SurfaceProperties : MonoBehaviour
{
	public Surface surface;
	public SurfaceType type
	{
		get { return surface.type;}
		set { surface.type = value;}
	}
	public float drag
	{
		get { return surface.drag;}
		set { surface.drag = value;}
	}
	public float angularDrag
	{
		get { return surface.angularDrag;}
		set { surface.angularDrag = value;}
	}
	public float tire
	{
		get { return surface.tire;}
		set { surface.tire = value;}
	}
	
	public float tireSide
	{
		// A tireSide of 0 falls back to tire: tire 1.2 and tireSide 0 return 1.2.
		get { if(surface.tireSide == 0) return tire;
              return surface.tireSide;}
        set { surface.tireSide = value;}
	}
	public float viscosity
	{
		get { return surface.viscosity;}
		set { surface.viscosity = value;}
	}
}
