using UnityEngine;

public class StampScale : MonoBehaviour {

    /// <summary>
    /// Only holds a value. Start and Update are empty.
    /// </summary>
    public float ScaleFactor;

    // Use this for initialization
    void Start () {
	
    }

    // Update is called once per frame
    void Update () {
	
    }
}
