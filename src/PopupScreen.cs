using UnityEngine;

public class PopupScreen : MonoBehaviour {

	public PopupType Type;

	// a popup waits hidden until it is shown
	protected virtual void Awake() {
		gameObject.SetActive(false);
	}

	public virtual void Show() {
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
