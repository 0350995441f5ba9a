/*
 * Shows one floating text label. Start applies the text, color and position fields set by the
 * spawner, and the label fades its alpha in over its first second and out over its last second
 * before it is destroyed.
 */
using UnityEngine;

public class flyText : MonoBehaviour 
{
	public Vector3 position;
	public float lifeTime = 10f;
	public float speed = 1f;
    public string text = string.Empty;
    public Color color = Color.white;
    private TextMesh textMesh;
    private float startTime;

    // Use this for initialization
	void Start () 
	{
		textMesh = transform.GetComponent<TextMesh>();
        textMesh.text = text;
		textMesh.color = color;
		transform.position = position;
		Destroy(gameObject, lifeTime);
		startTime = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// прозрачность
		startTime += Time.deltaTime;
		
		lifeTime -= Time.deltaTime;
		
		if (startTime <= 1f)
		{
			color.a = startTime;
			textMesh.color = color;
			textMesh.characterSize = 0.8f;
		}
		
		if (lifeTime < 1f)
		{
			// Alpha equals the seconds left; for example, 0.5 s left gives alpha 0.5.
			color.a = lifeTime;
			textMesh.color = color;
		}
	}
}
