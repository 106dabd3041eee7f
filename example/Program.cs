/*
 * Runs the game without a window through the stubbed engine and prints what it shows. It first
 * shows the menu with its shop mannequins, player and settings. It then walks the game scene by
 * hand, one frame per step, and finally returns to the menu to see which settings were kept. Each
 * scene switch destroys every object, so references are looked up again after it.
 */
using Drarelio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using static System.Console;
using static UnityEngine.Object;

// Plays Unity's part: the input, the buttons and the frames.
Scenes.Register();
SceneManager.LoadScene(0);
CrossPlatformInputManager.SetAxis("Horizontal", 0.6f);
Engine.Frame(50);
foreach (ShopItem item in FindObjectOfType<Canvas>().GetComponentsInChildren<ShopItem>()) {
	WriteLine($"Mannequin: {item.skinImage.texture}, turned {item.mannequin.transform.eulerAngles.y}");
}
Player player = Player.Instance;
WriteLine($"Menu: item checker on {player.GetComponent<ItemCheckAbility>().enabled}; Joystick {player.Joystick}");
SettingsManager settings = FindObjectOfType<SettingsManager>();
settings.soundSlider.value = 0.4f;
settings.ToggleMusic();
WriteLine($"Volumes {SoundManager.globalSoundsVolume}, {SoundManager.globalMusicVolume}; icons {settings.soundIcon.sprite.name}, {settings.musicIcon.sprite.name}");

FindObjectOfType<SceneSwaper>().NextScene();
// The load destroyed the previous scene's player along with every other object.
player = Player.Instance;
Transform door = FindObjectOfType<SimpleDoor>().transform;
// Quarter steps are exact in binary, so z reaches exactly 5 and 10 and the == checks fire; 0 to 16
// inclusive is 65 positions, one frame each.
for (float z = 0; z <= 16; z += 0.25f) {
	player.transform.position = new(0, 0, z);
	Engine.Frame();
	if (z == 5) WriteLine($"Door open: {door.localEulerAngles.y}");
	if (z == 10) WriteLine($"Touched {player.GetComponentInChildren<PlayerTriggerCollider>().collidedObjects[0].name}; checked {player.GetComponent<ItemCheckAbility>().items[0].name}");
}
Engine.Frame(60);
WriteLine($"Door shut: {door.localEulerAngles.y}");
WriteLine($"Marks: player {player.mapMarkTransform.position}, home {MapLegendController.Instance.transform.GetChild(1).position}");
WriteLine($"Records: {UIController.Instance.metersText.text} m");
WriteLine($"Camera at {FindObjectOfType<SmoothFollow>().transform.position}");

FindObjectOfType<SceneSwaper>().NextScene();
settings = FindObjectOfType<SettingsManager>();
WriteLine($"Back in {SceneManager.GetActiveScene().name}: sliders {settings.soundSlider.value}, {settings.musicSlider.value}");
