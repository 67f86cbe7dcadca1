/*
 * Sets this object's renderer sorting order and sorting layer from the inspector values at start.
 */
using UnityEngine;

public class BringTextToFront : MonoBehaviour {

	// Use this for initialization
	public int layer ;
    public int SortingLayerID;
	void Start () 
	{
		GetComponent<Renderer>().sortingOrder = layer;
        GetComponent<Renderer>().sortingLayerID = SortingLayerID;
	}
	
}
