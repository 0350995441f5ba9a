/*
 * Runs the object scripts on copies of the prefabs that Program.Build makes and checks their
 * results frame by frame through PlayerLoop. The static scene forbids parallel runs. Every test
 * first calls Build, which clears the scene, and then sets a copy's fields before the first Frame,
 * so Start sees them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is static: no two tests may play at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The object scripts on copies of the prefabs that the example builds, as the player loop runs them.
public class objectTests
{
	const float dt = 1f / 60f;

	/// <summary>
	/// Each call advances the scene by count frames of 1/60 s, with Start, Update and any due
	/// destroys in every frame.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			PlayerLoop.Frame(dt);
	}

	[Fact]
	public void flyCubeGrowsMovesShrinksAndGoes()
	{
		flyCube cube = (flyCube)Object.Instantiate(Program.Build().rotaCube, new Vector3(1f, 2f, 3f), new Quaternion());
		cube.moveVector = new Vector3(0f, 6f, 0f);
		cube.lifeTime = 1f;
		cube.size = 2f;
		cube.color = Color.red;
		Frames(1);
		// After one frame the scale is 8 × 1/60 × size, about 0.267.
		Assert.Equal(8 * dt * 2f, cube.transform.localScale.x, 3);
		Assert.Equal(Color.red, cube.GetComponent<Renderer>().material.color);
		Frames(29);
		Assert.Equal(2f, cube.transform.localScale.y, 3);
		// After 30 frames (0.5 s) the cube has moved 6 × 0.5 = 3 up from its start at y 2.
		Assert.Equal(2f + 6f * 0.5f, cube.transform.position.y, 3);
		Frames(24);
		// At 54 frames (0.9 s) the scale is 0.8.
		Assert.Equal(0.1f * 4 * 2f, cube.transform.localScale.z, 3);
		Assert.Contains(cube, Object.FindObjectsOfType<flyCube>());
		Frames(7);
		// At 61 frames the 1 s life has passed.
		Assert.DoesNotContain(cube, Object.FindObjectsOfType<flyCube>());
	}

	[Fact]
	public void flyTextFadesInStaysAndFadesOut()
	{
		flyText phrase = (flyText)Object.Instantiate(Program.Build().opaText);
		phrase.text = "some words";
		phrase.color = Color.red;
		phrase.position = new Vector3(1f, 2f, 0f);
		phrase.lifeTime = 3f;
		TextMesh mesh = phrase.GetComponent<TextMesh>();
		Frames(30);
		Assert.Equal("some words", mesh.text);
		// Only alpha changes; the colour's red, green and blue stay as given.
		Assert.Equal(new Color(1f, 0f, 0f, mesh.color.a), mesh.color);
		Assert.Equal(new Vector3(1f, 2f, 0f), phrase.transform.position);
		Assert.Equal(0.5f, mesh.color.a, 2);
		Frames(60);
		Assert.Equal(1f, mesh.color.a, 1);
		Frames(60);
		Assert.Equal(0.5f, mesh.color.a, 2);
		// 181 frames is one frame past the 3 s life.
		Frames(31);
		Assert.DoesNotContain(phrase, Object.FindObjectsOfType<flyText>());
	}

	[Fact]
	public void rotateScriptTurnsByItsOwnVectorEveryFrame()
	{
		rotateScript prefab = Program.Build().rotaCube.GetComponent<rotateScript>();
		Transform[] cubes = { ((Component)Object.Instantiate(prefab)).transform, ((Component)Object.Instantiate(prefab)).transform };
		Frames(1);
		Vector3[] first = cubes.Select(c => c.rotation.eulerAngles).ToArray();
		Frames(1);
		Vector3[] second = cubes.Select(c => c.rotation.eulerAngles).ToArray();
		Frames(1);
		for (int i = 0; i < 2; i++)
		{
			// Start turns it by its whole vector and each Update by a frame's share: 1/61 of the first turn.
			Assert.Equal(first[i].x / 61f, second[i].x - first[i].x, 2);
			Assert.Equal(first[i].z / 61f, cubes[i].rotation.eulerAngles.z - second[i].z, 2);
		}
		// Copies of one prefab get different vectors.
		Assert.NotEqual(first[0], first[1]);
	}
}
