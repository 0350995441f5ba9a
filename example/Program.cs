// The host's part: builds the objects that the Unity scene held, plays the whole timeline in frames
// of 1/60 s and, as the renderer's stand-in, prints what is on screen once a second of demo time.
using System.Linq;
using UnityEngine;

public static class Program
{
	// Begins a new scene with the controller, the flash and the title; the cube and phrase prefabs
	// are templates out of the scene.
	public static timeController Build()
	{
		PlayerLoop.NewScene();
		GameObject cube = new GameObject(false) { tag = "dis" };
		cube.AddComponent<Renderer>();
		cube.AddComponent<rotateScript>();
		GameObject phrase = new GameObject(false);
		phrase.AddComponent<TextMesh>();
		GameObject flash = new GameObject();
		flash.AddComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
		TextMesh title = new GameObject().AddComponent<TextMesh>();
		title.text = string.Empty;
		timeController controller = new GameObject().AddComponent<timeController>();
		controller.rotaCube = cube.AddComponent<flyCube>();
		controller.opaText = phrase.AddComponent<flyText>();
		controller.bum = flash.AddComponent<bumCube>();
		controller.mainText = title;
		return controller;
	}

	public static int Main()
	{
		timeController controller = Build();
		Material flash = controller.bum.GetComponent<Renderer>().material;
		int second = 0;
		while (controller.currentTime < 102.23f + 2f && PlayerLoop.Frame(1f / 60f))
		{
			if (controller.currentTime < second + 1)
				continue;
			second++;
			string phrases = string.Concat(Object.FindObjectsOfType<flyText>()
				.Select(p => p.GetComponent<TextMesh>()).Select(t => string.Format(" | '{0}' {1:F2}", t.text, t.color.a)));
			System.Console.WriteLine("{0,6:F2} s  cubes {1,4}  flash {2:F2}  title '{3}' {4:F3}{5}", controller.currentTime,
				GameObject.FindGameObjectsWithTag("dis").Length, flash.color.a, controller.mainText.text,
				controller.mainText.characterSize, phrases);
		}
		return 0;
	}
}
