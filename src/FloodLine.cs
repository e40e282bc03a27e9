/*
 * Holds a pixel span from startPixel to endPixel, plus a string tag.
 */
using UnityEngine;

public struct FloodLine{
	
	public int startPixel, endPixel;
	public string comeFrom;
	
	public FloodLine(int startPixel, int endPixel, string comeFrom){
		
		this.startPixel = startPixel;
		this.endPixel = endPixel;
		this.comeFrom = comeFrom;
		
	}
	
}
