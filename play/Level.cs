using System;
using UnityEngine;

/// <summary>
/// A level's scene, built in code from the game's classes as Unity would load it from its scene
/// file (art is blank: plain objects, boxes, tags), and the player's input on it. The on-screen
/// controls are boxes in front of a camera; a press at a control's x and y hits it.
/// </summary>
public abstract class Level {
	public const float Dt = 0.02f;
	public GameObject cam, controls, left, right, up, dialog;
	public TimeController time;
	public GameDialogs dialogs;

	protected Level(int loadedLevel) {
		Engine.Clear();
		Application.loadedLevel = loadedLevel;
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged", bool active = true) {
		var o = new GameObject(name) { tag = tag };
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		o.SetActive(active);
		return o;
	}

	public static GameObject Box(GameObject o, bool trigger = false, float sx = 1, float sy = 1, float sz = 1) {
		var box = o.AddComponent<BoxCollider>();
		box.isTrigger = trigger;
		box.size = new Vector3(sx, sy, sz);
		return o;
	}

	public static T Add<T>(GameObject o) where T : Component, new() => o.AddComponent<T>();

	/// <summary>The main camera with its TimeController and GameDialogs, far above the level.</summary>
	protected void MainCamera(GameObject car, bool enabled = true) {
		cam = Obj("Main Camera", 0, 100, 0, tag: "MainCamera");
		Add<Camera>(cam).enabled = enabled;
		dialog = Obj("success dialog", active: false);
		time = Add<TimeController>(cam);
		dialogs = Add<GameDialogs>(cam);
		dialogs.successDialog = dialog;
		time.Car = dialogs.car = car;
	}

	/// <summary>The left, right and up controls on the given camera.</summary>
	protected void Controls(GameObject onCamera) {
		controls = Obj("controls", parent: onCamera);
		time.leftCube = left = Box(Obj("left", -3, 0, 1, controls));
		time.rightCube = right = Box(Obj("right", 3, 0, 1, controls));
		time.upCube = up = Box(Obj("up", 0, 2, 1, controls));
		dialogs.joyStick1 = controls;
	}

	public static void Run(float seconds) {
		for (int i = (int)Math.Round(seconds / Dt); i > 0; i--) Engine.Step(Dt);
	}

	public static void Hold(GameObject control, float seconds) {
		Input.Press(control.transform.localPosition.x, control.transform.localPosition.y);
		Run(seconds);
		Input.Release();
	}

	public static void Click(GameObject control) => Hold(control, Dt);

	public static void Say(string line) => Console.WriteLine("> " + line);

	public bool Success => dialog.activeSelf;

	public abstract void Play();
}
