/*
 * Draws erase strokes as Vectrosity lines in white, since the color is never changed, or, on a
 * quick tap over a stamp, hides that stamp instead. DrawerMain calls DrawBegin, DrawMove and
 * DrawEnd. The first point is committed only by DrawStartLine, which also pushes a create entry
 * onto DrawerMain's undo stack. Each stroke owns one VectorLine and one point array at index
 * lineCounter, and InitObject always prepares the next empty one. Smooth bends get an extra curve
 * point, while sharp bends take the raw touch point.
 */
using UnityEngine;
using Vectrosity;

public class EraserDrawer : MonoBehaviour, IDrawer {
	
	#region PropertieDeclaration
	
	//// VectorLine
	
	private int pointCounter;
	private int lineCounter;
	
	private Vector3[][] linePoints;
	private VectorLine[] myLine;
	private Vector2 lineSegment;
	
	private Texture2D lineCap, lineCapThickLine, lineCapRainbowLine, lineCapTex1, lineCapTex2;
	
	private Material lineMaterial, lineMaterialThickline, lineMaterialRainbowLine, lineMaterialTex1, lineMaterialTex2;
	
	public string currentEndCap;
	public Joins currentJoinType;
	
	
	//// Bezierline
	
	private Vector3 prevPoint, prevPrevPoint, controlPoint;
	
	public float maxWeldDistanceFactor, maxBezierAngle; 
	public bool waitForDistanceOnSharpAngle;	
	
	//// Color
	
	private Color curColor = Color.white;
	
	
	//// Drawing Settings
	
	public GameObject settingsPopup;
	
	public float lineThickness;
	private int maxNumberOffPointsPerLine = 1000;
	public int SortingLayer {get; set;}
	
	#endregion
	
	#region  PropertieImplementation
	
	#region StartAction
	
	public void AppStart(){	
		
		// Thickness scales with the screen: 6% of height, for example 96 px on a 1600 px screen.
		lineThickness = 0.06f * Screen.height;

		////EraserLine///////////////////////////////

		lineMaterialThickline = Resources.Load("LineMaterialsSolid/Thickline") as Material;
		lineCapThickLine = Resources.Load("LinecapTextures/ThickLine") as Texture2D;

		// Registers the end cap under this name before any line refers to it through
		// currentEndCap.
		VectorLine.SetEndCap("RoundedEnd_Eraser", EndCap.Mirror, lineMaterialThickline, lineCapThickLine);
		
		currentEndCap = "RoundedEnd_Eraser";
		lineMaterial = lineMaterialThickline;
		currentJoinType = Joins.Fill;
		
		InitDrawer();	
		
		
	}
	
	#endregion

	public void ActivateDrawer(){}
	
	#region manageDrawerSizeObjectArrays	


	private bool startLineDrawn;
	
	/// <summary>
	/// Starts over with single-slot arrays and one empty pending line at index 0.
	/// </summary>
	private void InitDrawer(){
		
		pointCounter = 0;
		lineCounter = 0;
		linePoints = new Vector3[1][];
		myLine = new VectorLine[1];
		
		InitObject();
	}

	/// <summary>
	/// Grows both arrays so index lineCounter exists, then gives the line a fixed 1000-point buffer
	/// that DrawEnd trims to the points actually used.
	/// </summary>
	public void InitObject(){		
		
		//VectorLine
		if(lineCounter >= myLine.Length-1)	System.Array.Resize(ref myLine, lineCounter+1);
		if(lineCounter >= linePoints.Length-1)   System.Array.Resize(ref linePoints, lineCounter+1);
		
		linePoints[lineCounter] = new Vector3[ maxNumberOffPointsPerLine ];
		
		myLine[lineCounter] = new VectorLine("MyLineEraser-" + lineCounter, linePoints[lineCounter], curColor, lineMaterial, lineThickness, LineType.Continuous, currentJoinType);					
		
		// use this for still screenmode
		myLine[lineCounter].maxWeldDistance = lineThickness * maxWeldDistanceFactor;
	
		myLine[lineCounter].endCap = currentEndCap;
		myLine[lineCounter].textureScale = 1.0f;
		myLine[lineCounter].smoothColor = true;		
		// Uses the layer DrawerMain assigned in its Awake.
		myLine[lineCounter].sortingLayerID = SortingLayer;
		
	}
	


	
	public void ClearObjects(){	
		
		for(int i = 0; i <= lineCounter;i++){
			VectorLine.Destroy(ref myLine[i]);
		}
		
		InitDrawer();
	}
	
	#endregion

	#region ColorChange
	
	public void ChangeColor(){

	}

	#endregion
	
	#endregion

	private bool eraseStamp, eraseLine;

	private float timeStartTouch;
	private Vector3 pointStartTouch;

	private int sortingOrderStartTouch;

	/// <summary>
	/// Seconds separating a tap, which hides a stamp, from a drag, which erases.
	/// </summary>
	public float timeTresholdClickOrDrag = 0.2f;

	#region mainDrawingFunctions

	#region drawBegin

	/// <summary>
	/// With no stamp under the pointer the line starts at once. Otherwise starting waits, because a
	/// quick tap on a stamp hides it instead.
	/// </summary>
	public void DrawBegin(Vector3 touchPosition, int sortingOrder){
		timeStartTouch = Time.realtimeSinceStartup;
		pointStartTouch = touchPosition;
		sortingOrderStartTouch = sortingOrder;
		if(DrawerMain.instance.DragTarget == null){
			eraseLine = true;
		}
		
		if(eraseLine) DrawStartLine();
		
	}

