using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;



public class Coloring : MonoBehaviour {

	private delegate void AfterClearDelegate();
	
	[SerializeField]	//allows you to make a private field appear and set in the editor
	private GameObject loadedDrawingGameObject;

	//It is public because it is initialized in the editor
	public FillDrawer fillDrawer;
	public SaveLoad saveLoad;
	
	private System.Random random = new System.Random();
	private SpriteRenderer kleurplaatRenderer;
	
	public string currentKleurplaat;
	public Texture2D readingTexture;
	Color32[] readingColors;
	public bool[] boolReadingColor;
	private bool doReadCanvas;

	private AfterClearDelegate afterClearDelegate;
	
	private GameObject srcObject;
	private string name;
	public GameObject currentThumbnailObject;
	private ColoringPageTypes currentType;
	public InitColoringpageIndex initColoringPageIndex;
	public PushNotifier Notifier;
	public Tracking trackingHandler;
	
	public string Name {
		get {return this.name;}
		set {this.name = value;}
	}	
	
	public GameObject CurrentThumbnailObject {
		get {return this.currentThumbnailObject;}
		set {this.currentThumbnailObject = value;}
	}
	
	public ColoringPageTypes CurrentType {
		get {return this.currentType;}
		set {this.currentType = value;}
	}
	
	public SpriteRenderer kleurplaatOffset1;

