/*
 * Spins the object about its local z by degree per second; the default -180 gives a half turn each
 * second.
 */
using UnityEngine;

public class SpriteSpinAnim : MonoBehaviour 
{
	public int degree = -180;
		
	void Update () 
	{
		transform.Rotate(new Vector3(0, 0, degree) * Time.deltaTime, Space.Self);	
	}
}
