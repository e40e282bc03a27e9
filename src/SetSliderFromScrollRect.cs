using UnityEngine;

public class SetSliderFromScrollRect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetValue(Vector2 ScrollRectPosition)
	{
		// ScrollRect passes its normalized position, so x runs from 0 to 1.
		gameObject.GetComponent<UnityEngine.UI.Slider>().value = ScrollRectPosition.x;
	}
}
