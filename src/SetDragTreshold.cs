using UnityEngine;
using UnityEngine.UI;

public class SetDragTreshold : MonoBehaviour {
	public Text message;
	// Use this for initialization
	void Start () {
		if (Screen.dpi > 0) {
			// Scales the drag threshold with pixel density, e.g. 480 dpi gives 16 px. Screen.dpi
			// is 0 when unknown, and then the default stays.
			gameObject.GetComponent<UnityEngine.EventSystems.EventSystem>().pixelDragThreshold = Mathf.RoundToInt(Screen.dpi/30);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