	#endregion

	#region drawMove

	public void DrawMove(Vector3 touchPosition){
		// Holding past the threshold turns a press on a stamp into an erase line.
		if((Time.realtimeSinceStartup - timeStartTouch) > timeTresholdClickOrDrag) eraseLine = true; 
		
		if(eraseLine && !startLineDrawn) DrawStartLine();

		//DrawLine
		
		lineSegment =(Vector2) (prevPoint - touchPosition);
		
		// A point is added only when it lies more than one thickness from the previous point, and
		// two slots stay free for the curve pair. For example, at 96 px thickness a move of 96 px
		// or less adds nothing.
		if(lineSegment.magnitude > lineThickness * 1f && pointCounter < maxNumberOffPointsPerLine - 2){

			if(pointCounter < 2){
				linePoints[lineCounter][pointCounter] = touchPosition;
				pointCounter++;
				prevPrevPoint = prevPoint;
				prevPoint = touchPosition;
			}else{

				// Angle in degrees between the new segment and the previous one; a straight
				// continuation gives 0.
				float bendAngle = Vector3.Angle(touchPosition - prevPoint, prevPoint - prevPrevPoint);

				if(bendAngle > maxBezierAngle){
					// sharp corner: take the point as it is
					linePoints[lineCounter][pointCounter] = touchPosition;
					myLine[lineCounter].maxDrawIndex = pointCounter;
					myLine[lineCounter].Draw3D();
					pointCounter++;
					prevPrevPoint = prevPoint;
					prevPoint = touchPosition;
					waitForDistanceOnSharpAngle = false;
				}else{
					// smooth corner: add a point on the curve through the previous point
					controlPoint = prevPrevPoint / 2f + touchPosition / 2f;
					controlPoint = 2f * prevPoint - 1f * controlPoint;
					linePoints[lineCounter][pointCounter] = 0.25f * (0.25f * prevPrevPoint + 0.75f * controlPoint) + 0.75f * (0.25f * controlPoint + 0.75f * touchPosition);
					linePoints[lineCounter][pointCounter + 1] = touchPosition;
					myLine[lineCounter].maxDrawIndex = pointCounter + 1;
					myLine[lineCounter].Draw3D();
					pointCounter += 2;
					prevPrevPoint = prevPoint;
					prevPoint = touchPosition;
				}
			}
		}
		
	}

	#endregion

	#region drawEnd

	public void DrawEnd(){		
		// Quick tap without a line: hides the stamp that was under the pointer at DrawBegin and
		// records its removal for undo.
		if(!eraseLine && Time.realtimeSinceStartup - timeStartTouch < timeTresholdClickOrDrag){
			DrawerMain.instance.DragTarget.SetActive(false);
			DrawerMain.instance.addToUndoStack(new UndoStackObject(DrawerMain.instance.DragTarget, UndoAction.removestamp, DrawerMain.instance.DragTarget.transform.localPosition));
			pointCounter = 0;
		}else{
			
			if(!startLineDrawn) DrawStartLine();
			
			// A single point gets a second point one unit to the right, so a tap still draws a
			// dot.
			if(pointCounter == 1){ // draw dot
				linePoints[lineCounter][pointCounter] = linePoints[lineCounter][pointCounter-1] + new Vector3(1f,0f,0f);
				pointCounter++;
			}
			
			// Trims the buffer to the points used and resizes the line to match.
			System.Array.Resize(ref linePoints[lineCounter], pointCounter);
			myLine[lineCounter].Resize(linePoints[lineCounter]);
			myLine[lineCounter].minDrawIndex = 0;
			myLine[lineCounter].maxDrawIndex = pointCounter; 
			
			myLine[lineCounter].Draw3D();
			
			// Reparents the finished line's GameObject, found by name, under the zoom container so
			// it pans and zooms with the canvas.
			GameObject.Find("Vector MyLineEraser-" + lineCounter).transform.parent = ZoomContainer.Instance.transform;

			Debug.Log("End Eraser Line");
			pointCounter = 0;
			// The finished line keeps its index, and a fresh empty line is prepared at the next
			// one.
			lineCounter++;
			InitObject();
			
		}

		eraseStamp = false;
		eraseLine = false;
		startLineDrawn = false;
		
	}

	#endregion

	#region cancel

	public void CancelCurrentDrawingAction(){
		Debug.Log("Remove Eraser Line");
		// If the first point was committed, its create entry is on top of the undo stack, so
		// undoing removes that line's object.
		if(startLineDrawn) DrawerMain.instance.UndoLastDraw();
		VectorLine.Destroy(ref myLine[lineCounter]);
		pointCounter = 0;
		// Replaces the cancelled line with a fresh empty one at the same index.
		InitObject();
		eraseLine = false;
		startLineDrawn = false;
	}


	#endregion


	#endregion

	#region specialDrawingCasesFunctions

	private void DrawStartLine(){
		// Uses the sorting order DrawerMain passed to DrawBegin, so the stroke covers earlier
		// layer-1 strokes.
		myLine[lineCounter].sortingOrder = sortingOrderStartTouch;
		
		linePoints[lineCounter][pointCounter] = pointStartTouch;
		pointCounter++;
		prevPoint = pointStartTouch;
		myLine[lineCounter].SetColor(curColor);
		
		// Undoing this create entry destroys the line's GameObject, which is found by name.
		DrawerMain.instance.addToUndoStack(new UndoStackObject(GameObject.Find("Vector MyLineEraser-" + lineCounter), UndoAction.create));

		startLineDrawn = true;
	}

	#endregion

}
