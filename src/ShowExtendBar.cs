/*
 * Toggles an animated bar for line and stamp modes. Pressing the active mode's button again closes
 * the bar, a different mode opens it, and any other mode closes it and records fill. IsShown
 * mirrors the Animator's "Up" bool.
 */
using UnityEngine;

public class ShowExtendBar : MonoBehaviour {
	
	public bool IsShown;
	public DrawingModes currentMode;
	
	public void SetShown(bool Shown)
	{
		gameObject.GetComponent<Animator>().SetBool("Up", Shown);
		IsShown = Shown;
	}
	
	public void ShowExtendBarLine(bool buttonActivated)
	{
		// Calls with false (for example, a toggle turning off) change nothing.
		if (buttonActivated) {
			// For example, pressing line twice opens and then closes the bar, but line followed by
			// stamp keeps it open.
			if (currentMode == DrawingModes.line && IsShown) {
				gameObject.GetComponent<Animator>().SetBool("Up", false);
				IsShown = false;
			} else {
				gameObject.GetComponent<Animator>().SetBool("Up", true);
				IsShown = true;
			}
			currentMode = DrawingModes.line;
		} 
	}
	
	public void ShowExtendBarStamp(bool buttonActivated)
	{
		if (buttonActivated) {
			if (currentMode == DrawingModes.stamp && IsShown) {
				gameObject.GetComponent<Animator>().SetBool("Up", false);
				IsShown = false;
			} else {
				gameObject.GetComponent<Animator>().SetBool("Up", true);
				IsShown = true;
			}
			currentMode = DrawingModes.stamp;
		}
	}

	public void ShowExtendBarOther(bool buttonActivated)
	{
		if (buttonActivated) {
			gameObject.GetComponent<Animator>().SetBool("Up", false);
			IsShown = false;
			currentMode = DrawingModes.fill;
		}
	}
	
}