	// Use this for initialization
	void Start () {
		// Set up render so we can draw floodfill objects on it
		kleurplaatRenderer = gameObject.GetComponent<SpriteRenderer>();
		
		readingTexture = new Texture2D(Screen.width, CanvasBackground.Instance.CanvasHeight, TextureFormat.RGB24, false);
		boolReadingColor = new bool[Screen.width * CanvasBackground.Instance.CanvasHeight];
		gameObject.renderer.sortingLayerID = 2;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void ProcessClearDelegate(){
		if (afterClearDelegate != null){
			afterClearDelegate();
		}
		afterClearDelegate = null;
	}
	
	public void ResetClearDelegate(){
		afterClearDelegate = null;
	}
	
	//laden van kleurplaat van een image
	public void loadKleurplaatFromImage(GameObject KleurplaatObject){
		StartCoroutine(loadKleurplaatFromImageSubRoutine(KleurplaatObject));
	}
	
	IEnumerator loadKleurplaatFromImageSubRoutine(GameObject KleurplaatObject){
		// Show a highlight around the page
		KleurplaatObject.GetComponent<ColoringPageThumbnail>().ShowClick();
		
		yield return 1;

		this.kleurplaatOffset1.gameObject.SetActive(false);
		
		Notifier.ScheduleNotifications();
		
		this.currentThumbnailObject = KleurplaatObject;
		name = currentThumbnailObject.GetComponent<ColoringPageThumbnail>().ColoringPageName;
		if(currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsColoringPage && currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsSavedDrawing){
			 
			currentType = ColoringPageTypes.LoadedColoringPage;
			StartCoroutine(loadKleurplaat(name,true, currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsMysteryColoringPage, true));
			
			DrawerMain.instance.BoolCanvasClear = false;
			DrawerMain.instance.BoolSaveNecessary = false;
			
			trackingHandler.logScreen("Canvas: Colored Coloring Page: " + name);
			
		}else if(!currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsColoringPage && currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsSavedDrawing){
			currentType = ColoringPageTypes.LoadedClearPage;
			DrawerMain.instance.ClearCanvas();
			kleurplaatRenderer.sprite = null;

			
			DrawerMain.instance.SetFloodfillEnabled(false);
			DrawerMain.instance.DrawingEnabled = true;
			
			SaveLoad.Instance.DrawDrawingOnCanvas(name);
			
			DrawerMain.instance.DrawingEnabled = true;
			DrawerMain.instance.SetFloodfillEnabled(false);
			
			WindowManager.instance.ActivateDrawingToolButton("Line", false);
			WindowManager.instance.ResetColorBar();

			
			DrawerMain.instance.BoolCanvasClear = false;
			DrawerMain.instance.BoolSaveNecessary = false;
			StartCoroutine(WindowManager.instance.ShowColorScrollExample());

			trackingHandler.logScreen("Canvas: Colored Blank Page");
			
			loadedDrawingGameObject.SetActive(true);
		}
		else {
			loadedDrawingGameObject.SetActive(false);
			
			currentType = ColoringPageTypes.CleanColoringPage;
			StartCoroutine(loadKleurplaat(name,true,false,false));
			
			DrawerMain.instance.BoolCanvasClear = true;
			DrawerMain.instance.BoolSaveNecessary = false;
			trackingHandler.logScreen("Canvas: Clear Coloring Page: " + name);
			Tracking.instance.logSelectColoringPageEvent(name);
		}

		yield return new WaitForSeconds(2);
		
		// Reset the highlight
		KleurplaatObject.GetComponent<ColoringPageThumbnail>().ResetClick();
	}

	private string removeTimestampFromFilename(string filename) {
		if (Regex.IsMatch(filename,@"_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]")) {
			filename = filename.Substring(0, filename.Length - 18);
		} else if (Regex.IsMatch(filename,@"[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]")) {
			filename = filename.Substring(0, filename.Length - 17);
		} else if (Regex.IsMatch(filename,@"[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]")) {
			filename = filename.Substring(0, filename.Length - 14);
		}
		return filename;
	}
	
	//laden kleurplaat eerste images en dan de rest
	IEnumerator loadKleurplaat(string naam, bool doClear, bool doMystery, bool doLoadSavedDrawing) {
		string directoryColoringPages = "ColoringPages";
		string directoryDeprecatedPages = "DeprecatedColoringPages";

		if(doClear)
		{
			DrawerMain.instance.ClearCanvas();
		}
		
		ZoomContainer.Instance.ResetZoom();
		
		yield return 1;
		
		DrawerMain.instance.DrawingEnabled = false;

		kleurplaatRenderer.color = Color.black;
		// Start by loading a specific image from the Resources.
		// This file name is required, but the directory can vary.
		
		
	
	
		// Set the new image on the kleurplaat renderer.
		//plaat mete goede naam vinden en laden met alle mogelijke prefixen ..
		
		// Remove timestamp
		string filenameColoringPage = naam;

		if(doMystery && doLoadSavedDrawing){
			filenameColoringPage = filenameColoringPage.Substring(8, naam.Length-8);		
		}
		
		filenameColoringPage = removeTimestampFromFilename(filenameColoringPage);
		
		string directoryColoringSize;
		
		if (Screen.height < SettingsTheme.smallScreenHeight) {
			 directoryColoringSize = "/480/";
		} else {
			 directoryColoringSize = "/1024/";
		}
		
		TextAsset bindata = Resources.Load(directoryColoringPages + directoryColoringSize + filenameColoringPage) as TextAsset;
		
		if(bindata == null)
		{
			bindata = Resources.Load(directoryDeprecatedPages + directoryColoringSize + filenameColoringPage) as TextAsset;			
		}
	
		// Load texture using the bytes from the file.
		Texture2D kleurplaatTexture = new Texture2D (1, 1, TextureFormat.Alpha8, false);
		kleurplaatTexture.filterMode = FilterMode.Point;
		kleurplaatTexture.LoadImage(bindata.bytes);
		
		//calculating the needed scalefactor
		float scaleFactor = Mathf.Min( (float)CanvasBackground.Instance.CanvasHeight / kleurplaatTexture.height, (float)Screen.width / kleurplaatTexture.width) * 0.9f; 
		
		/* 
			Because of rounding to integers when generating the image into our world 
			scale, it might be that our scale is not so our image won't perfectly fit
			on our canvas. We calculate the number of pixels on that height to
			reverse-engineer the scaleFactor so it's exactly how it's going to be after
			it's rendered. We'd rather have an image slightly too big than slightly	too
			small.
		 */
		float prospectedPixelsHeight = kleurplaatTexture.height * scaleFactor;
		scaleFactor /= (prospectedPixelsHeight / Mathf.FloorToInt(prospectedPixelsHeight));
		
		
		//calculate the position of the kleurplaat within the maximum canvas
		int offsetLeft = Mathf.RoundToInt((Screen.width - kleurplaatTexture.width * scaleFactor)/2); 
		int offsetBottom = Mathf.RoundToInt((CanvasBackground.Instance.CanvasHeight - kleurplaatTexture.height * scaleFactor)/2); 
		
		//Old resized image and its texture become garbage..
		if(kleurplaatRenderer.sprite != null) Destroy( kleurplaatRenderer.sprite.texture );
		Destroy( kleurplaatRenderer.sprite );
		
		//Init the resized image into the renderer
		kleurplaatRenderer.sprite = Sprite.Create(kleurplaatTexture, new Rect(0, 0, kleurplaatTexture.width, kleurplaatTexture.height), new Vector2(0, 0), 1/scaleFactor);
	
	
		//Setting the offset of the kleurplaat 

		kleurplaatRenderer.transform.localPosition = new Vector3(offsetLeft - ZoomContainer.Instance.transform.localPosition.x,offsetBottom - ZoomContainer.Instance.transform.localPosition.y, 0);
		
		//Calculating all parts of the kleurplaat that can be filled when using floodfill		
		this.ScanForFloodfill();

		if (!doMystery) {
			this.kleurplaatOffset1.sprite = kleurplaatRenderer.sprite;
			this.kleurplaatOffset1.gameObject.SetActive(true);
		}
		
		if(doMystery){
			doMystery = false;
			kleurplaatRenderer.color = Color.white;

		}
		
		//set to bilinear filtering to blur edges; to prevent square selections
		kleurplaatTexture.filterMode = FilterMode.Bilinear;
		kleurplaatTexture.wrapMode = TextureWrapMode.Clamp;
		
		if(doLoadSavedDrawing){
			SaveLoad.Instance.DrawDrawingOnCanvas(naam);
			loadedDrawingGameObject.SetActive(true);
		}
	}
		
	//used to scan which parts of a kleurplaat are all eligible for being filled
	public void ScanForFloodfill() {
		
		SaveLoad.Instance.fetchTextureClean();
		readingTexture = SaveLoad.Instance.SavingTextureClean;
		readingColors = readingTexture.GetPixels32();
	
		int offsetHeight = readingColors.Length - Screen.width;
		int lastIndexWidth = Screen.width - 1;
		int numberOfPixels = readingColors.Length; 
		
		// Dont draw on the lines (which are allways in the borders of the canvas
		for (int i = 0; i < numberOfPixels; i++){
			boolReadingColor[i] = (readingColors[i].b < 0.9f * 255);
		}
			
		for (int i=0; i<Screen.width; i++){
			boolReadingColor[i] = true;
			boolReadingColor[i+offsetHeight] = true;
		}
		
		for (int i=0; i<numberOfPixels; i+=Screen.width){
			boolReadingColor[i] = true;
			boolReadingColor[(i+lastIndexWidth)] = true;
		}
		
		
		fillDrawer.ActivateDrawer();
		
		DrawerMain.instance.DrawingEnabled = true;
		DrawerMain.instance.SetFloodfillEnabled(true);
		
		WindowManager.instance.ActivateDrawingToolButton("Fill", false);
		WindowManager.instance.ResetColorBar();
		StartCoroutine(WindowManager.instance.ShowColorScrollExample());
	}
	
	//Show the blank clear page
	public void ShowClearCanvas(){
		
		Notifier.ScheduleNotifications();
		
		this.kleurplaatOffset1.gameObject.SetActive(false);
		
		DrawerMain.instance.ClearCanvas();
		kleurplaatRenderer.sprite = null;
		
		DrawerMain.instance.SetFloodfillEnabled(false);
		
		WindowManager.instance.ActivateDrawingToolButton("Line", false);
		WindowManager.instance.ResetColorBar();
		StartCoroutine(WindowManager.instance.ShowColorScrollExample());

		DrawerMain.instance.DrawingEnabled = true;
		name = "clear";
		currentThumbnailObject = null;
		
		currentType = ColoringPageTypes.CleanClearPage;
		
		DrawerMain.instance.DrawingEnabled = true;
		DrawerMain.instance.BoolSaveNecessary = false;
		trackingHandler.logScreen("Canvas: Clear Blank Page");
	}
	

	//Show A Mystery Page
	public void ShowMysteryCanvas(){
		DrawerMain.instance.DrawingEnabled = false;
		DrawerMain.instance.BoolSaveNecessary = false;
		
		//choosing a random mysterycoloringpage
		Sprite spr = this.initColoringPageIndex.listColoringPageResources[random.Next(this.initColoringPageIndex.listColoringPageResources.Count)];
		name = spr.name;
		StartCoroutine(loadKleurplaat(spr.name, true, true, false));
		WindowManager.instance.ActivateDrawingToolButton("Fill", false);
		WindowManager.instance.ResetColorBar();
		currentThumbnailObject = null;
		
		currentType = ColoringPageTypes.CleanMysteryPage;
		
		trackingHandler.logScreen("Canvas: Mystery Page");
		
		this.kleurplaatOffset1.gameObject.SetActive(false);
	}
}
