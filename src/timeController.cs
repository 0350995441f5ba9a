/*
 * Plays a fixed timeline. Start fills demoEvents with timed entries that name private methods, and
 * Update calls each one by name once the clock reaches its start time. One-time entries run once.
 * Any other entry becomes the per-frame procedure and runs every frame until a later entry
 * replaces it. The procedures spawn flyCube copies of rotaCube, move a shared pool of 256 cubes,
 * show flyText phrases or trigger the bumCube flash. delayCount is timer and phase state shared by
 * the procedures that run one after another.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One timeline entry: a start time in seconds, a method name for Invoke, and whether to run the
/// method once or every frame from then on.
/// </summary>
public class Event
{
	public float startTime;
	public string func;
	public bool oneTime;
	
	public Event(float time, string func, bool oneTime)
	{
		this.startTime = time;
		this.func = func;
		this.oneTime = oneTime;
	}
}

public class timeController : MonoBehaviour 
{
	public List<Event> demoEvents = new List<Event>();
	public int currentEvent;
	public float currentTime;
	/// <summary>
	/// Name of the method invoked every frame; it starts as the empty procedure.
	/// </summary>
	string constProc = "nullProc";
	/// <summary>
	/// Pool of persistent cubes that eInit4 fills and that eFlow4, eFlow5 and eBum5 index from 0 to
	/// 255.
	/// </summary>
	List<flyCube> cubes = new List<flyCube>();
	float delayCount = 1f;
	float fxCount;
	public flyCube rotaCube;
	public flyText opaText;
	public bumCube bum;
	public TextMesh mainText;
    // Use this for initialization
	void Start () 
	{
        Cursor.visible = false;
		currentTime = 0;
		
		currentEvent = 0;
		// eSeed and the first eStartCube share 1.24 s, and only one entry fires per frame, so the
		// seed is applied first and the cube spawns a frame later.
		demoEvents.Add(new Event(1.24f, "eSeed", true));

        // Each batch adds six stationary cubes 0.4 s apart, for example at 1.24, 1.64 and so on up
        // to 3.24 s.
        for (int i = 0; i < 6; i++)
        {
		    demoEvents.Add(new Event(1.24f + 0.4f*i, "eStartCube", true));
		}

        for (int i = 0; i < 6; i++)
        {
		    demoEvents.Add(new Event(4.46f + 0.4f*i, "eStartCube", true));
		}
		
        for (int i = 0; i < 6; i++)
        {
		    demoEvents.Add(new Event(7.76f + 0.4f*i, "eStartCube", true));
		}

        for (int i = 0; i < 6; i++)
        {
		    demoEvents.Add(new Event(11.16f + 0.4f*i, "eStartCube", true));
		}
		

		
		demoEvents.Add(new Event(14f, "eBum", true));
		
		demoEvents.Add(new Event(14.11f, "eFlow1", false));
		demoEvents.Add(new Event(15.2f, "ePhrase1", true));
		demoEvents.Add(new Event(19.2f, "ePhrase2", true));
		
		// Not one-time, so it replaces eFlow1 as the per-frame procedure and spawning stops.
		demoEvents.Add(new Event(25.01f, "nullProc", false));
		demoEvents.Add(new Event(27f, "eBum", true));
		
		demoEvents.Add(new Event(27.01f, "eKill", true));
		demoEvents.Add(new Event(27.02f, "eFlow2", false));
		demoEvents.Add(new Event(28.2f, "ePhrase3", true));
		demoEvents.Add(new Event(32.2f, "ePhrase4", true));
		
		demoEvents.Add(new Event(32.3f, "nullProc", false));
		demoEvents.Add(new Event(41.3f, "eBum", true));
		
		demoEvents.Add(new Event(41.31f, "eKill", true));
		demoEvents.Add(new Event(41.32f, "eFlow3", false));
		demoEvents.Add(new Event(42.32f, "ePhrase5", true));
		demoEvents.Add(new Event(46.32f, "ePhrase6", true));
		
		demoEvents.Add(new Event(54.56f, "eBum", true));
		demoEvents.Add(new Event(54.57f, "eKill", true));

		demoEvents.Add(new Event(55.40f, "eBum", true));
		demoEvents.Add(new Event(55.41f, "eKill", true));

		demoEvents.Add(new Event(57.80f, "eBum", true));
		demoEvents.Add(new Event(57.81f, "eKill", true));

		demoEvents.Add(new Event(58.48f, "eBum", true));
		demoEvents.Add(new Event(58.50f, "eKill", true));

		demoEvents.Add(new Event(61.20f, "eBum", true));
		demoEvents.Add(new Event(61.21f, "eKill", true));

		demoEvents.Add(new Event(61.70f, "eBum", true));
		demoEvents.Add(new Event(61.71f, "eKill", true));
		
		demoEvents.Add(new Event(62.80f, "eBum", true));
		demoEvents.Add(new Event(62.81f, "eKill", true));

		demoEvents.Add(new Event(63.30f, "eBum", true));
		demoEvents.Add(new Event(63.31f, "eKill", true));

		demoEvents.Add(new Event(64.50f, "eBum", true));
		// Switches the per-frame procedure to the empty one before eKill and eInit4 run.
		demoEvents.Add(new Event(64.51f, "nullProc", false));
		demoEvents.Add(new Event(64.52f, "eKill", true));
		demoEvents.Add(new Event(64.53f, "eInit4", true));
		demoEvents.Add(new Event(64.54f, "eFlow4", false));
		demoEvents.Add(new Event(66.53f, "ePhrase7", true));
		demoEvents.Add(new Event(70.53f, "ePhrase8", true));
		
		demoEvents.Add(new Event(80.20f, "eBum", true));
		
		demoEvents.Add(new Event(80.21f, "nullProc", false));
		demoEvents.Add(new Event(80.22f, "eInit5", true));
		demoEvents.Add(new Event(80.23f, "eFlow5", false));
		
		demoEvents.Add(new Event(82.23f, "ePhrase9", true));
		demoEvents.Add(new Event(86.23f, "ePhrase10", true));
		
		demoEvents.Add(new Event(93.49f, "eBum", true));
		demoEvents.Add(new Event(93.5f, "eBum5", true));

		demoEvents.Add(new Event(100.23f, "ePhrase11", true));
		demoEvents.Add(new Event(102.23f, "ePhrase12", true));
	}
	
	// Update is called once per frame
	void Update () 
	{
		currentTime += Time.deltaTime;

		// Only the next entry is checked, so the list must stay in ascending time order. After a
		// long frame, overdue entries fire one per frame.
		if (currentEvent < demoEvents.Count)
		{
			Event nextEvent = demoEvents[currentEvent];
			
			if (currentTime >= nextEvent.startTime)
			{
				currentEvent ++;
				if (nextEvent.oneTime)
					Invoke(nextEvent.func, 0f);
				else constProc = nextEvent.func;
			}
		}
		
		// This runs after dispatch, so a procedure chosen this frame also runs this frame.
		Invoke(constProc, 0f);
		
		// After eBum5 sets the size to 0, growing by 0.01 per second reaches 0.18 in about 18
		// seconds.
		if (mainText.characterSize < 0.18f)
			mainText.characterSize += 0.01f * Time.deltaTime;
	}
	
    private void eKill()
    {
        // Only objects with the tag "dis" are removed; pool cubes made in eInit4 carry whatever
        // tag the rotaCube prefab has.
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("dis");

        foreach (GameObject current in cubes)
        {
            Destroy(current);
        }
    }
	
	private void eFlow1()
	{
		// The shared delayCount is used here as a countdown, so a pair is spawned every 0.25 s.
		delayCount -= Time.deltaTime;
		
		if (delayCount < 0f)
		{
			delayCount = 0.25f;
			// The integer overload of Random.Range gives a depth of 10 to 15 below the controller;
			// the rising speed is 6 to 8.
			Vector3 position = new Vector3(Random.Range(-13f, 13f), -Random.Range(10, 16), Random.Range(0f, 16f));
			
			flyCube cube = (flyCube)Instantiate(rotaCube, transform.position + position, transform.rotation);
			cube.moveVector = new Vector3(0, 6 + Random.Range(0, 3), 0);
			cube.lifeTime = 8;
			
			position = new Vector3(Random.Range(-13f, 13f), Random.Range(10, 16), Random.Range(0f, 16f));
			
			flyCube c = (flyCube)Instantiate(rotaCube, transform.position + position, transform.rotation);
			c.moveVector = new Vector3(0, -6 -Random.Range(0, 3), 0);
			c.lifeTime = 8;
		}
	}
	
	/// <summary>
	/// Spawns one cube per frame at a random spot to the left. It moves right at 4 units per second
	/// and lives 10 s, so the spawn rate follows the frame rate.
	/// </summary>
	private void eFlow2()
	{
		Vector3 position = new Vector3(Random.Range(-64f, -14f), Random.Range(-4.5f, 4.5f), 4);
		
		flyCube cube = (flyCube)Instantiate(rotaCube, transform.position + position, transform.rotation);
		cube.moveVector = new Vector3(4, 0, 0);
		cube.lifeTime = 10;
	}
	
	private void eFlow3()
	{
		// delayCount is used here as a phase that advances 1.25 radians per second. It starts from
		// whatever value eFlow1 left.
		delayCount += Time.deltaTime * 1.25f;
		Vector3 position = new Vector3(8 * Mathf.Sin(delayCount), 4 * Mathf.Cos(delayCount), 4 * Mathf.Cos(delayCount) * Mathf.Sin(delayCount * delayCount));
		
		// Every frame leaves two stationary 2-second cubes along two moving curves, which draws
		// trails.
		flyCube cube = (flyCube)Instantiate(rotaCube, transform.position + position, transform.rotation);
		cube.moveVector = Vector3.zero;
		cube.lifeTime = 2;
		
		Vector3 secondPosition = new Vector3(8 * Mathf.Sin(-delayCount), 4 * Mathf.Cos(-delayCount * 0.4f), 4 * Mathf.Cos(delayCount * 0.1f) * Mathf.Sin(-delayCount));
		
		flyCube c = (flyCube)Instantiate(rotaCube, transform.position + secondPosition + (position * 0.1f), transform.rotation);
		c.moveVector = Vector3.zero;
		c.lifeTime = 2;
	}
	
	private void eInit4()
	{
		// Must run once, on an empty pool, because the loop indexes cubes[i] straight after
		// adding. The lifetimes of 1400 to 1459 s keep the pool alive past the timeline's last
		// entry.
		for(int i = 0; i < 256; i++)
		{
			cubes.Add((flyCube)Instantiate(rotaCube));
			cubes[i].moveVector = Vector3.zero;
			cubes[i].lifeTime = 1400 + Random.Range(0, 60);
			// Indices 129 to 255 turn gray; the color takes effect in each cube's Start.
			if (i > 128)
				cubes[i].color = Color.gray;
		}
	}
	
	private void eFlow4()
	{
		delayCount += Time.deltaTime *1.1f;
		// The first 128 cubes form a wide helix. For example, i=0 with delayCount=0 gives (0,
		// -57.6, 40), and rising delayCount slowly lifts the whole column.
		for (int i = 0; i < 128; i++)
		{
			cubes[i].transform.position = 
				new Vector3
				(24 * Mathf.Sin(i * 0.1f + delayCount), 
					(i - 96 + delayCount) * 0.6f, 
					24 + 16 * Mathf.Cos(i * 0.1f + delayCount * i * 0.01f));
		}
		
		// The second 128 cubes form a narrower helix at the same heights, since i%128 maps
		// 128..255 to 0..127.
		for (int i = 128; i < 256; i++)
		{
			cubes[i].transform.position = 
				new Vector3
				(4 * Mathf.Sin(i * 0.1f + delayCount), 
					((i % 128) - 96 + delayCount) * 0.6f, 
					24 - 8 * Mathf.Cos(i * 0.05f - delayCount * i * 0.01f));
		}
	}
	
	private void eInit5()
	{
		// Resets the shared phase so that eFlow5 starts its wave at zero.
		delayCount = 0f;
	}
	
	private void eFlow5()
	{
		delayCount += Time.deltaTime * 1.1f;
		fxCount += Time.deltaTime;
		
		// The pool is arranged as two waves only while mainText is empty. After eBum5 writes text,
		// positioning stops and the cubes keep their drift.
		if (mainText.text == string.Empty)
		{
			for (int i = 0; i < 128; i++)
			{
				// x runs from -64 to 63 by index, with a small cosine wobble.
				cubes[i].transform.position = new Vector3(-64 + i + 2 * Mathf.Cos( -delayCount * i * 0.01f), 
					(4 * Mathf.Cos(i * delayCount * 0.02f)) * Mathf.Cos(i * 0.1f), 
					8 + 12 * Mathf.Sin(i * 0.1f + delayCount));
			}
			
			for (int i = 128; i < 256; i++)
			{
				int safeI = i - 128;
				cubes[i].transform.position = new Vector3(-64 + safeI + 2 * Mathf.Cos(delayCount * safeI * 0.015f), 
					(8 * Mathf.Cos(safeI * delayCount * 0.025f)) * Mathf.Cos(safeI * 0.15f), 
					8 + 12 * Mathf.Sin(safeI * 0.15f + delayCount));
			}
		}
			// Runs every frame, with or without text: a red half-size cube that rises 6 to 8 units
			// per second.
			Vector3 position = new Vector3(Random.Range(-64f, 64f), Random.Range(-40, 40), Random.Range(-12f, 64f));
			
			flyCube cube = (flyCube)Instantiate(rotaCube, transform.position + position, transform.rotation);
			cube.moveVector = new Vector3(0, 6 + Random.Range(0, 3), 0);
			cube.size = 0.5f;
			cube.lifeTime = 8;
			cube.color = Color.red;
			
			
			fxCount = 0f;
		
	}
	
	
	private void eBum5()
	{
		for (int i = 0; i < 256; i++)
		{
			// The integer Random.Range gives each axis a speed from -2 to 1, so the pool scatters
			// slowly.
			cubes[i].moveVector = new Vector3(Random.Range(-2,2), Random.Range(-2,2), Random.Range(-2,2));
		}
		
		mainText.text = "prcptrn";
		// A size of 0 lets the growth in Update enlarge the title from nothing.
		mainText.characterSize = 0f;
	}
	
	private void nullProc()
	{
		//empty proc
	}
	
	private void eBum()
	{
		//boom, boom, boom..
		bum.fadeDelta = 0.5f;
		// setAlpha(1) starts the flash.
		bum.setAlpha(1f);
		// Clearing the text also makes eFlow5 resume positioning the pool, if it is the active
		// procedure.
		mainText.text = string.Empty;
	}
	
	private void ePhrase1()
	{
		// Each phrase lives 7 s: 1 s fade-in, 5 s solid, 1 s fade-out.
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "i was born in the dark";
		text.position = new Vector3(-1.5f, -3, 0);
		text.color = Color.black;
		text.speed = 0.1f;
		text.lifeTime = 7;
	}
	
	private void ePhrase2()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "full of light ";
		text.position = new Vector3(4, -4, 0);
		text.color = Color.white;
		text.speed = 0.8f;
		text.lifeTime = 7;
	}
	
	private void ePhrase3()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "i lived in the chaos";
		text.position = new Vector3(-1.5f, -0.5f, 0);
		text.color = Color.black;
		text.speed = 0.1f;
		text.lifeTime = 7;
	}
	
	private void ePhrase4()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "full of order ";
		text.position = new Vector3(4, 0.5f, 0);
		text.color = Color.black;
		text.speed = 0.8f;
		text.lifeTime = 7;
	}
	
	private void ePhrase5()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "i travelled so far";
		text.position = new Vector3(-1.5f, 4, 0);
		text.color = Color.black;
		text.speed = 0.1f;
		text.lifeTime = 7;
	}
	
	private void ePhrase6()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "but i stayed where i was";
		text.position = new Vector3(1.5f, 3, 0);
		text.color = Color.white;
		text.speed = 0.8f;
		text.lifeTime = 7;
	}
	
	private void ePhrase7()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "they said that all my life";
		text.position = new Vector3(0, 0.5f, 0);
		text.color = Color.black;
		text.speed = 0.1f;
		text.lifeTime = 7;
	}
	
	private void ePhrase8()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "was just an illusion";
		text.position = new Vector3(0, -0.5f, 0);
		text.color = Color.white;
		text.speed = 0.8f;
		text.lifeTime = 7;
	}
	
	private void ePhrase9()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "and they killed me";
		text.position = new Vector3(0, 0.5f, 0);
		text.color = Color.red;
		text.speed = 0.1f;
		text.lifeTime = 7;
	}
	
	private void ePhrase10()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "i was";
		text.position = new Vector3(0, -0.5f, 0);
		text.color = Color.black;
		text.speed = 0.8f;
		text.lifeTime = 7;
	}
	
	private void ePhrase11()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "chaos constructions";
		text.position = new Vector3(0, 1.8f, 0);
		text.color = Color.red;
		text.speed = 0.1f;
		// The very long lifetime keeps the final title on screen.
		text.lifeTime = 111111111111111f;
	}
	
	private void ePhrase12()
	{
		flyText text = (flyText)Instantiate(opaText, transform.position, transform.rotation);
		text.text = "northgroup";
		text.position = new Vector3(0, -2, 0);
		text.color = Color.white;
		text.speed = 0.8f;
		text.lifeTime = 1111111111f;
	}
	
	private void eReset()
	{
		Application.Quit();
	}
	
	private void eSeed()
	{
		// A fixed seed makes every later Random call repeat the same sequence each run, so the
		// show looks the same every time.
		Random.InitState(123);
	}
	
	private void eStartCube()
	{
		// Each intro cube is stationary and lives 1 s, so it pops in and shrinks away within that
		// second.
		Vector3 position = new Vector3(Random.Range(-10f, 10f), Random.Range(-3.5f, 3.5f), 4);
		
		flyCube cube = (flyCube)Instantiate(rotaCube, transform.position + position, transform.rotation);
		cube.moveVector = Vector3.zero;
		cube.lifeTime = 1;
	}
}
