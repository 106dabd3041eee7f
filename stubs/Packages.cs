// Stand-in for UnityEngine.UI, UnityEngine.SceneManagement and Standard Assets' CrossPlatformInput.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class UnityEvent<T0> {
		Action<T0> listeners;
		public void AddListener(Action<T0> call) => listeners += call;
		public void Invoke(T0 arg) => listeners?.Invoke(arg);
	}

	public class RectTransform {
		public Rect rect;
	}

	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class RawImage : Component {
		public RenderTexture texture;
		public RectTransform rectTransform = new();
	}

	public class Slider : Component {
		float current;
		public UnityEvent<float> onValueChanged = new();

		/// <summary>
		/// No clamping to a minimum and maximum, unlike Unity's Slider.
		/// </summary>
		public float value { get => current; set { if (current != value) onValueChanged.Invoke(current = value); } }
	}

	public class CanvasScaler : Component {
		public Vector2 referenceResolution;
	}
}

namespace UnityEngine.SceneManagement {
	public record struct Scene(string name, int buildIndex);

	public static class SceneManager {
		public static List<(string name, Action build)> scenesInBuild = new();
		static Scene active;

		public static int sceneCountInBuildSettings => scenesInBuild.Count;
		public static Scene GetActiveScene() => active;

		/// <summary>
		/// Loads within the call; Unity's LoadScene finishes in the next frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) {
			foreach (GameObject o in GameObject.all.ToArray()) Object.DestroyImmediate(o);
			active = new(scenesInBuild[sceneBuildIndex].name, sceneBuildIndex);
			Engine.hold = true;
			scenesInBuild[sceneBuildIndex].build();
			Engine.Flush();
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static Dictionary<string, float> axes = new();
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static void SetAxis(string name, float value) => axes[name] = value;
	}
}
