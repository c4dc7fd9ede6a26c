/*
 * Builds each playable level's scene from plain objects, boxes and tags, wires the game scripts'
 * fields to those objects, then plays a fixed run of frames and presses. After each step it prints
 * what the scene shows. Every constructor runs after Level's, which empties the engine, so a level
 * holds only its own objects. Play advances time with Run, Hold and Click, which step the engine
 * in 0.02 s frames while a press is held at a control's x and y. LifterLevel adds the lifter, its
 * two cameras and the Load and Hidden helpers that RailsLevel and CraneLevel build on.
 */
using System.Linq;
using UnityEngine;

/// <summary>Missions on level N: its mission typed, then the second one on call.</summary>
public class MissionsLevel : Level {
	public Missions missions;
	public TextMesh label;
	public AudioSource audio;

	/// <summary>
	/// The number goes to Level's constructor as Application.loadedLevel. The label and the audio
	/// source are kept in fields so Show can read back what the Missions script did with them.
	/// </summary>
	public MissionsLevel(int level) : base(level) {
		var ui = Obj("UI");
		label = Add<TextMesh>(Obj("mission label", parent: ui));
		audio = Add<AudioSource>(ui);
		missions = Add<Missions>(ui);
		missions.missionTextMesh = label;
		missions.audioSource = audio;
		// Show's click count is AudioSource.played, which rises by one on every PlayOneShot call,
		// whatever clip is passed.
		missions.clip = new AudioClip();
	}

	void Show(string when) => Say($"{when}: \"{label.text}\" shown: {label.gameObject.activeSelf}, clicks: {audio.played}");

	/// <summary>
	/// Run rounds seconds to 0.02 s frames, so Run(1) is 50 frames, Run(5) is 250 and Run(5.5f) is
	/// 275. The first two checks fall 1 s and 6 s into the scene, the next two 5 s and 10.5 s after
	/// the first StartMissionMessage call, and the last two 1 s and 4 s after the second call.
	/// </summary>
	public override void Play() {
		Run(1);
		Show("after 1 s");
		Run(5);
		Show("after 6 s");
		missions.StartMissionMessage();
		Run(5);
		Show("second mission, after 5 s");
		Run(5.5f);
		Show("5 s later");
		missions.StartMissionMessage(0.1f, "Deliver the wheat");
		Run(1);
		Show("\"Deliver the wheat\", after 1 s");
		Run(3);
		Show("3 s later");
	}
}

/// <summary>The machine selection screen, with the saved cash.</summary>
public class SelectLevel : Level {
	public excavatorselectionscript screen;
	public GameObject select;

	/// <summary>
	/// Level 1 becomes Application.loadedLevel, and PlayerPrefs is emptied before myCash is
	/// written, so cash is the only saved value the screen can read. The camera is made by hand
	/// rather than through MainCamera, so this scene has no TimeController or GameDialogs.
	/// </summary>
	public SelectLevel(int cash) : base(1) {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("myCash", cash);
		cam = Obj("Main Camera", 0, 100, 0, tag: "MainCamera");
		Add<Camera>(cam);
		screen = Add<excavatorselectionscript>(Obj("selection"));
		// The controls are children of the camera at (0, 100, 0), so left sits at world (-3, 100,
		// 1). A press at (-3, 0) casts a ray from (-3, 100, 0) along +z, which enters left's unit
		// box at distance 0.5.
		screen.left = left = Box(Obj("left", -3, 0, 1, cam));
		screen.right = right = Box(Obj("right", 3, 0, 1, cam));
		select = Box(Obj("select", 0, -2, 1, cam));
		screen.textLocked = Obj("locked text");
		screen.prizeObj = Obj("prize");
		screen.red = Obj("red");
		screen.yellow = Obj("yellow");
		screen.three = Obj("three");
		screen.four = Obj("four");
		screen.prices = Add<TextMesh>(Obj("prices"));
		screen.totalSCore = Add<TextMesh>(Obj("total score"));
	}

