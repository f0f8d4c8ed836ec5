/*
 * Holds a public HintObj reference and has no behaviour of its own.
 */
using UnityEngine;

public class ManHint : MonoBehaviour
{
	public	GameObject HintObj;
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
