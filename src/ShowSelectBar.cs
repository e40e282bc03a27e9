/*
 * Sets two Animator bools so that at most one of the color and stamp bars is up; "alldown" lowers
 * both, and any other string changes nothing.
 */
using UnityEngine;

public class ShowSelectBar : MonoBehaviour {
	
	public void DoShowBar(string bar)
	{
		if (bar == "colorbar") {
			gameObject.GetComponent<Animator>().SetBool("ColorBarUp", true);
			gameObject.GetComponent<Animator>().SetBool("StampBarUp", false);
		}	
		if (bar == "stampbar") {
			gameObject.GetComponent<Animator>().SetBool("StampBarUp", true);
			gameObject.GetComponent<Animator>().SetBool("ColorBarUp", false);
		}
		
		if (bar == "alldown") {
			gameObject.GetComponent<Animator>().SetBool("ColorBarUp", false);
			gameObject.GetComponent<Animator>().SetBool("StampBarUp", false);
		}
	}
}