	void Show() => Say($"{screen.totalSCore.text}; machine {excavatorselectionscript.bus} ({(screen.red.activeSelf ? "red" : "yellow")}), "
		+ $"locked: {screen.textLocked.activeSelf}, {screen.prices.text}; level {Application.loadedLevel}, choice {PlayerPrefs.GetInt("choice")}");

	/// <summary>
	/// The first Run gives the script its Start and one Update. Click holds the press for a single
	/// frame, and Input.GetMouseButtonDown is true only in that frame because EndFrame clears it.
	/// </summary>
	public override void Play() {
		Run(Dt);
		Show();
		Click(left);
		Run(Dt);
		Show();
		Click(select);
		Show();
		// Application.LoadLevel changes loadedLevel and destroys every object at the end of the
		// frame, so the Escape check runs only while the selection screen is still loaded.
		if (Application.loadedLevel != 1) return;
		Application.platform = RuntimePlatform.Android;
		// GetKeyUp(Escape) is true only in the next frame, because EndFrame sets the key back to
		// None.
		Input.LetGo(KeyCode.Escape);
		Run(Dt);
		Say($"Escape on Android: level {Application.loadedLevel}");
	}
}

/// <summary>Digging: the joystick, the bucket filled in the sand and emptied over the dumper.</summary>
public class ExcavatorLevel : Level {
	public excavatormovement digger;
	public fillSand bucket;
	public GameObject excavator, dumper, joystick, hand, sand, fillAgain;

	/// <summary>
	/// MainCamera is given the excavator as its car. VehicleController lists the excavator and then
	/// the dumper, so one ChangeCar call moves the car to the dumper and a second call moves it
	/// back.
	/// </summary>
	public ExcavatorLevel(int level = 3) : base(level) {
		excavator = Obj("excavator");
		MainCamera(excavator);
		Controls(cam);
		joystick = Box(Obj("joystick", 0, -3, 1, cam));
		Add<SpriteRenderer>(joystick);
		dumper = Obj("dumper", 10);
		Add<Rigidbody>(excavator);
		Add<Rigidbody>(dumper);
		Add<VehicleController>(cam).vehicles = new[] { excavator, dumper };
		// IsPlaying stays true for the clip's 3 s after Animation.Play is called.
		Add<Animation>(excavator).AddClip(new AnimationClip { length = 3 }, "Take 001");
		digger = Add<excavatormovement>(excavator);
		digger.hcamera = cam.GetComponent<Camera>();
		digger.joystick = joystick;
		digger.joyForward = new Sprite();
		digger.joyReverse = new Sprite();
		digger.excavatorbody = Obj("body", parent: excavator);
		digger.excavatorinsand = Obj("sand in bucket", parent: digger.excavatorbody, active: false);
		digger.sandindumper = Obj("sand in dumper", parent: dumper, active: false);
		digger.dumperArrow = Obj("dumper arrow", parent: dumper, active: false);
		digger.sandpar = Obj("sand particles");
		digger.fillAgainTextMesh = fillAgain = Obj("fill again", active: false);
		hand = Obj("hand", 0, 0, 2, excavator);
		hand.transform.localRotation = Quaternion.Euler(-30, 0, 0);
		// The bucket is a trigger under the hand, which sits 2 units ahead of the excavator,
		// tipped -30° about x. Its first child is the sand load and its second the concrete load,
		// each with an inactive particles child; Load below relies on that order.
		var bucketObj = Box(Obj("bucket", parent: hand), true);
		foreach (var load in new[] { "sand load", "concrete load" })
			Obj("particles", parent: Obj(load, parent: bucketObj), active: false);
		bucket = Add<fillSand>(bucketObj);
		bucket.hand = hand;
		bucket.sandDes = Obj("sand destination", 10, 2);
		Obj("sandIndicator", -5);
		// The sand is a 3-unit trigger box at (-5, 0, 2). Scripts on the bucket get OnTriggerEnter
		// with the sand's collider in the first frame the two boxes overlap.
		sand = Box(Obj("sand", -5, 0, 2, tag: "sand"), true, 3, 3, 3);
	}

