/*
 * xUnit checks that run the game scripts through the stubbed engine. Load points Console at the
 * test's own log, clears PlayerPrefs, rebuilds the scenes and runs some frames. Move teleports the
 * player and runs frames. The engine, scene list, console and input axes are static, so parallel
 * runs are off. Axes, SoundManager volumes and unscaled time carry over from one test to the next.
 */
using System;
using System.IO;
using Drarelio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	StringWriter log = new();
	Player player => Player.Instance;

	/// <summary>
	/// With the default of zero frames, only Awake has run; Start and Update wait for the first
	/// Engine.Frame.
	/// </summary>
	void Load(int scene, int frames = 0) {
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		SceneManager.LoadScene(scene);
		Engine.Frame(frames);
	}

	void Move(float z, int frames = 1) {
		player.transform.position = new(0, 0, z);
		Engine.Frame(frames);
	}

	[Fact]
	public void NextSceneLoadsTheNextAndTheFirstAfterTheLast() {
		Load(0);
		FindObjectOfType<SceneSwaper>().NextScene();
		Assert.Equal("game", SceneManager.GetActiveScene().name);
		FindObjectOfType<SceneSwaper>().NextScene();
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void PlayerReadsTheJoystickAndASecondPlayerDisablesItself() {
		Load(1);
		CrossPlatformInputManager.SetAxis("Horizontal", -1);
		CrossPlatformInputManager.SetAxis("Vertical", 0.5f);
		Engine.Frame();
		// Through the player's curve, -1 becomes -0.5, while the vertical 0.5 is expected
		// unchanged.
		Assert.Equal(new Vector3(-0.5f, 0.5f, 0), player.Joystick);
		// Made outside a scene build, this Player wakes at once next to the scene's player, and it
		// is expected to switch itself off and log why.
		Assert.False(Scenes.Make<Player>().enabled);
		Assert.Contains("more than one player", log.ToString());
	}

	[Theory, InlineData(0, false), InlineData(1, true)]
	public void OutsideTheGameOnlyCustomizeStaysOn(int scene, bool on) {
		Load(scene, 1);
		Assert.Equal((on, true), (player.GetComponent<ItemCheckAbility>().enabled, player.GetComponent<CustomizeAbillity>().enabled));
	}

	[Theory, InlineData(true), InlineData(false)]
	public void MapMarksComeFromTheLegendOrStandOverTheirTargets(bool legend) {
		Load(1);
		if (!legend) DestroyImmediate(FindObjectOfType<MapLegendController>());
		Move(4);
		Transform home = legend ? MapLegendController.Instance.transform.GetChild(1) : FindObjectOfType<Home>().transform.GetChild(0);
		// With the legend, the player's mark is expected at 49 and home's mark, the legend's
		// second child, at 45; without it, both stand at cameraHeight 50 and home's first child is
		// magenta.
		Assert.Equal(new Vector3(0, legend ? 49 : 50, 4), player.mapMarkTransform.position);
		Assert.Equal((new Vector3(-10, legend ? 45 : 50, 0), !legend), (home.position, home.GetComponent<Renderer>()?.material.color == Color.magenta));
	}

	[Fact]
	public void ShopItemsShowTurningMannequinsOfThePlayer() {
		Load(0, 2);
		ShopItem[] items = FindObjectOfType<Canvas>().GetComponentsInChildren<ShopItem>();
		Mannequin turning = items[0].mannequin, frozen = items[1].mannequin;
		Assert.IsType<CustomizeAbillity>(Assert.Single(frozen.GetComponentsInChildren<Ability>()));
		// Layer 1 is Shop; 300 is the 200-high skin rect times 1080/720.
		Assert.Equal((1, 300, 0.3f), (frozen.GetComponentInChildren<Renderer>().gameObject.layer, items[1].skinImage.texture.height, frozen.GetComponentInChildren<Animator>().GetFloat("moveForward")));
		// unscaledTime is never reset and has already moved past the last Update, so the expected
		// yaw of 30 degrees per second uses the time one step earlier.
		Assert.Equal(30 * (Time.unscaledTime - Time.deltaTime) % 360, turning.transform.eulerAngles.y, 2);
		Assert.Equal(0, frozen.transform.eulerAngles.y);
		// The mannequin copies of the player must not count as extra players.
		Assert.DoesNotContain("more than one player", log.ToString());
	}

	[Fact]
	public void TriggerHandsWhatItTouchesToTheItemChecker() {
		Load(1);
		Move(10);
		PlayerTriggerCollider trigger = player.GetComponentInChildren<PlayerTriggerCollider>();
		// At z 10 the apple, 0.5 away, lies within the summed radii of 1; the door at z 5 does
		// not.
		GameObject apple = Assert.Single(trigger.collidedObjects);
		trigger.OnTriggerEnter(apple.GetComponent<Collider>());
		Assert.Equal(new[] { apple }, trigger.collidedObjects);
		Assert.Contains(apple, player.GetComponent<ItemCheckAbility>().items);
		Move(0);
		// At z 0 the apple is out of reach, so the exit empties the list.
		Assert.Empty(trigger.collidedObjects);
	}

	[Fact]
	public void RecordsShowWholeMetersWalked() {
		Load(1, 1);
		Move(3.6f);
		// 3.6 m walked shows as 3, so meters are cut to whole numbers, not rounded.
		Assert.Equal("3 0", UIController.Instance.metersText.text + " " + UIController.Instance.killsText.text);
	}

	[Fact]
	public void SettingsSetVolumesAndComeBackInTheNextMenu() {
		Load(0);
		SettingsManager settings = FindObjectOfType<SettingsManager>();
		settings.musicSlider.value = 0.5f;
		settings.ToggleSound();
		Assert.Equal((0, 0.5f, "sound off"), (SoundManager.globalSoundsVolume, SoundManager.globalMusicVolume, settings.soundIcon.sprite.name));
		// Uses LoadScene directly instead of Load, so PlayerPrefs keep the saved settings.
		SceneManager.LoadScene(0);
		settings = FindObjectOfType<SettingsManager>();
		settings.ToggleSound();
		Assert.Equal((1, 1, 0.5f), (SoundManager.globalSoundsVolume, settings.soundSlider.value, settings.musicSlider.value));
	}

	[Theory, InlineData(4, 270), InlineData(6, 90)]
	public void DoorOpensAwayFromWhoEntersAndClosesWhenLeft(float z, float angle) {
		Load(1, 1);
		Transform door = FindObjectOfType<SimpleDoor>().transform;
		Move(z, 10);
		// From z 4 or 6, exactly the summed radii of 1 from the door, it should swing to 270 or 90
		// degrees, away from the player.
		Assert.Equal(angle, door.localEulerAngles.y, 1);
		Move(0, 10);
		Assert.Equal(0, door.localEulerAngles.y, 1);
	}

	[Fact]
	public void CameraFollowsItsTargetAndStopsInFrontOfTheWall() {
		Load(1);
		SmoothFollow follow = FindObjectOfType<SmoothFollow>();
		Move(16);
		Assert.Equal(-2.12f, follow.transform.position.z, 2);
		Engine.Frame(200);
		Assert.Equal(14.8f, follow.transform.position.z, 2);
		follow.useDamping = false;
		Engine.Frame();
		// Without damping, the camera lands exactly on its target.
		Assert.Equal(follow.target.position, follow.transform.position);
		(follow.useWallClip, follow.useDamping, follow.wallClipStartPos) = (false, true, follow.target);
		Engine.Frame();
		follow.wallClipStartPos = null;
		Engine.Frame();
		Assert.Equal(0, follow.transform.eulerAngles.y, 2);
		follow.target = null;
		Engine.Frame();
		Assert.Contains("There is no target!", log.ToString());
	}
}
