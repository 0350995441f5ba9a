using UnityEngine;

public class rotateScript : MonoBehaviour 
{
	private Vector3 randomVector;
    // Use this for initialization
	void Start () 
	{
		
		// Random.Range with ints excludes the max, so each axis spins at -256..255 degrees per
		// second.
		randomVector = new Vector3(Random.Range(-256, 256), Random.Range(-256, 256), Random.Range(-256, 256));
		transform.Rotate(randomVector);
	
	}
	
	// Update is called once per frame
	void Update () 
	{

        transform.Rotate(randomVector * Time.deltaTime);
		// поворачиваемся
	}
}