	public void Tilt(bool up) => hand.transform.localRotation = Quaternion.Euler(up ? 0 : -30, 0, 0);
	/// <summary>
	/// Setting the world position goes back through the hand's rotation, so the bucket lands on the
	/// target however the hand is tilted at that moment. The trigger pass of the next Step sees the
	/// move.
	/// </summary>
	public void BucketTo(GameObject place) => bucket.transform.position = place.transform.position;
	public Transform Load => bucket.transform.GetChild(0);

	/// <summary>
	/// Each Run(0.1f) is 5 frames. During Hold(up, 1), TimeController moves its current car, if not
	/// kinematic, 0.2 units along its forward in each of 50 frames, 10 units in all.
	/// </summary>
	public override void Play() {
		Click(joystick);
		Say($"joystick pressed: \"Take 001\" playing: {excavator.GetComponent<Animation>().IsPlaying("Take 001")}");
		BucketTo(sand);
		Run(0.1f);
		Tilt(true);
		Run(0.1f);
		Say($"bucket in the sand, tilted up: load scale {Load.localScale.x}, progress {TimeController.Percentage}");
		BucketTo(dumper);
		Run(0.1f);
		Tilt(false);
		Run(0.1f);
		Say($"over the dumper, tilted down: load scale {Load.localScale.x}, particles on: {Load.GetChild(0).gameObject.activeSelf}");
		Run(3);
		Say($"sand in dumper: {digger.sandindumper.activeSelf}, dumper arrow: {digger.dumperArrow.activeSelf}, joystick shown: {joystick.activeSelf}, car: {time.Car.name}");
		Hold(up, 1);
		Say($"up held 1 s: dumper at {dumper.transform.position}");
	}
}

/// <summary>The lifter and what it carries: a straight road with loads ahead of it.</summary>
public abstract class LifterLevel : Level {
	public GameObject lifter, carCam;
	public fixRods rods;

	/// <summary>
	/// The main camera's Camera is disabled, so Camera.main is the car camera, the other enabled
	/// object tagged MainCamera. The controls are placed on the car camera so the press rays start
	/// there.
	/// </summary>
	protected LifterLevel() : base(3) {
		lifter = Obj("lifter");
		Add<Rigidbody>(lifter);
		MainCamera(lifter, false);
		carCam = Obj("car camera", 0, 100, 0, tag: "MainCamera");
		Add<Camera>(carCam);
		Controls(carCam);
		rods = Add<fixRods>(lifter);
		rods.obj = Obj("fork", 0, 0, 1, lifter);
		rods.carCam = carCam;
		rods.mainCam = cam;
	}

	/// <summary>A load of rods or pieces: children 0 to pieces-1, then the marker hidden on pickup.</summary>
	protected GameObject Load(string name, float z, int pieces) {
		// Loads are solid boxes tagged pizza3. With 8 pieces, children 0 to 7 are the pieces at
		// heights 0 to 0.7, and child 8 is the marker at 0.8.
		var load = Box(Obj(name, 0, 0, z, tag: "pizza3"));
		Add<Rigidbody>(load);
		for (int i = 0; i <= pieces; i++) Obj(i < pieces ? "piece " + i : "marker", 0, 0.1f * i, 0, load);
		return load;
	}

	/// <summary>
	/// Hidden("rail 1", 8) gives the objects rail 1 0 to rail 1 7, all inactive, at x 0 to 7.
	/// </summary>
	protected static GameObject[] Hidden(string name, int count) =>
		Enumerable.Range(0, count).Select(i => Obj($"{name} {i}", i, active: false)).ToArray();

	/// <summary>
	/// Percentage and isPicked are static, so Engine.Clear does not reset them; Program plays one
	/// level per run.
	/// </summary>
	protected void Show(string when) => Say($"{when}: progress {TimeController.Percentage}, picked: {fixRods.isPicked}, lifter at {lifter.transform.position}, success: {Success}");
}

