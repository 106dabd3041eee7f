/*
 * Lazily found UI singleton; UpdateRecords writes meters, kills and allies as plain integers, so 3
 * meters shows "3".
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {
	static UIController instance;
	public static UIController Instance { get { if (instance == null) instance = FindObjectOfType<UIController>(); return instance; } }

	public Text metersText, killsText, alliesText;

	public void UpdateRecords(int meters, int kills, int allies) {
		metersText.text = meters.ToString();
		killsText.text = kills.ToString();
		alliesText.text = allies.ToString();
	}
}
