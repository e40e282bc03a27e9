/*
 * Holds one static array of coloring page names in a fixed order, grouped into face, dress and
 * horse pages.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ColoringPageOrder : MonoBehaviour {

	public static string[] sortedColoringPages =
		new string[] {  // Face
		"Princess_face_9",
		"Princess_face_1",
		"Princess_princess-in-dress_5_UPDATED",  // Dress
		"Princess_princess-in-dress_3_UPDATED",
		"Princess-and-horse_6",  // Horse
		"Princess-and-horse_7"
	};

}