/// <summary>Three rod bundles carried to drop zones 1, 2 and 3.</summary>
public class RailsLevel : LifterLevel {
	public GameObject[] bundles, zones, placed1, placed2, placed3;

	public RailsLevel() {
		placed1 = Hidden("rail 1", 8);
		placed2 = Hidden("rail 2", 8);
		placed3 = Hidden("rail 3", 10);
		time.zone2View = Obj("zone 2 view", 0, 20, 35).transform;
		time.zone3View = Obj("zone 3 view", 0, 20, 60).transform;
		// The index i is 0-based while names and tags are 1-based. z 12 gives drop zone 1, tagged
		// des1Cube, and z 60 gives drop zone 3, where zone 3 view also stands.
		zones = new[] { 12, 35, 60 }.Select((z, i) => Box(Obj("drop zone " + (i + 1), 0, 0, z, tag: $"des{i + 1}Cube"), true)).ToArray();
		bundles = new[] { 5, 20, 45 }.Select((z, i) => Load("rods " + (i + 1), z, 8)).ToArray();
		foreach (var bundle in bundles) {
			// Every bundle gets its own detectGreenLight, wired to all three hidden rail rows and
			// both cameras.
			var drop = Add<detectGreenLight>(bundle);
			drop.waitLifter = lifter;
			drop.trackRodsBundle1 = placed1;
			drop.trackRodsBundle2 = placed2;
			drop.trackRodsBundle3 = placed3;
			drop.carCam = carCam;
			drop.mainCam = cam;
		}
	}

	/// <summary>
	/// Each Hold(up, 3) is 150 frames of up to 0.2 units each, at most 30 units of travel. It is
	/// followed by 4 s, or 200 frames, with no input.
	/// </summary>
	public override void Play() {
		for (int zone = 1; zone <= 3; zone++) {
			Hold(up, 3);
			Show($"bundle {zone} in drop zone {zone}");
			Run(4);
			Show($"rods laid, main camera at {cam.transform.position}");
		}
		Run(1);
		Show("a second later");
	}
}

/// <summary>Two loads carried into the craft machine, which stands in its drop zone.</summary>
public class CraneLevel : LifterLevel {
	public GameObject[] loads, pieces1, pieces2;
	public GameObject craft;

	public CraneLevel() {
		pieces1 = Hidden("slab 1", 20);
		pieces2 = Hidden("slab 2", 20);
		// The craft machine's 2-unit trigger stands inside the 4-unit drop zone box at z 30, so a
		// load that reaches the craft machine overlaps the drop zone too.
		craft = Box(Obj("craft machine", 0, 0, 30, tag: "craft"), true, 2, 2, 2);
		Add<dropSlaps>(Box(Obj("drop zone", 0, 0, 30), true, 4, 4, 4));
		loads = new[] { 5, 20 }.Select((z, i) => Load("load " + (i + 1), z, 20)).ToArray();
		foreach (var load in loads) {
			var drop = Add<detectCraftMachine>(load);
			drop.waitLifter = lifter;
			drop.slapsBundle1 = pieces1;
			drop.slapsBundle2 = pieces2;
		}
	}

	/// <summary>
	/// Hold(left, 2) is 100 frames of 1.8°, a 180° turn at 90° per second. The first hold faces the
	/// lifter back along -z, and the second restores its heading before Hold(up, 1). TimeController
	/// skips both holds while the lifter is kinematic.
	/// </summary>
	public override void Play() {
		Hold(up, 3);
		Show("load 1 in the craft machine");
		Run(8);
		Show("pieces placed");
		Hold(left, 2);
		Show("turned back to load 2");
		Hold(left, 2);
		Hold(up, 1);
		Show("load 2 in the craft machine");
		Run(9);
		Show("pieces placed");
	}
}

/// <summary>The crane driven over a row of slabs.</summary>
public class SlabsLevel : Level {
	public GameObject crane, bundle;
	public GameObject[] slabs;

