/*
 * Drives each game level through fixed stretches of simulated time and input, then asserts on what
 * those steps leave behind: scene objects, TimeController.Percentage, PlayerPrefs and
 * Application.loadedLevel. Each test builds a fresh level, advances it with Run, Click and Hold,
 * and reads the level's fields. Logged and Lines capture console output so a test can count a
 * message. Tests run one at a time because these values are shared static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Level;

// The engine stand-in is one world: levels are played one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the game does, through play's levels, then the branches they rest on.</summary>
public class LevelTests {
	/// <summary>
	/// Restores Console.Out in finally, so a failing assertion inside play cannot leave later tests
	/// writing into this log.
	/// </summary>
	static string Logged(Action play) {
		var before = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { play(); } finally { Console.SetOut(before); }
		return log.ToString();
	}

	/// <summary>
	/// Compares each line after trimming, so a trailing "\r" or indentation still matches:
	/// "x\r\nx\n" gives 2 for "x".
	/// </summary>
	static int Lines(string log, string line) => log.Split('\n').Count(l => l.Trim() == line);

	[Fact]
	public void MissionBriefingTypesTheLevelsMissionAndHidesIt() {
		var level = new MissionsLevel(5);
		const string mission = "Control and drive harvester and harvest\n the crops.";
		// After 0.56 s exactly five characters show, and one sound has played for each.
		Run(0.56f);
		Assert.Equal(mission.Substring(0, 5), level.label.text);
		Assert.Equal(5, level.audio.played);
		// Another 6.54 s, 7.1 s in all, is enough for the whole two-line mission, and the label is
		// still visible.
		Run(6.54f);
		Assert.Equal(mission, level.label.text);
		Assert.True(level.label.gameObject.activeSelf);
		// A further 0.2 s after the full text, the label hides.
		Run(0.2f);
		Assert.False(level.label.gameObject.activeSelf);
	}

	[Fact]
	public void LevelsWithoutAMissionTypeNothing() {
		var level = new MissionsLevel(1);
		// Level 1 has no mission, so a full second leaves the label empty and plays no sound.
		Run(1);
		Assert.Equal("", level.label.text);
		Assert.Equal(0, level.audio.played);
	}

	[Fact]
	public void MissionMessageOnCallIsTypedWholeIntoAnEmptyLabel() {
		var level = new MissionsLevel(5);
		// Runs past the level's own briefing so the call starts from a hidden, finished label.
		Run(6);
		level.missions.StartMissionMessage(0.1f, "Deliver the wheat");
		// At 0.06 s nothing is typed yet; at 1.56 s fifteen characters of the given text show.
		Run(0.06f);
		Assert.Equal("", level.label.text);
		Run(1.5f);
		Assert.Equal("Deliver the whe", level.label.text);
		Assert.True(level.label.gameObject.activeSelf);
		// Without arguments, a fixed message is typed instead.
		level.missions.StartMissionMessage();
		Run(4.4f);
		Assert.Equal("Criminal is Breaking Out his Gang Members", level.label.text);
		Assert.True(level.label.gameObject.activeSelf);
		Run(5);
		Assert.False(level.label.gameObject.activeSelf);
	}

	[Fact]
	public void SelectingUnlockedMachineTwoSavesItAndLoadsTheNextLevel() {
		// 3000 covers the 2500 price of machine two, so choosing it is allowed.
		var level = new SelectLevel(3000);
		Run(Dt);
		Assert.Equal("Total Score: 3000 $", level.screen.totalSCore.text);
		Assert.True(level.screen.yellow.activeSelf);
		// Left moves the choice to machine two (bus 2), swapping the yellow marker for the red
		// one.
		Click(level.left);
		Run(Dt);
		Assert.True(level.screen.red.activeSelf);
		Assert.False(level.screen.yellow.activeSelf);
		Assert.False(level.screen.textLocked.activeSelf);
		Assert.Equal(2, excavatorselectionscript.bus);
		// Select loads level 2 and stores the chosen machine under "choice".
		Click(level.select);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("choice"));
	}

	[Fact]
	public void LockedMachineTwoIsNotSelectedButMachineOneIs() {
		// 2499 is one short of the 2500 price, so machine two shows as locked with its price.
		var level = new SelectLevel(2499);
		Click(level.left);
		Run(Dt);
		Assert.True(level.screen.textLocked.activeSelf);
		Assert.True(level.screen.prizeObj.activeSelf);
		Assert.Equal("Price: 2500 $", level.screen.prices.text);
		// Selecting a locked machine keeps level 1 loaded; going right back to machine one then
		// loads level 2 and saves choice 1.
		Click(level.select);
		Assert.Equal(1, Application.loadedLevel);
		Click(level.right);
		Click(level.select);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("choice"));
	}

	[Fact]
	public void EscapeLoadsThePreviousLevelOnAndroidOnly() {
		new SelectLevel(0);
		// On the default platform Escape leaves level 1 loaded; only with the platform set to
		// Android does it load level 0.
		Input.LetGo(KeyCode.Escape);
		Run(Dt);
		Assert.Equal(1, Application.loadedLevel);
		Application.platform = RuntimePlatform.Android;
		Input.LetGo(KeyCode.Escape);
		Run(Dt);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void DiggingSwingsTheBodyIgnoresClicksWhileItPlaysAndHandsOverToTheDumper() {
		var level = new ExcavatorLevel();
		// The first click plays the digging animation and swaps the joystick sprite to the reverse
		// one.
		Click(level.joystick);
		Assert.True(level.excavator.GetComponent<Animation>().IsPlaying("Take 001"));
		Assert.Same(level.digger.joyReverse, level.joystick.GetComponent<SpriteRenderer>().sprite);
		Run(1);
		// This click comes while the animation still plays, so the test expects it to be ignored.
		Click(level.joystick);
		Run(1);
		Assert.True(Math.Abs(level.digger.excavatorbody.transform.localRotation.y) > 0.1f);
		Run(1.5f);
		// At 3.5 s the sand appears in the dumper, the dig controls hide, and the dumper becomes
		// the car both for timing and for dialogs.
		Assert.True(level.digger.sandindumper.activeSelf);
		Assert.True(level.digger.dumperArrow.activeSelf);
		Assert.False(level.joystick.activeSelf);
		Assert.False(level.fillAgain.activeSelf);
		Assert.Same(level.dumper, level.time.Car);
		Assert.Same(level.dumper, level.dialogs.car);
		// After 3 more seconds the body has swung back close to its start rotation.
		Run(3);
		Assert.True(Math.Abs(level.digger.excavatorbody.transform.localRotation.y) < 0.02f);
		Hold(level.up, 1);
		// Holding up for 1 s moves the dumper 10 units along z.
		Assert.Equal(10, level.dumper.transform.position.z, 2);
	}

	[Fact]
	public void DiggingShortOfTheLevelsCountAsksToFillAgain() {
		// Built with 2, a single dig falls short, so the fill-again prompt shows and the excavator
		// stays the car.
		var level = new ExcavatorLevel(2);
		Click(level.joystick);
		Run(3.5f);
		Assert.True(level.fillAgain.activeSelf);
		Assert.True(level.joystick.activeSelf);
		Assert.Same(level.excavator, level.time.Car);
	}

	[Fact]
	public void BucketFillsInTheSandAndDropsOncePerExit() {
		var level = new ExcavatorLevel();
		Run(0.1f);
		// Two samples 0.2 s apart differ, showing the sand marker's scale keeps changing.
		var pulse = level.bucket.sandDes.transform.localScale.x;
		Run(0.2f);
		Assert.NotEqual(pulse, level.bucket.sandDes.transform.localScale.x);
		level.BucketTo(level.sand);
		Run(Dt);
		// Reaching the sand fills the load to scale 1; tilting then sets it to 8, hides its first
		// child and reaches 50 %.
		Assert.Equal(1, level.Load.localScale.x);
		level.Tilt(true);
		Run(Dt);
		Assert.Equal(8, level.Load.localScale.x);
		Assert.False(level.Load.GetChild(0).gameObject.activeSelf);
		Assert.Equal(50, TimeController.Percentage);
		level.BucketTo(level.dumper);
		Run(Dt);
		// Inside the dumper, two un-tilts with a tilt between them empty the load but log the drop
		// only once.
		var log = Logged(() => {
			level.Tilt(false);
			Run(Dt);
			level.Tilt(true);
			Run(Dt);
			level.Tilt(false);
			Run(Dt);
		});
		Assert.Equal(0, level.Load.localScale.x);
		Assert.True(level.Load.GetChild(0).gameObject.activeSelf);
		Assert.Equal(1, Lines(log, "Hurra! Sand has droped......"));
	}

	[Fact]
	public void LifterPicksTheLoadAheadAndCarriesIt() {
		var level = new RailsLevel();
		Run(Dt);
		var bundle = level.bundles[0];
		// After one frame the first bundle is held by the rods with physics off, while the second
		// stays free.
		Assert.Same(level.rods.obj.transform, bundle.transform.parent);
		Assert.False(bundle.GetComponent<Rigidbody>().useGravity);
		Assert.True(bundle.GetComponent<Rigidbody>().isKinematic);
		Assert.False(bundle.transform.GetChild(8).gameObject.activeSelf);
		Assert.Null(level.bundles[1].transform.parent);
		Hold(level.up, 0.5f);
		// Held up for 0.5 s, the carried bundle reaches z 10 with the lifter.
		Assert.Equal(10, bundle.transform.position.z, 2);
	}

	[Fact]
	public void ASecondLoadWaitsForTheRelease() {
		var level = new RailsLevel();
		Hold(level.up, 1);
		// Moves the lifter straight to z 14; the second bundle is only taken after the 4 s mark,
		// not at 1 s.
		level.lifter.transform.position = new Vector3(0, 0, 14);
		Run(1);
		Assert.Null(level.bundles[1].transform.parent);
		Run(3);
		Assert.Same(level.rods.obj.transform, level.bundles[1].transform.parent);
	}

	[Fact]
	public void RailsAreLaidInTheThreeDropZones() {
		var level = new RailsLevel();
		var camera = level.cam.GetComponent<Camera>();
		// Three seconds of driving reach the first zone: it hides and the bundle is released
		// there.
		Hold(level.up, 3);
		Assert.False(level.zones[0].activeSelf);
		Assert.False(level.carCam.activeSelf);
		Assert.True(camera.enabled);
		Assert.Null(level.bundles[0].transform.parent);
		// Four seconds later the first rods show, progress is 34 %, the car camera takes over and
		// the lifter is physical again.
		Run(4);
		Assert.Equal(-913.0172f, level.bundles[0].transform.position.z, 2);
		Assert.All(level.placed1, rod => Assert.True(rod.activeSelf));
		Assert.Equal(34, TimeController.Percentage);
		Assert.True(level.carCam.activeSelf);
		Assert.False(camera.enabled);
		Assert.False(level.lifter.GetComponent<Rigidbody>().isKinematic);
		Hold(level.up, 3);
		Run(4);
		// The second and third zones take progress to 66 % and 100 % and move the camera to each
		// zone's view.
		Assert.Equal(66, TimeController.Percentage);
		Assert.Equal(level.time.zone2View.position.z, level.cam.transform.position.z);
		Assert.All(level.placed2, rod => Assert.True(rod.activeSelf));
		Hold(level.up, 3);
		Run(4);
		Assert.Equal(100, TimeController.Percentage);
		Assert.Equal(level.time.zone3View.position.z, level.cam.transform.position.z);
		Assert.All(level.placed3, rod => Assert.True(rod.activeSelf));
		Run(1);
		Assert.True(level.Success);
	}

	[Fact]
	public void CraneLoadsSwapTheirPiecesForBothBundles() {
		var level = new CraneLevel();
		// Each crane load counts 50 %; after the first, the lifter is physical again and nothing
		// is picked.
		Hold(level.up, 3);
		Run(8);
		Assert.Equal(50, TimeController.Percentage);
		Assert.All(level.pieces1, piece => Assert.True(piece.activeSelf));
		Assert.False(level.lifter.GetComponent<Rigidbody>().isKinematic);
		Assert.False(fixRods.isPicked);
		// Two 2-second turns left and one second up reach the second drop point.
		Hold(level.left, 2);
		Hold(level.left, 2);
		Hold(level.up, 1);
		Run(9);
		Assert.All(level.pieces2, piece => Assert.True(piece.activeSelf));
		Assert.Equal(100, TimeController.Percentage);
		Assert.True(level.Success);
	}

	[Fact]
	public void SlabsAreLaidUnderTheCrane() {
		var level = new SlabsLevel();
		// Ten seconds up and 1.5 s more lay every slab: collider off, mesh shown, resting at local
		// y 0.
		Hold(level.up, 10);
		Run(1.5f);
		Assert.All(level.slabs, slab => {
			Assert.False(slab.GetComponent<BoxCollider>().enabled);
			Assert.True(slab.GetComponent<MeshRenderer>().enabled);
			Assert.Equal(0, slab.transform.localPosition.y);
		});
		Assert.Equal(100, TimeController.Percentage);
		// The bundle shrinks to 0.54 in y and the crane is made kinematic.
		Assert.Equal(0.54f, level.bundle.transform.localScale.y, 3);
		Assert.True(level.crane.GetComponent<Rigidbody>().isKinematic);
		Assert.True(level.Success);
		// Closed, the success dialog is not shown again.
		level.dialog.SetActive(false);
		Run(2);
		Assert.False(level.Success);
	}

	[Fact]
	public void DropZoneLogsTheCraftMachine() {
		var log = Logged(() => {
			// Building the crane level and running one frame writes "craft" exactly once.
			new CraneLevel();
			Run(Dt);
		});
		Assert.Equal(1, Lines(log, "craft"));
	}

	[Fact]
	public void HarvestCutsThePlantsAndSucceeds() {
		var level = new HarvestLevel(255);
		// In 0.4 s the tyres turn, the grass shows, plant 0 is removed and progress reads 1 %.
		Hold(level.up, 0.4f);
		Assert.True(level.tyres.enabled);
		Assert.NotEqual(0, level.tyres.tyres[0].transform.localRotation.x);
		Assert.True(level.grass.activeSelf);
		Assert.Null(GameObject.Find("plant 0"));
		Assert.Equal(1, TimeController.Percentage);
		// Fourteen seconds up and 1 s more reach 100 %, stop the harvester and succeed.
		Hold(level.up, 13);
		Run(1);
		Assert.Equal(100, TimeController.Percentage);
		Assert.True(level.harvester.GetComponent<Rigidbody>().isKinematic);
		Assert.True(level.Success);
	}

	[Fact]
	public void OnePlantShortIsNoSuccessAndLeavingStopsTheTyres() {
		// Built with 254 instead of 255, the run ends at 99 %, with no success, tyres stopped and
		// grass hidden.
		var level = new HarvestLevel(254);
		Hold(level.up, 14);
		Run(1);
		Assert.Equal(99, TimeController.Percentage);
		Assert.False(level.tyres.enabled);
		Assert.False(level.grass.activeSelf);
		Assert.False(level.Success);
	}

	[Fact]
	public void WheatIsPouredAndTheBullCartTakesOver() {
		var level = new WheatLevel();
		// One second up brings the trolley to z 6 and shows the pour button.
		Hold(level.up, 1);
		Assert.True(level.button.activeSelf);
		Assert.Same(level.button, level.dialogs.joyStick1);
		Assert.False(level.cart.activeSelf);
		Assert.Equal(6, level.trolley.transform.position.z);
		// Five seconds of pouring show the pile, reach 50 % and pass every control and camera over
		// to the walking bull.
		level.Pour();
		Run(5);
		Assert.True(level.pile.GetComponent<MeshRenderer>().enabled);
		Assert.False(level.button.activeSelf);
		Assert.False(level.load.wheatParticle.activeSelf);
		Assert.Equal(50, TimeController.Percentage);
		Assert.Same(level.load.emptyObj, level.dialogs.joyStick1);
		Assert.Same(level.bull, level.dialogs.car);
		Assert.Same(level.bull, level.time.Car);
		Assert.Same(level.bullUp, level.time.upCube);
		Assert.Same(level.bull.transform, level.carCam.GetComponent<RCCCameraOrbit>().target);
		Assert.Same(level.bull.transform, level.carCam.GetComponent<RCCCarCamera>().playerCar);
		Assert.True(level.bull.GetComponent<cartTyreRotate>().enabled);
		Assert.True(level.bull.GetComponent<Animation>().IsPlaying("walk"));
		Assert.False(level.dummyBull.activeSelf);
		Assert.True(level.bull.activeSelf);
		Hold(level.bullUp, 1);
		// Holding the bull's up control for 1 s moves it 18 units along z.
		Assert.Equal(18, level.bull.transform.position.z, 2);
	}

	[Fact]
	public void PouringToggledOffStopsThePile() {
		var level = new WheatLevel();
		Hold(level.up, 1);
		level.Pour();
		Run(1);
		// A second Pour turns the flow off, so the pile's z scale stays the same over the next
		// second.
		level.Pour();
		Assert.False(level.load.wheatParticle.activeSelf);
		var pile = level.pile.transform.localScale.z;
		Run(1);
		Assert.Equal(pile, level.pile.transform.localScale.z);
	}

	[Fact]
	public void HeldControlsMoveAndTurnTheCar() {
		var level = new HarvestLevel(0);
		// Turning right for 1 s makes up drive along x; turning left again makes it drive along z,
		// 10 units per second either way.
		Hold(level.right, 1);
		Hold(level.up, 1);
		Assert.Equal(10, level.harvester.transform.position.x, 2);
		Hold(level.left, 1);
		Hold(level.up, 1);
		Assert.Equal(10, level.harvester.transform.position.z, 2);
	}

	[Fact]
	public void FollowerMovesTowardItsTargetAtOneUnitASecond() {
		var level = new FollowLevel();
		// Three seconds at one unit a second put the follower at x 3.
		Run(3);
		Assert.Equal(3, level.follower.transform.position.x, 2);
	}
}
