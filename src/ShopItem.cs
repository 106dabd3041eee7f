/*
 * A shop slot's settings; once started, it passes itself to Mannequin.CreateMannequin.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drarelio;

public class ShopItem : MonoBehaviour {
	public Mannequin mannequin;
	public Transform mannequinTarget;
	public Camera camera;
	public RawImage skinImage;
	public bool freezeMannequin;

	void Start() {
		Mannequin.CreateMannequin(this);
	}
}