	public SlabsLevel(int count = 92) : base(3) {
		crane = Obj("crane", 0, 2.5f);
		Add<Rigidbody>(crane);
		MainCamera(crane);
		Controls(cam);
		bundle = Obj("slabs bundle");
		var floor = Obj("floor");
		// This builds 92 unit-box slabs at z 2 to 93 under the floor, tagged slap, each with its
		// MeshRenderer disabled. Play counts the renderers that have been turned on.
		slabs = Enumerable.Range(0, count).Select(i => Box(Obj("slab " + i, 0, 1, 2 + i, floor, "slap"))).ToArray();
		foreach (var slab in slabs) Add<MeshRenderer>(slab).enabled = false;
		var layer = Add<fixSlaps>(crane);
		// fixSlaps is given the crane itself as its craftMachine.
		layer.craftMachine = crane;
		layer.slapsBundle = bundle;
	}

	/// <summary>
	/// Hold(up, 10) is 500 frames, up to 100 units along the crane's forward, past the last slab at
	/// z 93. Run(1.5f) then adds 75 frames with no input.
	/// </summary>
	public override void Play() {
		Hold(up, 10);
		Run(1.5f);
		Say($"slabs laid: {slabs.Count(s => s.GetComponent<MeshRenderer>().enabled)}, progress {TimeController.Percentage}, bundle scale y {bundle.transform.localScale.y:0.###}, crane frozen: {crane.GetComponent<Rigidbody>().isKinematic}, success: {Success}");
	}
}

/// <summary>The harvester driven through a farm of plants.</summary>
public class HarvestLevel : Level {
	public GameObject harvester, grass;
	public tyrerotate2 tyres;
	public int plants;

	/// <summary>
	/// With n plants, the farm trigger is centred at z 3 + 0.25n and is 0.5n + 1 long, so it spans
	/// z 2.5 to 3.5 + 0.5n and holds plants at z 3 to 2.5 + 0.5n. For n = 10, the farm spans 2.5 to
	/// 8.5 and the plants 3 to 7.5.
	/// </summary>
	public HarvestLevel(int plants) : base(5) {
		this.plants = plants;
		harvester = Box(Obj("harvester"));
		Add<Rigidbody>(harvester);
		MainCamera(harvester);
		Controls(cam);
		grass = Obj("grass particles", active: false);
		Box(Obj("farm", 0, 0, 3 + plants * 0.25f, tag: "farm"), true, 4, 4, plants * 0.5f + 1);
		for (int i = 0; i < plants; i++) Box(Obj("plant " + i, 0, 0, 3 + i * 0.5f, tag: "plant"), true, 0.2f, 0.2f, 0.2f);
		tyres = Add<tyrerotate2>(harvester);
		// The tyres start disabled, so they spin only once a script enables them.
		tyres.enabled = false;
		tyres.tyres = new[] { Obj("tyre", parent: harvester) };
		var farm = Add<detectFarm>(harvester);
		farm.grassParticle = grass;
		farm.mainCam = cam;
		farm.harvester = harvester;
	}

	public void Show(string when) => Say($"{when}: progress {TimeController.Percentage}, tyres spinning: {tyres.enabled}, grass: {grass.activeSelf}, success: {Success}");

	/// <summary>
	/// Hold(up, 0.4f) is 20 frames, or 4 units, which brings the harvester's unit box to z 3.5 to
	/// 4.5, inside the farm. The second hold is 2.5n + 10 frames, or 0.5n + 2 units. For n = 10
	/// that is 35 frames to z 11, past the farm's end at 8.5, unless a script stops the harvester.
	/// </summary>
	public override void Play() {
		Hold(up, 0.4f);
		Show("in the farm");
		Hold(up, plants * 0.05f + 0.2f);
		Show("through the farm");
		Run(1);
		Show("a second later");
	}
}

/// <summary>The wheat driven onto the bull cart, poured, and the bull cart driven off.</summary>
public class WheatLevel : Level {
	public wheat load;
	public GameObject trolley, cart, pile, bull, dummyBull, button, carCam, bullLeft, bullRight, bullUp;

