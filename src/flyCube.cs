/*
 * Drives one spawned cube. It grows from zero to full size in its first eighth of a second, moves
 * by moveVector each frame, shrinks to nothing in its last quarter second, and destroys itself
 * after lifeTime seconds.
 */
using UnityEngine;

public class flyCube : MonoBehaviour 
{
	public Vector3 moveVector;
	public float lifeTime = 10f;
    public Color color = Color.white;
	public float size = 1f;
	private float growFactor;
	private Renderer render;
	
	// Use this for initialization
	void Start () 
	{
		transform.localScale = new Vector3(growFactor, growFactor, growFactor);
		// Start runs after the spawner has set lifeTime, so the destroy uses the spawner's value.
		Destroy(gameObject, lifeTime);
		render = GetComponentInChildren<Renderer>();
		render.material.color = color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// лайв тайм
		lifeTime -= Time.deltaTime;
		
		// скейлимся
		if (growFactor < 1)
		{
			growFactor += Time.deltaTime * 8;
			if (growFactor > 1) growFactor = 1;
			transform.localScale = new Vector3(growFactor, growFactor, growFactor) * size;
		}
		
		// Scale is lifeTime*4*size, so the cube is full size with 0.25 s left and zero size at 0
		// s.
		if (lifeTime < 0.25f)
		{
			growFactor += Time.deltaTime * 8;
			transform.localScale = new Vector3(lifeTime * 4, lifeTime * 4, lifeTime * 4) * size;
		}
		
		// апдейт положения
		transform.Translate(moveVector * Time.deltaTime);
	}
}
