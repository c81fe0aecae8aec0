using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of copies of one prefab, kept under parent while they are not in use.
/// </summary>
public class ObjectsContainer
{
	GameObject prefab;
	GameObject parent;
	List<GameObject> pool = new List<GameObject>();

	public ObjectsContainer( GameObject prefab, GameObject parent )
	{
		this.prefab = prefab;
		this.parent = parent;
	}

	public GameObject GetObject()
	{
		GameObject obj;
		if ( pool.Count > 0 )
		{
			obj = pool[pool.Count - 1];
			pool.RemoveAt( pool.Count - 1 );
		}
		else
		{
			obj = Object.Instantiate( prefab );
			obj.transform.parent = parent.transform;
		}
		obj.SetActive( true );
		return obj;
	}

	public void ReturnObject( GameObject obj )
	{
		obj.SetActive( false );
		obj.transform.parent = parent.transform;
		pool.Add( obj );
	}
}
