using UnityEngine;
using System.Collections.Generic;

public class FillDrawer : MonoBehaviour, IDrawer {

	public Coloring coloring;

	// for each canvas pixel: 1 + the index of the fill that covers it, 0 for none
	private int[] fillOwner;
	private List<SpriteRenderer> fills = new List<SpriteRenderer>();

	public int SortingLayer {get; set;}

	public void AppStart(){}

	public void ActivateDrawer(){
		if(fillOwner == null || fillOwner.Length != coloring.boolReadingColor.Length){
			fillOwner = new int[coloring.boolReadingColor.Length];
		}
	}

	public void ClearObjects(){
		foreach(SpriteRenderer fill in fills){
			Destroy(fill.gameObject);
		}
		fills.Clear();
		fillOwner = null;
	}

	public void ChangeColor(){}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder){
		ActivateDrawer();

		// the canvas pixel under the touch, through the zoom
		Vector3 canvasPoint = ZoomContainer.Instance.transform.InverseTransformPoint(touchPosition);
		int width = Screen.width;
		int x = Mathf.FloorToInt(canvasPoint.x);
		int y = Mathf.FloorToInt(canvasPoint.y);
		int start = y * width + x;
		if(x < 0 || y < 0 || x >= width || start >= fillOwner.Length || coloring.boolReadingColor[start]){
			return;
		}

		int owner = fillOwner[start] - 1;
		if(owner >= 0 && fills[owner] != null && fills[owner].gameObject.activeSelf){
			DrawerMain.instance.addToUndoStack(new UndoStackObject(fills[owner].gameObject, UndoAction.changecolor, fills[owner].color));
			fills[owner].color = DrawerMain.instance.CurColor;
			return;
		}

		int id = fills.Count + 1;
		int minX = x, maxX = x, minY = y, maxY = y;
		Stack<FloodLine> lines = new Stack<FloodLine>();
		lines.Push(fillSpan(start, id, "touch"));

		while(lines.Count > 0){
			FloodLine line = lines.Pop();
			int row = line.startPixel / width;
			minX = Mathf.Min(minX, line.startPixel % width);
			maxX = Mathf.Max(maxX, line.endPixel % width);
			minY = Mathf.Min(minY, row);
			maxY = Mathf.Max(maxY, row);

			scanRow(lines, line, width, id, "below");
			scanRow(lines, line, -width, id, "above");
		}

		int fillWidth = maxX - minX + 1;
		int fillHeight = maxY - minY + 1;
		Texture2D fillTexture = new Texture2D(fillWidth, fillHeight, TextureFormat.RGBA32, false);
		Color32[] fillPixels = new Color32[fillWidth * fillHeight];
		for(int row = minY; row <= maxY; row++){
			for(int column = minX; column <= maxX; column++){
				if(fillOwner[row * width + column] == id){
					fillPixels[(row - minY) * fillWidth + column - minX] = new Color32(255, 255, 255, 255);
				}
			}
		}
		fillTexture.SetPixels32(fillPixels);
		fillTexture.Apply();

		GameObject fillObject = new GameObject("Fill-" + id);
		SpriteRenderer fillRenderer = fillObject.AddComponent<SpriteRenderer>();
		fillRenderer.sprite = Sprite.Create(fillTexture, new Rect(0, 0, fillWidth, fillHeight), new Vector2(0, 0), 1);
		fillRenderer.color = DrawerMain.instance.CurColor;
		fillRenderer.sortingLayerID = SortingLayer;
		fillRenderer.sortingOrder = sortingOrder;
		fillObject.transform.SetParent(ZoomContainer.Instance.transform, false);
		fillObject.transform.localPosition = new Vector3(minX, minY, 0);
		fills.Add(fillRenderer);

		DrawerMain.instance.addToUndoStack(new UndoStackObject(fillObject, UndoAction.createfillobject));
	}

	// every free stretch of the row next to the line becomes a new line of the fill
	private void scanRow(Stack<FloodLine> lines, FloodLine line, int offset, int id, string comeFrom){
		for(int pixel = line.startPixel + offset; pixel <= line.endPixel + offset; pixel++){
			if(pixel >= 0 && pixel < fillOwner.Length && !coloring.boolReadingColor[pixel] && fillOwner[pixel] != id){
				FloodLine found = fillSpan(pixel, id, comeFrom);
				lines.Push(found);
				pixel = found.endPixel;
			}
		}
	}

	private FloodLine fillSpan(int pixel, int id, string comeFrom){
		int width = Screen.width;
		int left = pixel, right = pixel;
		while(left % width > 0 && !coloring.boolReadingColor[left - 1] && fillOwner[left - 1] != id) left--;
		while((right + 1) % width > 0 && !coloring.boolReadingColor[right + 1] && fillOwner[right + 1] != id) right++;
		for(int i = left; i <= right; i++){
			fillOwner[i] = id;
		}
		return new FloodLine(left, right, comeFrom);
	}

	public void DrawMove(Vector3 touchPosition){}

	public void DrawEnd(){}

	public void CancelCurrentDrawingAction(){}
}
