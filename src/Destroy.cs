using UnityEngine;

public class Destroy : MonoBehaviour
{
	public float timeLife = 0.0f;

	// Use this for initialization
	void Start ()
	{
		// Destroys this GameObject timeLife seconds after Start; with the default 0 it is removed
		// at the end of the current frame.
		Destroy(gameObject, timeLife);
	}
}
