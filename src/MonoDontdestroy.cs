/*
 * A singleton subclass whose Init adds nothing and returns the base result.
 */
using UnityEngine;

public class MonoDontdestroy : MonoSingletonDontDestroy<MonoDontdestroy>
{	
	void Start () { 
	}

	public override bool Init () { 
		return base.Init ();
	}
}
