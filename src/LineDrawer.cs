using UnityEngine;
using Vectrosity;
using System.Collections.Generic;

public class LineDrawer : MonoBehaviour, IDrawer {

	//// VectorLine

	private int pointCounter;
	private int lineCounter;

	private Vector3[] linePoints;
	private VectorLine myLine;
	private List<VectorLine> finishedLines = new List<VectorLine>();
	private Vector2 lineSegment;

	private Texture2D lineCap;
	private Material lineMaterial;

	//// Bezierline

	private Vector3 prevPoint, prevPrevPoint, controlPoint;

	public float maxWeldDistanceFactor, maxBezierAngle;

	//// Color

	private Color curColor = Color.black;

	public float lineThickness;
	private int maxNumberOffPointsPerLine = 1000;
	public int SortingLayer {get; set;}

	public void AppStart(){
		lineThickness = 0.02f * Screen.height;
		lineMaterial = Resources.Load("LineMaterialsSolid/Thickline") as Material;
		lineCap = Resources.Load("LinecapTextures/ThickLine") as Texture2D;

		VectorLine.SetEndCap("RoundedEnd_Line", EndCap.Mirror, lineMaterial, lineCap);

		InitObject();
	}

	public void ActivateDrawer(){
		curColor = DrawerMain.instance.CurColor;
	}

	private void InitObject(){
		pointCounter = 0;
		linePoints = new Vector3[maxNumberOffPointsPerLine];

		myLine = new VectorLine("MyLine-" + lineCounter, linePoints, curColor, lineMaterial, lineThickness, LineType.Continuous, Joins.Fill);
		myLine.maxWeldDistance = lineThickness * maxWeldDistanceFactor;
		myLine.endCap = "RoundedEnd_Line";
		myLine.textureScale = 1.0f;
		myLine.sortingLayerID = SortingLayer;
	}

	public void ClearObjects(){
		for(int i = 0; i < finishedLines.Count; i++){
			VectorLine line = finishedLines[i];
			VectorLine.Destroy(ref line);
		}
		finishedLines.Clear();
	}

	public void ChangeColor(){
		curColor = DrawerMain.instance.CurColor;
		myLine.SetColor(curColor);
	}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder){
		myLine.sortingOrder = sortingOrder;
		myLine.SetColor(curColor);

		linePoints[0] = touchPosition;
		pointCounter = 1;
		prevPoint = touchPosition;
		prevPrevPoint = touchPosition;

		DrawerMain.instance.addToUndoStack(new UndoStackObject(GameObject.Find("Vector MyLine-" + lineCounter), UndoAction.create));
	}

	public void DrawMove(Vector3 touchPosition){
		lineSegment = (Vector2) (prevPoint - touchPosition);

		if(lineSegment.magnitude > lineThickness * 0.5f && pointCounter < maxNumberOffPointsPerLine - 2){
			float bendAngle = Vector3.Angle(touchPosition - prevPoint, prevPoint - prevPrevPoint);

			if(pointCounter < 2 || bendAngle > maxBezierAngle){
				linePoints[pointCounter] = touchPosition;
				pointCounter++;
			}else{
				// smooth corner: add a point on the curve through the previous point, as the eraser does
				controlPoint = prevPrevPoint / 2f + touchPosition / 2f;
				controlPoint = 2f * prevPoint - 1f * controlPoint;
				linePoints[pointCounter] = 0.25f * (0.25f * prevPrevPoint + 0.75f * controlPoint) + 0.75f * (0.25f * controlPoint + 0.75f * touchPosition);
				linePoints[pointCounter + 1] = touchPosition;
				pointCounter += 2;
			}
			prevPrevPoint = prevPoint;
			prevPoint = touchPosition;
			myLine.maxDrawIndex = pointCounter - 1;
			myLine.Draw3D();
		}
	}

	public void DrawEnd(){
		if(pointCounter == 1){ // draw dot
			linePoints[pointCounter] = linePoints[0] + new Vector3(1f, 0f, 0f);
			pointCounter++;
		}

		System.Array.Resize(ref linePoints, pointCounter);
		myLine.Resize(linePoints);
		myLine.minDrawIndex = 0;
		myLine.maxDrawIndex = pointCounter - 1;
		myLine.Draw3D();

		GameObject.Find("Vector MyLine-" + lineCounter).transform.parent = ZoomContainer.Instance.transform;

		finishedLines.Add(myLine);
		lineCounter++;
		InitObject();
	}

	public void CancelCurrentDrawingAction(){
		DrawerMain.instance.UndoLastDraw();
		VectorLine.Destroy(ref myLine);
		lineCounter++;
		InitObject();
	}
}
