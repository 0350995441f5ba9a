/*
 * Plays the demo timeline from a fresh Program.Build and checks event timing, spawned cubes, the
 * flash, phrases and titles. It uses helpers that step frames until a time or collect new cubes.
 * Because each Build clears the static scene, every test starts from time 0.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The timeline played from 0 through timeController, as the example builds the scene.
public class timelineTests
{
	const float dt = 1f / 60f;

	/// <summary>
	/// Stops at the first frame whose currentTime reaches time, so it can overshoot by up to one
	/// frame.
	/// </summary>
	static void PlayTo(timeController controller, float time)
	{
		while (controller.currentTime < time)
			PlayerLoop.Frame(dt);
	}

	// Plays the given number of frames and returns the cubes that came out meanwhile.
	static List<flyCube> Spawned(int frames)
	{
		flyCube[] before = Object.FindObjectsOfType<flyCube>();
		List<flyCube> cubes = new List<flyCube>();
		for (int i = 0; i < frames; i++)
		{
			PlayerLoop.Frame(dt);
			// Except(before) drops cubes that were alive before the call. Except(cubes) keeps each
			// cube from being added twice.
			cubes.AddRange(Object.FindObjectsOfType<flyCube>().Except(before).Except(cubes));
		}
		return cubes;
	}

	/// <summary>
	/// Counts only copies, since the cube prefab is kept out of the scene.
	/// </summary>
	static int Cubes() { return GameObject.FindGameObjectsWithTag("dis").Length; }

	[Fact]
	public void theExamplePlaysToTheEndAndPrintsEverySecond()
	{
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try { Assert.Equal(0, Program.Main()); }
		finally { System.Console.SetOut(console); }
		string[] lines = output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
		// Main prints at each whole second while the time is below 104.23, so seconds 1 through
		// 104 give 104 lines.
		Assert.Equal(104, lines.Length);
		Assert.Contains("title 'prcptrn'", lines.Last());
		Assert.EndsWith("| 'chaos constructions' 1.00 | 'northgroup' 1.00", lines.Last());
	}

	[Fact]
	public void eventsFireAtTheirTimesOneAFrameAndTheLastProcedureGoesOn()
	{
		timeController controller = Program.Build();
		PlayTo(controller, 1.2f);
		Assert.Equal(0, controller.currentEvent);
		PlayTo(controller, 1.24f);
		Assert.Equal(1, controller.currentEvent);
		// Event 1 spawns nothing. The first cube comes one frame later with event 2.
		Assert.Equal(0, Cubes());
		PlayerLoop.Frame(dt);
		Assert.Equal(2, controller.currentEvent);
		Assert.Equal(1, Cubes());
		// eFlow2 runs every frame from 27.02 s until nullProc replaces it at 32.3 s.
		PlayTo(controller, 30f);
		int flowing = Cubes();
		PlayerLoop.Frame(dt);
		Assert.Equal(flowing + 1, Cubes());
		PlayTo(controller, 33f);
		flowing = Cubes();
		PlayerLoop.Frame(dt);
		// After 32.3 s nothing spawns.
		Assert.Equal(flowing, Cubes());
		// After the last event, eFlow5 still spawns a cube each frame.
		PlayTo(controller, 103f);
		Assert.Equal(controller.demoEvents.Count, controller.currentEvent);
		Assert.Single(Spawned(1));
		Assert.Equal(controller.demoEvents.Count, controller.currentEvent);
	}

	static List<Vector3> IntroCubes()
	{
		Program.Build();
		List<flyCube> cubes = Spawned(14 * 60);
		// Fourteen seconds of intro give exactly 24 cubes.
		Assert.Equal(24, cubes.Count);
		return cubes.Select(c => c.transform.position).ToList();
	}

	[Fact]
	public void eSeedMakesTheIntroCubesComeOutAtTheSamePlaces()
	{
		// Both runs match only if the random generator is reseeded during the timeline.
		Assert.Equal(IntroCubes(), IntroCubes());
	}

	[Fact]
	public void eBumFlashesAndFadesOverTwoSeconds()
	{
		timeController controller = Program.Build();
		Material flash = controller.bum.GetComponent<Renderer>().material;
		PlayTo(controller, 13.9f);
		Assert.Equal(0f, flash.color.a);
		// A title is set by hand to check that the flash clears it.
		controller.mainText.text = "title";
		PlayTo(controller, 14f);
		Assert.Equal(1f, flash.color.a, 2);
		Assert.Equal(string.Empty, controller.mainText.text);
		PlayTo(controller, 15f);
		// The alpha drops by about 0.5 a second. bumCube.Update clamps it at 0, which keeps it at
		// 0 afterwards.
		Assert.Equal(0.5f, flash.color.a, 1);
		PlayTo(controller, 16.1f);
		Assert.Equal(0f, flash.color.a);
		PlayTo(controller, 17f);
		Assert.Equal(0f, flash.color.a);
	}

	[Fact]
	public void eKillClearsTheEarlierFlow()
	{
		timeController controller = Program.Build();
		PlayTo(controller, 26.9f);
		GameObject[] earlier = GameObject.FindGameObjectsWithTag("dis");
		Assert.NotEmpty(earlier);
		PlayTo(controller, 27.05f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("dis").Intersect(earlier));
	}

	[Fact]
	public void flowsSpawnTheirCubes()
	{
		timeController controller = Program.Build();
		// eFlow1: a rising and a falling cube every 0.25 s.
		PlayTo(controller, 16f);
		List<flyCube> flow = Spawned(4 * 60);
		// Four seconds at one pair per 0.25 s gives 16 pairs (32 cubes). The frames at the
		// window's edges can cost one pair.
		Assert.InRange(flow.Count, 30, 32);
		Assert.Equal(flow.Count / 2, flow.Count(c => c.moveVector.y >= 6f));
		Assert.Equal(flow.Count / 2, flow.Count(c => c.moveVector.y <= -6f));
		// eFlow2: a cube each frame, moving right at 4 per second.
		PlayTo(controller, 28f);
		flow = Spawned(60);
		Assert.Equal(60, flow.Count);
		Assert.All(flow, c => Assert.Equal(new Vector3(4f, 0f, 0f), c.moveVector));
		// eFlow3: two cubes each frame.
		PlayTo(controller, 43f);
		Assert.Equal(120, Spawned(60).Count);
		// eInit4 and eFlow4: 256 cubes, 129..255 gray, on two helices.
		PlayTo(controller, 70f);
		// The list order is the scene's order, so index i is spawn order.
		flyCube[] helix = Object.FindObjectsOfType<flyCube>();
		Assert.Equal(256, helix.Length);
		Assert.Equal(Enumerable.Range(129, 127), Enumerable.Range(0, 256).Where(i => helix[i].color.Equals(Color.gray)));
		// From cube 0, y = (0 − 96 + phase) × 0.6, solved for phase.
		float phase = helix[0].transform.position.y / 0.6f + 96f;
		for (int i = 0; i < 256; i++)
		{
			Vector3 position = helix[i].transform.position;
			Assert.Equal(((i % 128) - 96 + phase) * 0.6f, position.y, 2);
			// Both helices share heights. The first 128 cubes have radius 24 and the rest radius
			// 4.
			Assert.Equal((i < 128 ? 24 : 4) * Mathf.Sin(i * 0.1f + phase), position.x, 2);
		}
		// eFlow5: a red half-size rising cube each frame, while the 256 cubes follow its wave.
		PlayTo(controller, 85f);
		flow = Spawned(60);
		Assert.Equal(60, flow.Count);
		Assert.All(flow, c => Assert.True(c.color.Equals(Color.red) && c.size == 0.5f && c.moveVector.y >= 6f));
		// Cube 10 has moved with the wave into these ranges.
		Assert.InRange(helix[10].transform.position.x, -56f, -52f);
		Assert.InRange(helix[10].transform.position.z, -4f, 20f);
	}

	[Fact]
	public void phrasesFadeInAndTheClosingTitlesStay()
	{
		timeController controller = Program.Build();
		PlayTo(controller, 15.19f);
		Assert.Empty(Object.FindObjectsOfType<flyText>());
		PlayTo(controller, 15.7f);
		TextMesh phrase = Object.FindObjectsOfType<flyText>().Single().GetComponent<TextMesh>();
		Assert.Equal("i was born in the dark", phrase.text);
		Assert.Equal(new Color(0f, 0f, 0f, phrase.color.a), phrase.color);
		// The first phrase is black and half faded in at 15.7 s.
		Assert.Equal(0.5f, phrase.color.a, 1);
		PlayTo(controller, 112f);
		Assert.Equal(new[] { "chaos constructions", "northgroup" },
			Object.FindObjectsOfType<flyText>().Select(t => t.GetComponent<TextMesh>().text));
	}

	[Fact]
	public void eBum5SetsAndGrowsTheTitleAndTheCubesDrift()
	{
		timeController controller = Program.Build();
		PlayTo(controller, 93.4f);
		Assert.Equal(string.Empty, controller.mainText.text);
		PlayTo(controller, 94f);
		Assert.Equal("prcptrn", controller.mainText.text);
		Assert.InRange(controller.mainText.characterSize, 0f, 0.006f);
		flyCube cube = Object.FindObjectsOfType<flyCube>().First();
		Vector3 position = cube.transform.position;
		Assert.InRange(cube.moveVector.x, -2f, 1f);
		PlayTo(controller, 104f);
		// The title size grows by 0.01 a second from 93.5 s: 10.5 × 0.01 = 0.105 at 104 s.
		Assert.Equal((104f - 93.5f) * 0.01f, controller.mainText.characterSize, 3);
		// Over the 10 s from 94 to 104 the cube moves by moveVector.x × 10. Frame overshoot allows
		// one decimal of tolerance.
		Assert.Equal(position.x + cube.moveVector.x * 10f, cube.transform.position.x, 1);
	}
}
