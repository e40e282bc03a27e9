/*
 * Places sprite stamps on the drawing. AppStart loads the stamp sprites from Resources in
 * Stamporder's order and adds an image button for each one to the stamp bar. It must run before
 * any stamp is drawn, since it sets the first sprite as current. DrawBegin creates a stamp under
 * ZoomContainer and pushes a create entry onto the undo stack; DrawMove drags that stamp and
 * DrawEnd lets go of it. Every stamp made by createStamp is kept in stampObjects, so ClearObjects
 * can destroy them all.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StampDrawer : MonoBehaviour, IDrawer {

	public Transform stampBarContent;
	public int stampLayer;

	private List<Sprite> stampSprites = new List<Sprite>();
	private List<GameObject> stampObjects = new List<GameObject>();
	private Sprite curStamp;
	private GameObject curStampObject;

	public int SortingLayer {get; set;}

	public void AppStart(){
		for(int i = 0; i < Stamporder.sortedStamps.Length; i++){
			Sprite stamp = Resources.Load<Sprite>("Stamps/" + Stamporder.sortedStamps[i]);
			// Missing sprites are skipped, but each button keeps index i in its name, so the
			// numbers can have gaps.
			if(stamp == null) continue;
			stampSprites.Add(stamp);

			GameObject stampButton = new GameObject("Stamp" + i);
			stampButton.AddComponent<RectTransform>();
			stampButton.AddComponent<Image>().sprite = stamp;
			stampButton.transform.SetParent(stampBarContent, false);
		}
		if(stampSprites.Count > 0) curStamp = stampSprites[0];
	}

	// a stamp button of the stamp bar
	public void SelectStamp(GameObject stampButton){
		curStamp = stampButton.GetComponent<Image>().sprite;
		DrawerMain.instance.StampMotherTouched = true;
	}

	public void ActivateDrawer(){}

	public void ChangeColor(){}

	public void ClearObjects(){
		foreach(GameObject stamp in stampObjects){
			Destroy(stamp);
		}
		stampObjects.Clear();
	}

	public void DrawBegin(Vector3 touchPosition, int sortingOrder){
		curStampObject = createStamp(curStamp, sortingOrder);
		// Scales the sprite to an eighth of the screen height. A sprite 2 units tall on a
		// 1080-pixel screen gets scale 67.5, making it 135 units tall.
		float scale = Screen.height / 8f / curStamp.bounds.size.y;
		curStampObject.transform.localScale = new Vector3(scale, scale, 1);
		// z is -sortingOrder/100, so order 250 sits at -2.5, nearer the camera than stamps with
		// lower orders.
		curStampObject.transform.position = new Vector3(touchPosition.x, touchPosition.y, sortingOrder / -100f);
		curStampObject.transform.parent = ZoomContainer.Instance.transform;

		DrawerMain.instance.addToUndoStack(new UndoStackObject(curStampObject, UndoAction.create));
	}

	public void DrawMove(Vector3 touchPosition){
		if(curStampObject != null){
			curStampObject.transform.position = new Vector3(touchPosition.x, touchPosition.y, curStampObject.transform.position.z);
		}
	}

	public void DrawEnd(){
		curStampObject = null;
	}

	public void CancelCurrentDrawingAction(){
		DrawerMain.instance.UndoLastDraw();
		curStampObject = null;
	}

	// a stamp of a saved drawing
	public void DrawFromObject(StampSaveObject savedStamp){
		Sprite stamp = stampSprites.Find(s => s.name == savedStamp.spriteName);
		if(stamp == null) return;
		GameObject stampObject = createStamp(stamp, savedStamp.sortingOrder);
		stampObject.transform.parent = ZoomContainer.Instance.transform;
		stampObject.transform.position = new Vector3(savedStamp.posX, savedStamp.posY, savedStamp.sortingOrder / -100f);
		// Applied as local scale under ZoomContainer, whereas DrawBegin's scale is a world scale
		// that the parent setter keeps through reparenting.
		stampObject.transform.localScale = new Vector3(savedStamp.width, savedStamp.height, 1);
	}

	private GameObject createStamp(Sprite stamp, int sortingOrder){
		GameObject stampObject = new GameObject("Stamp " + stamp.name);
		stampObject.tag = "StampObject";
		stampObject.layer = stampLayer;
		SpriteRenderer stampRenderer = stampObject.AddComponent<SpriteRenderer>();
		stampRenderer.sprite = stamp;
		stampRenderer.sortingLayerID = SortingLayer;
		stampRenderer.sortingOrder = sortingOrder;
		// Added after the SpriteRenderer so that Unity sizes the collider to the sprite.
		stampObject.AddComponent<BoxCollider2D>();
		stampObject.AddComponent<DragObject>();
		stampObject.AddComponent<Animator>().SetBool("wiggle", false);
		stampObjects.Add(stampObject);
		return stampObject;
	}
}
