/*
 * Routes each frame's touch and mouse input to one of four drawing tools, to the zoom container,
 * or to dragging a stamp, and keeps a shared undo stack and per-layer sorting counters. Update
 * decides whether the gesture is single-finger drawing or two-finger zoom. handleDrawingAction
 * then turns press, hold and release into DrawBegin, DrawMove and DrawEnd calls on the active
 * IDrawer, or into moving a dragged stamp. Drawers push entries through addToUndoStack, and
 * UndoLastDraw pops and reverses them. Awake must find all four drawer objects before Start calls
 * AppStart on them.
 */
using UnityEngine;
using Vectrosity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DrawerMain : MonoBehaviour {

	private static DrawerMain _instance;
	/// <summary>
	/// Finds the scene's DrawerMain on first access and caches it; drawers call back into this
	/// class through this property.
	/// </summary>
	public static DrawerMain instance{ get{ if(_instance == null) _instance = GameObject.FindObjectOfType<DrawerMain>(); return _instance;}}

	/// <summary>
	/// Receives every draw call; prevDrawer is only set by the line and fill modes, so
	/// ChangeCurColor can return to one of them from the eraser.
	/// </summary>
	private IDrawer activeDrawer;
	private IDrawer prevDrawer;
	private IDrawer drawerSolidLine, drawerStampLine, drawerFloodfill,drawerEraserLine;
	
	private Vector3 touchPosition;

	private bool boolCanvasClear = true;
	private int undoCounter = 0;
	/// <summary>
	/// Last-in-first-out history filled both by this class and by the drawers; ClearObjects empties
	/// it.
	/// </summary>
	private Stack<UndoStackObject> undoStack = new Stack<UndoStackObject>();
	/// <summary>
	/// Next sorting order per drawer SortingLayer index. Each new stroke or dropped stamp takes the
	/// current value and increments it, so later items render above earlier ones. Awake uses only
	/// slots 1 and 4.
	/// </summary>
	public int[] sortingOrder = new int[5];

	private Color curColor;
	public Color CurColor { get{ return curColor;}}
	/// <summary>
	/// Every non-null image here is tinted with the picked color; null slots are skipped.
	/// </summary>
	public Image[] coloredImages = new Image[12];

	[SerializeField]
	private GameObject loadedDrawingGameObject;
	public bool drawingEnabled;
	private bool boolSaveNecessary;
	public bool DrawingEnabled{ set{drawingEnabled = value;}}

	private bool eraserEnabled;

	private Color realCurColor;

	private bool alreadyVibrated;

	public bool BoolCanvasClear { get{ return boolCanvasClear;}set{ boolCanvasClear = value;}}
	public bool BoolSaveNecessary { get{ return boolSaveNecessary;}set{ boolSaveNecessary = value;}}

	//// tresholds

	private float tresholdMultiTouch = 0.2f;
	
	
	//// Input
	
	private bool handlingSingleFingerInput, handlingMultipleFingerInput;
	
	
	//// Handle General Drawing
	
	private bool boolDrawing, boolDragging, boolBeginFired, boolBeginDrawn, boolBeginOverGui, boolWiggleShown;

	#region ManageDraggingProperties

	/// <summary>
	/// Stamp under the pointer, set from outside; a non-null value lets a press become a drag, and
	/// it is cleared on every release or cancel.
	/// </summary>
	private GameObject dragTarget;
	public GameObject DragTarget {get{return dragTarget; } set{ dragTarget = value;}}
	
	/// <summary>
	/// Set from outside; with the stamp tool active, a long enough move then begins a stamp stroke.
	/// </summary>
	private bool stampMotherTouched;
	public bool StampMotherTouched{set{ stampMotherTouched = value;}}

	#endregion

	#region ManageDrawingProperties

	/// <summary>
	/// Anchor for the deferred DrawBegin, so the stroke still starts where the finger went down
	/// even though drawing begins only after some movement.
	/// </summary>
	private Vector3 touchBeganPosition;
	/// <summary>
	/// Stamp position captured before its z is raised for dragging, so undo and cancel restore the
	/// original z and sorting order.
	/// </summary>
	private Vector3 dragBeginPosition;
	private float timeStartTouch;
	private float timeSinceStartTouch;
	/// <summary>
	/// Real-time moment the single-finger gesture began; it is the reference for the multitouch
	/// window.
	/// </summary>
	private float momentFirstTouch;
	
	public GameObject selectBar, floodfillButton, extendedBar;
	
	public EventSystem eventSystem;

	public StampWastebasket stampWasteBasket;
	
	public GameObject bottomBar;

	#endregion

	#region ManageNewDrawer

	/// <summary>
	/// The scene must contain these four named objects with their components. Stamps use layer 4
	/// and the other tools share layer 1, so line, fill and eraser strokes draw from one
	/// sortingOrder counter.
	/// </summary>
	void Awake () {


		drawerSolidLine = GameObject.Find("lineDrawerObject").GetComponent<LineDrawer>();
		drawerSolidLine.SortingLayer = 1;

		drawerStampLine = GameObject.Find("stampDrawerObject").GetComponent<StampDrawer>();
		drawerStampLine.SortingLayer = 4;

		drawerFloodfill = GameObject.Find("fillDrawerObject").GetComponent<FillDrawer>();
		drawerFloodfill.SortingLayer = 1;

		drawerEraserLine = GameObject.Find("eraserDrawerObject").GetComponent<EraserDrawer>();
		drawerEraserLine.SortingLayer = 1;
	}

	/// <summary>
	/// Runs after every Awake, so all drawers already exist; the line tool is the default.
	/// </summary>
	void Start(){
		activeDrawer = drawerSolidLine;
		drawerFloodfill.AppStart();
		drawerStampLine.AppStart();
		drawerSolidLine.AppStart();
		drawerEraserLine.AppStart();

	}

	void Update () {
		#region ManageDrawInputAction

		// Input is ignored while drawing is disabled. It is also ignored when the pointer is below
		// the canvas and no gesture is in progress, so presses on the bottom bar never start
		// strokes.
		if (!drawingEnabled || Input.mousePosition.y < CanvasBackground.Instance.CanvasMinY && !handlingSingleFingerInput && !handlingMultipleFingerInput) {
			return;
		}

		// Two fingers and no stroke in progress: the first frame records the pinch start
		// positions, and later frames zoom relative to them.
		if(Input.touchCount > 1 && !handlingSingleFingerInput){
			
			if(!handlingMultipleFingerInput){
				ZoomContainer.Instance.Zooming = true;
				ZoomContainer.Instance.SetStartMultitouchValues(Input.touches[0].position, Input.touches[1].position);
			}else{					
				ZoomContainer.Instance.Zoom(Input.touches[0].position, Input.touches[1].position);
			}
			handlingMultipleFingerInput = true;

		}else if(Input.touchCount > 1 && handlingSingleFingerInput && Time.realtimeSinceStartup - momentFirstTouch < tresholdMultiTouch){
			
				// A second finger within tresholdMultiTouch seconds of the first turns the gesture
				// into zoom, and the started stroke or drag is undone. For example, a second
				// finger at 0.15 s zooms, while at 0.3 s this branch is skipped.
				ZoomContainer.Instance.Zooming = true;					
				ZoomContainer.Instance.SetStartMultitouchValues(Input.touches[0].position, Input.touches[1].position);				
				ZoomContainer.Instance.Zoom(Input.touches[0].position, Input.touches[1].position);
				
				if(boolBeginDrawn){
					cancelCurrentDrawingAction();						
				}else if(boolDragging){
					cancelCurrentDraggingAction();
				}

				handlingMultipleFingerInput = true;
				handlingSingleFingerInput = false;		
	
			
		}else if(((Input.touchCount == 1 || Input.GetMouseButton(0)  || Input.GetMouseButtonUp(0)) && (!handlingMultipleFingerInput))){
						
				// Touch position takes precedence over the mouse position, but the mouse button
				// flags supply press, held and release in both cases. The held flag is passed as
				// mouseMoved, so move handling runs on every held frame.
				if(			Input.touchCount >= 1){handleDrawingAction(Input.touches[0].position, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0));
						}else{handleDrawingAction(Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButton(0), Input.GetMouseButtonUp(0));}

				if(!handlingSingleFingerInput){
					momentFirstTouch = Time.realtimeSinceStartup;				 
				}
				handlingSingleFingerInput = true;
				handlingMultipleFingerInput = false;		
									
	
			
		}else if(Input.touchCount == 0 && !Input.GetMouseButton(0)){			
				
			
				// Everything released: gesture flags reset and zoom stops, so the next touch is
				// classified from scratch.
				handlingSingleFingerInput = false;
				handlingMultipleFingerInput = false;
				ZoomContainer.Instance.Zooming = false;
			
			
		}

		#endregion


	}

	#endregion

	#region handleAllActions

	/// <summary>
	/// Runs the start check, then press, move and release handling, in that order within one call.
	/// Because the start check needs boolBeginFired, drag or draw can begin no earlier than the
	/// frame after the press.
	/// </summary>
	private void handleDrawingAction(Vector3 touchPosition, bool mouseDown, bool mouseMoved, bool MouseUp){

		if(mouseDown || mouseMoved || MouseUp){

			#region CheckIfToStartDrawing

		if(boolBeginFired && !boolDrawing && !boolDragging){

			// Distance in screen pixels between the press point and the current point.
			float dragDistance = (touchBeganPosition - touchPosition).magnitude;
			timeSinceStartTouch =  Time.realtimeSinceStartup - timeStartTouch;

			// A press on a stamp becomes a drag after 0.2 s, or with the stamp tool after moving
			// more than Screen.height / 80 (integer division; 1600 px gives 20 px). Presses that
			// started over UI never drag.
			if(dragTarget != null && !boolBeginOverGui && (timeSinceStartTouch > 0.2f || (activeDrawer == drawerStampLine && dragDistance > Screen.height / 80))){
				// some stamp started draging
				
								
				boolDragging = true;
				stampWasteBasket.ShowWasteBasket(true);

				dragTarget.GetComponent<SpriteRenderer>().sortingOrder = 1002;

				dragBeginPosition = dragTarget.GetComponent<Transform>().localPosition;
				// Encodes the stamp-layer counter into z as counter / -100, for example 37 gives
				// -0.37. Cancel and undo rebuild sorting order as z * -100.
				dragTarget.GetComponent<Transform>().localPosition = new Vector3(dragTarget.GetComponent<Transform>().localPosition.x, dragTarget.GetComponent<Transform>().localPosition.y, (float)sortingOrder[drawerStampLine.SortingLayer] / -100);
			



			}
			else if(stampMotherTouched && activeDrawer == drawerStampLine && dragDistance > Screen.height / 30){
					
				// Pulling away from the stamp source with the stamp tool past Screen.height / 30
				// begins at the current point, not at touchBeganPosition.
				activeDrawer.DrawBegin(touchPosition, sortingOrder[activeDrawer.SortingLayer]);
				sortingOrder[activeDrawer.SortingLayer] ++;
				boolBeginDrawn = true;
				boolDrawing = true;	
				boolBeginOverGui = false;

			} else if (dragDistance > Screen.height / 80 && !boolBeginOverGui){
				// Otherwise a move beyond Screen.height / 80 only marks drawing; DrawBegin is
				// deferred to the move phase.
				boolDrawing = true;	
				boolBeginOverGui = false;
			}
		}

			#endregion
		
			#region TouchBeginActions

		// Presses below the canvas record no begin state, so nothing later in the gesture draws.
		if(mouseDown && touchPosition.y > CanvasBackground.Instance.CanvasMinY){ //first touch
			timeStartTouch = Time.realtimeSinceStartup;
			boolBeginFired = true;
			touchBeganPosition = touchPosition;
			// Checks both the mouse pointer and touch 0, so a press over UI on either input blocks
			// drawing and dragging.
			boolBeginOverGui = eventSystem.IsPointerOverGameObject()  || eventSystem.IsPointerOverGameObject(0);

			if(!boolBeginOverGui){
				extendedBar.GetComponent<ShowExtendBar>().SetShown(false);
			}
	
		}

			#endregion

			#region TouchMovedActions

		if(mouseMoved){ //is draging over screen

			// With the stamp tool, moves during the first tresholdMultiTouch seconds are dropped,
			// leaving time for a second finger to switch to zoom.
			if(activeDrawer == drawerStampLine && (Time.realtimeSinceStartup - timeStartTouch < tresholdMultiTouch)){
				return;
			}

				if(boolDragging){

					if(!boolWiggleShown){

						dragTarget.GetComponent<Animator>().SetBool("wiggle", true);
						boolWiggleShown = true;

					}

					// Follows the finger in x and y but keeps the raised z set when the drag
					// began.
					dragTarget.GetComponent<Transform>().position =  new Vector3(touchPosition.x, touchPosition.y, dragTarget.transform.localPosition.z);

					// Highlights the wastebasket while the stamp is held below the canvas, where
					// releasing removes it.
					if(touchPosition.y < CanvasBackground.Instance.CanvasMinY){

						stampWasteBasket.SetActive(true);
						
					}else{

						stampWasteBasket.SetActive(false);
						
					}
				}

				if (boolDrawing) {
				
					// Deferred begin at the press point, so the distance covered before the
					// threshold is not lost.
					if(!boolBeginDrawn){
						activeDrawer.DrawBegin(touchBeganPosition, sortingOrder[activeDrawer.SortingLayer]);
						sortingOrder[activeDrawer.SortingLayer] ++;
						boolBeginDrawn = true;
					}
					activeDrawer.DrawMove(touchPosition);


				} 
			}

			#endregion

			#region TouchEndActions

		if(MouseUp){ //touch released


			if(boolDragging){
				if(boolDragging){
						
					// Dropped below the canvas: the stamp is hidden and a removestamp entry stores
					// its pre-drag position. Otherwise a move entry is stored and the stamp takes
					// the next stamp sorting order, so it stays on top.
					if(dragTarget.GetComponent<Transform>().position.y < CanvasBackground.Instance.CanvasMinY){			
							
					dragTarget.SetActive(false);
							
					addToUndoStack(new UndoStackObject(dragTarget, UndoAction.removestamp, dragBeginPosition));

					}else{
						
					addToUndoStack(new UndoStackObject(dragTarget, UndoAction.move, dragBeginPosition));
					dragTarget.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder[drawerStampLine.SortingLayer];
					sortingOrder[drawerStampLine.SortingLayer] ++;

					}
				}

				stampWasteBasket.ShowWasteBasket(false);
		
			}else if(boolBeginFired && !boolBeginOverGui){

				// A tap with no movement still gets a DrawBegin and DrawEnd pair at the press
				// point.
				if(!boolBeginDrawn){
					activeDrawer.DrawBegin(touchBeganPosition, sortingOrder[activeDrawer.SortingLayer]);
					sortingOrder[activeDrawer.SortingLayer] ++;
				}

				activeDrawer.DrawEnd();			

				// Any completed drawer action marks the canvas as non-empty and unsaved.
				boolCanvasClear = false;
				boolSaveNecessary = true;	
	
				
			} 
				// Gesture state is reset after every release, including presses that began over UI
				// or below the canvas.
				boolDrawing = false;
				boolBeginFired = false;				
				boolDragging = false;
				boolBeginDrawn = false;		
				stampMotherTouched = false;
				boolWiggleShown = false;
				dragTarget = null;
				stampWasteBasket.SetActive(false);
				stampWasteBasket.ShowWasteBasket(false);

			}
			#endregion

		}
		
	}

	#endregion

	#region CancelActions
	private void cancelCurrentDrawingAction(){
 
		// The drawer removes its partial stroke; the flags are then reset as on a release.
		activeDrawer.CancelCurrentDrawingAction();

		boolDrawing = false;
		boolBeginFired = false;				
		boolDragging = false;
		boolBeginDrawn = false;	
		stampMotherTouched = false;
		dragTarget = null;
		stampWasteBasket.SetActive(false);
		stampWasteBasket.ShowWasteBasket(false);

	}

	private void cancelCurrentDraggingAction(){
		
		// Restores the pre-drag position and z, then derives sorting order from z using the same
		// *-100 encoding as the drag start.
		dragTarget.transform.localPosition = dragBeginPosition;
		dragTarget.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(dragBeginPosition.z * -100);
		boolBeginFired = false;				
		boolDragging = false;
		boolWiggleShown = false;
		stampMotherTouched = false;
		dragTarget = null;
		stampWasteBasket.SetActive(false);
		stampWasteBasket.ShowWasteBasket(false);
		
	}



	#endregion

	#region ManageStamp

	public void SetDragTarget(GameObject target){
		dragTarget = target;
	}

	#endregion

	#region savemanagment


	public void askClear(){

		// The clear popup appears only when something has been drawn since the last clear.
		if(!boolCanvasClear){	
		PopupManager.instance.ShowClearPopup(true);
		}
	}
	
	/// <summary>
	/// Unlike ClearObjects alone, this also hides the loaded drawing and resets zoom.
	/// </summary>
	public void ClearCanvas(){
		ClearObjects();
		loadedDrawingGameObject.SetActive(false);
		ZoomContainer.Instance.ResetZoom();
	}
	
	public void ClearObjects(){
		drawerFloodfill.ClearObjects();
		drawerSolidLine.ClearObjects();
		drawerStampLine.ClearObjects();
		drawerEraserLine.ClearObjects();
		undoCounter = 0;
		undoStack.Clear();
		// Counters restart at 0, so new strokes are ordered from the bottom again.
		sortingOrder[0] = 0;
		sortingOrder[1] = 0;
		sortingOrder[2] = 0;
		sortingOrder[3] = 0;
		sortingOrder[4] = 0;
		boolCanvasClear = true;
		boolSaveNecessary = false;		
		StartCoroutine(GarbageCollectOnNextFrame());
	}

	/// <summary>
	/// Waits one frame so objects destroyed this frame are gone before assets are unloaded and
	/// memory is collected.
	/// </summary>
	IEnumerator GarbageCollectOnNextFrame(){
		yield return 1;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	#endregion


	#region ManageDrawingTools


	
	public void SetFloodfillEnabled(bool status){

		if(status){
				floodfillButton.SetActive(true);
				
			}else{
				floodfillButton.SetActive(false);
			
			// Hiding the fill button while fill is active switches the tool back to the line tool.
			if(activeDrawer == drawerFloodfill){ //if current drawer = FillAction, change to LineAction
					WindowManager.instance.ActivateDrawingToolButton("Line", false);
			}
				extendedBar.GetComponent<ShowExtendBar>().SetShown(false);
			}
	}

	public void ChangeDrawingModeToFill(bool on){
		// Each mode method acts only when on is true, so a toggle turning off changes nothing.
		// Fill and line also set prevDrawer; stamp and eraser do not.
		if(on){
			activeDrawer = drawerFloodfill;
			activeDrawer.ActivateDrawer();
			prevDrawer = drawerFloodfill;
			WindowManager.instance.ActivateRainbowTool(false);

			System.GC.Collect();
		}
	}


	/////// StampAction

	public void ChangeDrawingModeToStamp(bool on){
			if(on){
				activeDrawer = drawerStampLine;
				activeDrawer.ActivateDrawer();
				StartCoroutine(WindowManager.instance.ShowStampScrollExample());
				System.GC.Collect();
			}
		}
	
	public void ChangeDrawingModeToLine(bool on){
			if(on){
				activeDrawer = drawerSolidLine;
				activeDrawer.ActivateDrawer();
				prevDrawer = drawerSolidLine;
				WindowManager.instance.ActivateRainbowTool(true);
				System.GC.Collect();
			}
		}

	public void ChangeDrawingModeToEraser(bool on){
			if(on){
				activeDrawer = drawerEraserLine;
				activeDrawer.ActivateDrawer();
				WindowManager.instance.ActivateRainbowTool(true);
				System.GC.Collect();
			}
		}



	#endregion

	#region ManageColor

	public void ChangeCurColor(GameObject newColorObject){
		// The picked color is read from the tapped object's Image component.
		curColor = newColorObject.GetComponent<Image>().color;
		activeDrawer.ChangeColor();
		foreach(Image colorImage in coloredImages){
			if(colorImage != null) colorImage.color = curColor;
		}
		// Near-white colors change the button backgrounds; pure white has grayscale 1.0, which is
		// above the 0.9 cutoff.
		WindowManager.instance.SetButtonbackgroundsOnWhiteColor(curColor.grayscale > 0.9f);

		// Picking a color while erasing switches back to whichever of line or fill was last used;
		// with neither used yet, nothing switches.
		if(activeDrawer == drawerEraserLine){
			if(prevDrawer == drawerSolidLine){
				WindowManager.instance.ActivateDrawingToolButton("Line", false);
			}else if(prevDrawer == drawerFloodfill){
				WindowManager.instance.ActivateDrawingToolButton("Fill", false);
			}
		}

		WindowManager.instance.RegisterColorScrollPosition();
	}

	#endregion

	#region Manage UNDO

	/// <summary>
	/// Does nothing on an empty stack. Otherwise it reverses one entry by its action type: create
	/// destroys the object, createfillobject hides it, changecolor restores the color, move
	/// restores position and sorting order from z, and removestamp reactivates and repositions the
	/// stamp.
	/// </summary>
	public void UndoLastDraw(){

		if(undoStack.Count > 0){

		UndoStackObject action = undoStack.Pop();

		if(undoStack.Count == 0){
			// An emptied history counts as a clear canvas, so askClear stops prompting.
			boolCanvasClear = true;
		}


		if(action.action == UndoAction.create){
			Destroy(action.undoObject);
		}

		if(action.action == UndoAction.createfillobject){
			action.undoObject.SetActive(false);
		}

		if(action.action == UndoAction.changecolor){
			action.undoObject.GetComponent<SpriteRenderer>().color = action.prevColor;
		}

		if(action.action == UndoAction.move){
			action.undoObject.transform.localPosition = action.prevPosition;
			action.undoObject.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(action.prevPosition.z * -100);
		}

		if(action.action == UndoAction.removestamp){
			action.undoObject.SetActive(true);
			action.undoObject.transform.localPosition = action.prevPosition;
		}
			
		}

	}


	public void addToUndoStack(UndoStackObject action){
		undoStack.Push(action);
	}

	#endregion

}
