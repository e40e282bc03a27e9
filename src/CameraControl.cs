using UnityEngine;

public class CameraControl : MonoBehaviour
	//Dynamicaly adjust the camera size and position to screen-resolution
	//if the screensize is odd, the 50px wide line on the center(that should not be in the center) would be 50.5px width -> solution is to shift the camera by 0.5px
{

	void Awake()
	{
		if ((Screen.height % 2 == 0)) {
			GetComponent<Camera>().orthographicSize = Screen.height / 2;
            transform.position = new Vector3(Screen.width / 2, Screen.height / 2, -10);
		} else {
			GetComponent<Camera>().orthographicSize = (Screen.height / 2) + 0.5f;
			transform.position = new Vector3(Screen.width / 2,(Screen.height / 2 + 0.5f), -10);			
		}
	}
	
	void Update()
		
	{
		
	}
}
