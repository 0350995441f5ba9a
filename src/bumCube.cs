using UnityEngine;

public class bumCube : MonoBehaviour 
{
	public float fadeDelta;
	private Renderer render;
	
	// Use this for initialization
	void Start () 
	{
		render = GetComponentInChildren<Renderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// the flash fades by fadeDelta per second down to 0
		float alpha = render.material.color.a - fadeDelta * Time.deltaTime;
		setAlpha(alpha > 0f ? alpha : 0f);
	}
	
	public void setAlpha(float alpha)
	{
		Color color = render.material.color;
		color.a = alpha;
		render.material.color = color;
	}
}
