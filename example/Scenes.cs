/*
 * Builds the menu and game scenes in code for the stubbed SceneManager. Register names the layers
 * and lists both builders, and LoadScene later runs one of them after destroying every object.
 * Each builder places components with Make and fills their fields directly. LoadScene holds Awake
 * calls until the builder returns, so every field is set before any Awake runs, as with inspector
 * values.
 */
using System.Reflection;
using Drarelio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The build's scenes, made in code with their inspector values; art is left blank.
public static class Scenes {
	public static void Register() {
		// The list index is the layer number, so Shop is layer 1 and Default is layer 0, the only
		// layer in wallClipMask's value of 1.
		LayerMask.layers = new() { "Default", "Shop" };
		SceneManager.scenesInBuild = new() { ("menu", Menu), ("game", Game) };
	}

	/// <summary>
	/// Names the object after the component type and sets its local position under the parent.
	/// Called outside a scene build, as one test does, the component's Awake runs inside the
	/// GameObject constructor, before the parent and position are set.
	/// </summary>
	public static T Make<T>(Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component {
		GameObject o = new GameObject(typeof(T).Name, typeof(T));
		o.transform.SetParent(parent);
		o.transform.localPosition = new(x, y, z);
		return o.GetComponent<T>();
	}

	static Player MakePlayer() {
		Player player = Make<Player>();
		player.gameObject.AddComponent<CustomizeAbillity>();
		player.gameObject.AddComponent<ItemCheckAbility>();
		// The field is not public, so reflection sets it; the curve maps axis -1..1 to -0.5..0.5
		// and clamps beyond that, e.g. 0.6 gives -0.5 + 1 × 1.6/2 = 0.3.
		typeof(Player).GetField("joystickXMoveCurve", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, AnimationCurve.Linear(-1, -0.5f, 1, 0.5f));
		Make<Animator>(player.transform).gameObject.AddComponent<Renderer>();
		player.mapMark = Make<Renderer>(player.transform, 0, 1).gameObject;
		Make<PlayerTriggerCollider>(player.transform).gameObject.AddComponent<Collider>().isTrigger = true;
		return player;
	}

	static void MakePrefabs() {
		GamePrefabs prefabs = Make<GamePrefabs>();
		prefabs.mapMark = Make<Renderer>(null, 0, -100).gameObject;
		prefabs.mannequinCamera = Make<Camera>(null, 1, 1, -3).gameObject;
		Make<Transform>(prefabs.mannequinCamera.transform, 0, 0, 3);
	}

	static void Menu() {
		MakePlayer();
		MakePrefabs();
		Canvas canvas = Make<Canvas>();
		canvas.pixelRect = new(0, 0, 1920, 1080);
		canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new(1280, 720);
		for (int i = 0; i < 2; i++) {
			ShopItem item = Make<ShopItem>(canvas.transform, 200 * i);
			item.skinImage = Make<RawImage>(item.transform);
			item.skinImage.rectTransform.rect = new(0, 0, 100, 150 + 50 * i);
			item.freezeMannequin = i == 1;
		}

		SettingsManager settings = Make<SettingsManager>();
		settings.soundSlider = Make<Slider>(settings.transform);
		settings.musicSlider = Make<Slider>(settings.transform);
		settings.soundIcon = Make<Image>(settings.transform);
		settings.musicIcon = Make<Image>(settings.transform);
		settings.iconSoundOn = new Sprite { name = "sound on" };
		settings.iconSoundOff = new Sprite { name = "sound off" };
		settings.iconMusicOn = new Sprite { name = "music on" };
		settings.iconMusicOff = new Sprite { name = "music off" };
		Make<SceneSwaper>();
	}

	static void Game() {
		Player player = MakePlayer();
		Make<MapController>().cameraHeight = 50;
		Make<MapLegendController>().types.AddRange(new[] { LegendPointType.Player, LegendPointType.Home });
		MakePrefabs();
		Make<Home>(null, -10);
		UIController ui = Make<UIController>();
		ui.metersText = Make<Text>(ui.transform);
		ui.killsText = Make<Text>(ui.transform);
		ui.alliesText = Make<Text>(ui.transform);
		Make<RecordsCounter>();

		Make<SimpleDoor>(null, 0, 0, 5).gameObject.AddComponent<Collider>().isTrigger = true;

		SmoothFollow follow = Make<SmoothFollow>();
		follow.target = Make<Transform>(player.transform, 0, 1.5f, -4);
		follow.wallClipStartPos = Make<Transform>(player.transform, 0, 1.5f);
		follow.positionDamping = follow.rotationDamping = 5;
		follow.useWallClip = true;
		follow.wallClipMask.value = 1;

		// The wall sits 1.5 up, beyond the two 0.5 radii summed, so the player's trigger never
		// enters it, while a cast from 1.5 up can hit it.
		Make<Collider>(null, 0, 1.5f, 12.5f);
		Make<Collider>(null, 0.5f, 0, 10).gameObject.name = "Apple";
		Make<SceneSwaper>();
	}
}