	/// <summary>
	/// The trolley's eleven children, part 0 to part 10, stand at its origin. The bull cart starts
	/// inactive at z 8 with a 1000 s walk clip. bullAnimation is disabled, and Engine.Step sends
	/// Start only once a behaviour is both enabled and active, so the walk starts in the first
	/// frame both hold.
	/// </summary>
	public WheatLevel() : base(6) {
		trolley = Box(Obj("wheat"));
		Add<Rigidbody>(trolley);
		MainCamera(trolley);
		Controls(cam);
		for (int i = 0; i <= 10; i++) Obj("part " + i, parent: trolley);
		cart = Box(Obj("cart", 0, 0, 6, tag: "cart"), true);
		pile = Obj("wheat pile");
		pile.transform.localScale = new Vector3(1, 1, 0);
		Add<MeshRenderer>(pile).enabled = false;
		bull = Obj("bull cart", 0, 0, 8, active: false);
		Add<Rigidbody>(bull);
		Add<Animation>(bull).AddClip(new AnimationClip { length = 1000 }, "walk");
		Add<bullAnimation>(bull).enabled = false;
		var cartTyres = Add<cartTyreRotate>(bull);
		cartTyres.enabled = false;
		cartTyres.tyres = new[] { Obj("cart tyre", parent: bull) };
		carCam = Obj("car camera");
		Add<RCCCameraOrbit>(carCam);
		Add<RCCCarCamera>(carCam);
		load = Add<wheat>(trolley);
		load.wheatParticle = Obj("wheat particles", active: false);
		load.wheatt = pile;
		load.btnwheat = button = Box(Obj("pour button", 0, -3, 1, cam, active: false));
		load.emptyObj = Obj("empty");
		load.mainCam = cam;
		load.dummybull = dummyBull = Obj("dummy bull", 0, 0, 8);
		load.bull = bull;
		load.carCam = carCam;
		// The bull controls sit above the car controls, at y 3 and 5 on the main camera, so a
		// press on one cannot hit the other.
		load.left = bullLeft = Box(Obj("bull left", -3, 3, 1, cam));
		load.right = bullRight = Box(Obj("bull right", 3, 3, 1, cam));
		load.up = bullUp = Box(Obj("bull up", 0, 5, 1, cam));
	}

	/// <summary>The pour button is a UI button: a click calls wheat.pourWheat, as its onClick does.</summary>
	public void Pour() => load.pourWheat();

	/// <summary>
	/// Hold(up, 1) is 50 frames, up to 10 units toward the cart trigger at z 6. Run(2) and Run(3)
	/// are 100 and 150 frames with no input.
	/// </summary>
	public override void Play() {
		Hold(up, 1);
		Say($"wheat on the cart: pour button shown: {button.activeSelf}, cart shown: {cart.activeSelf}");
		Pour();
		Run(2);
		Say($"pouring 2 s: pile {pile.transform.localScale}");
		Run(3);
		Say($"pile full: progress {TimeController.Percentage}, car: {time.Car.name}, bull shown: {bull.activeSelf}, dummy shown: {dummyBull.activeSelf}, pour button shown: {button.activeSelf}");
		Hold(bullUp, 1);
		Say($"bull up held 1 s: bull cart at {bull.transform.position}, walking: {bull.GetComponent<Animation>().IsPlaying("walk")}");
	}
}

/// <summary>A follower after its target.</summary>
public class FollowLevel : Level {
	public GameObject follower, target;

	/// <summary>
	/// The target stands 10 units along x from the follower. Play steps 150 frames and prints where
	/// enem has moved the follower.
	/// </summary>
	public FollowLevel() : base(3) {
		target = Obj("target", 10);
		follower = Obj("follower");
		Add<enem>(follower).Target = target.transform;
	}

	public override void Play() {
		Run(3);
		Say($"after 3 s: follower at {follower.transform.position}");
	}
}
