/*
 * Holds a fixed, ordered list of stamp names as a public static array, readable without an
 * instance; the class has no methods. Blank lines group the names by category. Names are kept
 * exactly as written, including spaces, parentheses and case.
 */
using UnityEngine;

public class Stamporder : MonoBehaviour {
	
	/// <summary>
	/// The array's order is the only ordering shown here. Numbered suffixes skip some values, for
	/// example smileys 4, 6 and 7.
	/// </summary>
	public static string[] sortedStamps = {		
		
		"tiara_4",
		"tiara_5",

		"crowns_1",
		"crowns_2",
		"crowns_3",
		
		"necklaces_1",
		"necklaces_2",
		"necklaces_3",
		"necklaces_4",
		
		"jewelries_1",
		"jewelries_2",
		
		"earrings_2",
		"earrings_3",
		"earrings_4",
		
		"hand bags_1",
		"hand bags_2",
		
		"shoulder bags_1",
		"shoulder bags_2",

		"fashion hats(female)_1",
		"fashion hats(female)_2",

		"General stamps_smileys_1",
		"General stamps_smileys_2",
		"General stamps_smileys_3",
		"General stamps_smileys_5",
		"General stamps_smileys_8",
		"General stamps_smileys_10",
		
		"General stamps_flowers_1",
		"General stamps_flowers_2",
		"General stamps_flowers_4",
		"General stamps_flowers_5",
		"General stamps_flowers_6",
		"General stamps_flowers_7",
		"General stamps_flowers_8",
		"General stamps_flowers_9",
		"General stamps_flowers_10",
		"General stamps_flowers_12",
		
		"General stamps_hearts_1",
		"General stamps_hearts_2",
		"General stamps_hearts_4",
		
		"i love u_1",
		"i love u_2",
		
		"combs_2",
		"mirrors_1",
		"gowns_1",
		"gowns_2",
	};	
}
