/*
 * Saves, reloads, lists and shares drawings from the coloring canvas. In Start it sizes a capture
 * rectangle from the canvas and points a clean camera and a full camera at one shared render
 * texture, so Start must run before any capture. A save renders each camera in turn and writes
 * three PNGs named after the drawing, "_clean", "_share" and a downscaled "_total" thumbnail, plus
 * an XML list of placed stamps. Loading reads "_clean.png" into the texture behind the background
 * sprite and then re-creates the stamps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class SaveLoad : Singleton<SaveLoad>
{
    [SerializeField]
    SpriteRenderer loadedDrawingRenderer;
    [SerializeField]
    GameObject waitPanel;
    [SerializeField]
    GameObject clearCamera;
    [SerializeField]
    Coloring coloringPage = null;

    #region Data
    /// <summary>
    /// Screen region read back after each camera render: full screen width, starting at canvasMinY
    /// with the canvas height; filled in Start.
    /// </summary>
    private Rect CanvasRectangle = new Rect();
    /// <summary>
    /// Integer divisor for thumbnail size; 3 keeps every third pixel in each direction.
    /// </summary>
    private int ThumbScaleFactor = 3;

    private int canvasMinY;
    private int canvasMinX;
    private int canvasSizeX;
    private int canvasSizeY;
    private bool doSaveTotal = false;
    private bool doSaveClean = false;
    private bool doCacheTotal = false;
    private bool doCacheClean = false;
    private string sharingMode;
    private bool doShare = false;
    private bool doShare2 = false;
    private float time;

    [SerializeField]
    private StampDrawer stampDrawer = null;

    /// <summary>
    /// Relative folder names created in Awake; saves of blank pages and mystery pages go into
    /// these, coloring pages into the root.
    /// </summary>
    private string subDirectoryClear;
    private string subDirectoryMystery;

    /// <summary>
    /// One screen-sized target shared by both capture cameras; each capture renders into it and
    /// then reads the canvas region back.
    /// </summary>
    private RenderTexture renderTexture;


    [SerializeField]
    Camera cleanCamera;

    public string SubDirectoryClear
    {
        get { return subDirectoryClear; }
    }

    [SerializeField]
    Camera fullCamera;

    [SerializeField]
    Camera mainCamera;

    public Texture2D savingTextureFull;
    public Texture2D savingTextureClean;

    /// <summary>
    /// loadingTextureClean is the texture behind backgroundImage, so loading a PNG into it changes
    /// what the loaded drawing sprite shows.
    /// </summary>
    public Texture2D loadingTextureFull;
    public Texture2D loadingTextureClean;

    public Texture2D sharingTexture;

    public Texture2D SavingTextureClean
    {
        get
        {
            return savingTextureClean;
        }
    }

    private Sprite backgroundImage;
    /// <summary>
    /// Smaller region used only for sharing, trimmed at the sides and the top so the shared image
    /// has a margin.
    /// </summary>
    private Rect CanvasShareRectangle;

    [SerializeField]
    GameObject stampBar;

    #endregion
    #region Life Cycle
    void Awake()
    {
        // Folders are created up front so the later file writes into "clear/..." and "mystery/..."
        // have a directory to land in.
        subDirectoryClear = "clear";
        subDirectoryMystery = "mystery";

        if (!UnifiedIO.Directory.Exists(subDirectoryClear))
        {
            UnifiedIO.Directory.Create(subDirectoryClear);
        }
        if (!UnifiedIO.Directory.Exists(subDirectoryMystery))
        {
            UnifiedIO.Directory.Create(subDirectoryMystery);
        }
    }

    void Start()
    {
        //because CameraStuff is adapting dynamic (during runtime)
        canvasMinY = CanvasBackground.Instance.CanvasMinY;
        canvasSizeY = CanvasBackground.Instance.CanvasHeight;

        // Width comes from the screen rather than the canvas, so captures span the whole screen
        // width.
        canvasSizeX = Screen.width;
        CanvasRectangle.x = 0f;
        CanvasRectangle.y = canvasMinY;
        CanvasRectangle.width = canvasSizeX;
        CanvasRectangle.height = canvasSizeY;

        // Example with a 1080x1920 screen and canvasMinY 200: x = round(21.6) = 22, y = 200, width
        // = round(1036.8) = 1037, height = round(1868.16 - 200) = 1668.
        CanvasShareRectangle = new Rect(Mathf.RoundToInt((0.02f * canvasSizeX)), canvasMinY,
                Mathf.RoundToInt((Screen.width * 0.96f)), Mathf.RoundToInt((Screen.height * 0.973f) - canvasMinY));

        savingTextureFull = new Texture2D(canvasSizeX, canvasSizeY, TextureFormat.RGB24, false);
        savingTextureClean = new Texture2D(canvasSizeX, canvasSizeY, TextureFormat.RGB24, false);
        // Clean textures use point filtering, so scaling shows hard pixel edges rather than
        // blending colours.
        savingTextureClean.filterMode = FilterMode.Point;
        loadingTextureFull = new Texture2D(canvasSizeX, canvasSizeY, TextureFormat.RGB24, false);
        loadingTextureClean = new Texture2D(canvasSizeX, canvasSizeY, TextureFormat.RGB24, false);
        loadingTextureClean.filterMode = FilterMode.Point;
        // Sized to the share rectangle so ReadPixels with CanvasShareRectangle fits exactly.
        sharingTexture = new Texture2D(Mathf.RoundToInt(CanvasShareRectangle.size.x), Mathf.RoundToInt(CanvasShareRectangle.size.y), TextureFormat.RGB24, false);
        renderTexture = new RenderTexture(Screen.width, Screen.height, 0);
        cleanCamera.targetTexture = renderTexture;
        fullCamera.targetTexture = renderTexture;
        // ReadPixels reads from the active render texture. Setting it here lets fetchTextureFull,
        // which does not set it itself, read from the shared target.
        RenderTexture.active = renderTexture;

        // The sprite rect covers the canvas size at one pixel per unit, pivoted at the centre.
        backgroundImage = Sprite.Create(loadingTextureClean, new Rect(0f, 0f, canvasSizeX, canvasSizeY), new Vector2(0.5f, 0.5f),1f);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Runs on both gaining and losing focus, so returning from an external share app clears
        // the wait panel that the share flows turned on.
        waitPanel.SetActive(false);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Auto-save on pause is skipped when the canvas is clear or an interstitial ad is in
        // progress.
        if (pauseStatus && !DrawerMain.instance.BoolCanvasClear && !AdvertisingManager.instance.BusyWithInterstitial)
        {
            SaveTotalDrawing();
            PopupManager.instance.ShowWait(false);
        }
    }
    #endregion

    /// <summary>
    /// used to save the current screen both in high resolution and as a list of stamps and locations
    /// should only be called on the drawing screen during drawing
    /// </summary>
    public void SaveTotalDrawing()
    {
        // The flag is cleared before anything is written, so a pause and an explicit save in a row
        // produce one save until the drawing marks itself dirty again.
        if (!DrawerMain.instance.BoolSaveNecessary) return;
        DrawerMain.instance.BoolSaveNecessary = false;

        // Zoom is reset first so the cameras capture the canvas at its reset zoom.
        ZoomContainer.Instance.ResetZoom();
        string directoryFileName = String.Empty;
        // A new page gets a fresh name with a yy_MM_dd_HH_mm_ss timestamp appended, written back
        // to coloringPage.Name. Because the type is switched to its Loaded form at the end, later
        // saves of the same drawing reuse this name and overwrite its files.
        if (coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage)
        {
            directoryFileName = coloringPage.Name + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
            coloringPage.Name = directoryFileName;
        }
        else if (coloringPage.CurrentType == ColoringPageTypes.CleanClearPage)
        {
            directoryFileName = subDirectoryClear + "/coloring_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
            coloringPage.Name = directoryFileName;
        }
        else if (coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage)
        {
            directoryFileName = subDirectoryMystery + "/" + coloringPage.Name + "_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
            coloringPage.Name = directoryFileName;
        }
        else if (coloringPage.CurrentType == ColoringPageTypes.LoadedClearPage || coloringPage.CurrentType == ColoringPageTypes.LoadedColoringPage
            || coloringPage.CurrentType == ColoringPageTypes.LoadedMysteryPage)
        {
            // Drawings that were opened from disk keep their name, so their existing files are
            // overwritten.
            directoryFileName = coloringPage.Name;
        }
        else
        {
            return;
        }

        // Stamps go to "<name>.xml", the name LoadStamps looks for first.
        SaveStamps(directoryFileName + ".xml");
        SaveDrawing(directoryFileName);

        WindowManager.instance.MakeGalleryButtonActive(true);

        // Gallery thumbnails are only touched once the saved-drawing list has been built;
        // otherwise the new files are picked up when it is built later.
        if (InitColoringpageIndex.instance.SavedDrawingsLoaded)
        {
            if (coloringPage.CurrentType == ColoringPageTypes.CleanClearPage || coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage
                || coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage)
            {
                // New drawings get a thumbnail keyed by their base name and pointing at
                // "_total.png". The thumbnail is flagged as a coloring page unless it came from a
                // blank page, and mystery pages get an extra flag.
                InitColoringpageIndex.instance.AdSavedThumb(directoryFileName, directoryFileName + "_total.png");
                coloringPage.CurrentThumbnailObject = InitColoringpageIndex.instance.SavedDrawingThumbnails[directoryFileName];
                InitColoringpageIndex.instance.SavedDrawingThumbnails[directoryFileName].GetComponent<ColoringPageThumbnail>().IsSavedDrawing = true;
                if (coloringPage.CurrentType == ColoringPageTypes.CleanClearPage)
                {
                    InitColoringpageIndex.instance.SavedDrawingThumbnails[directoryFileName].GetComponent<ColoringPageThumbnail>().IsColoringPage = false;
                }
                else
                {
                    InitColoringpageIndex.instance.SavedDrawingThumbnails[directoryFileName].GetComponent<ColoringPageThumbnail>().IsColoringPage = true;
                }
                if (coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage)
                {
                    InitColoringpageIndex.instance.SavedDrawingThumbnails[directoryFileName].GetComponent<ColoringPageThumbnail>().IsMysteryColoringPage = true;
                }
            }
            else
            {
                // An already-saved drawing keeps its thumbnail object and just reloads the new
                // "_total.png" bytes into the existing image's texture.
                coloringPage.CurrentThumbnailObject.transform.Find("ClearColoringpageImage").gameObject.GetComponent<Image>().sprite.texture.LoadImage(UnifiedIO.File.ReadBytes(directoryFileName + "_total.png"));
            }
           
            // The saved drawing moves to the front of the saved list and the list scrolls back to
            // its start, so the latest save is visible first.
            InitColoringpageIndex.instance.SetAsFirstInSavedScrollrect(directoryFileName);
            InitColoringpageIndex.instance.SetScrollrectToBeginning();
        }
        // Switching to the Loaded type makes the next save reuse directoryFileName instead of
        // creating a new timestamped file.
        if (coloringPage.CurrentType == ColoringPageTypes.CleanClearPage)
        {
            coloringPage.CurrentType = ColoringPageTypes.LoadedClearPage;
        }
        if (coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage)
        {
            coloringPage.CurrentType = ColoringPageTypes.LoadedColoringPage;
        }
        if (coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage)
        {
            coloringPage.CurrentType = ColoringPageTypes.LoadedMysteryPage;
        }
    }

    /// <summary>
    /// Saves a clean and a full version of the drawing at canvas resolution
    /// Saves a thumbnail at a third of the canvas resolution for use as a coloring page thumbnail
    /// </summary>
    /// <param name="directoryFileName">Drawing name.</param>
    private void SaveDrawing(string directoryFileName)
    {
        // Integer division happens before FloorToInt: a 1080x1500 canvas gives a 360x500
        // thumbnail.
        int thumbWidth = Mathf.FloorToInt(canvasSizeX / ThumbScaleFactor);
        int thumbHeight = Mathf.FloorToInt(canvasSizeY / ThumbScaleFactor);

        // Both temporary textures are destroyed at the end of this method.
        Texture2D saveImage = new Texture2D(canvasSizeX, canvasSizeY, TextureFormat.RGB24, false);
        Texture2D thumbnail = new Texture2D(thumbWidth, thumbHeight, TextureFormat.RGB24, false);

        // fetching clean copy

        RenderTexture.active = this.renderTexture;

        cleanCamera.gameObject.SetActive(true);
        cleanCamera.Render();
        // Copies the canvas region of the active render texture into the texture at (0,0); Apply
        // uploads it before PNG encoding.
        saveImage.ReadPixels(CanvasRectangle, 0, 0, false);
        saveImage.Apply();

        // "_clean.png" is the file DrawDrawingOnCanvas reads back as the background.
        UnifiedIO.File.WriteBytes(directoryFileName + "_clean.png", saveImage.EncodeToPNG());
        cleanCamera.gameObject.SetActive(false);

        // fetching share

        fullCamera.gameObject.SetActive(true);
        fullCamera.Render();
        saveImage.ReadPixels(CanvasRectangle, 0, 0, false);
        saveImage.Apply();

        // After this, saveImage holds the full camera render, and the thumbnail below is sampled
        // from that image.
        UnifiedIO.File.WriteBytes(directoryFileName + "_share.png", saveImage.EncodeToPNG());
        fullCamera.gameObject.SetActive(false);

        // fetching full version

        Color32[] saveImagePixels = saveImage.GetPixels32();

        Color32[] thumbnailPixels = new Color32[thumbWidth * thumbHeight];

        for (int y = 0; y < thumbHeight; y++)
        {
            for (int x = 0; x < thumbWidth; x++)
            {
                // Nearest-neighbour sampling: thumbnail pixel (x, y) takes source pixel (3x, 3y).
                // With canvasSizeX 1080, x 2 and y 1 read index 1*1080*3 + 2*3 = 3246.
                thumbnailPixels[(y * thumbWidth) + x] = saveImagePixels[(y * canvasSizeX * ThumbScaleFactor) + (x * ThumbScaleFactor)];
            }
        }

        thumbnail.SetPixels32(thumbnailPixels);
        thumbnail.Apply();

        // The "_total.png" suffix is what DrawingExists and getSavedDrawingFileNames use to
        // recognise a saved drawing.
        UnifiedIO.File.WriteBytes(directoryFileName + "_total.png", thumbnail.EncodeToPNG());

        // Temporary textures are freed at once and a collection is forced, so repeated saves do
        // not pile up full-size textures.
        UnityEngine.Object.DestroyImmediate(saveImage);
        UnityEngine.Object.DestroyImmediate(thumbnail);
        System.GC.Collect();
    }

    /// <summary>
    /// Caches a full resolution version of a clean drawing
    /// </summary>
    public void fetchTextureClean()
    {
        // Unlike SaveDrawing, the capture stays in the persistent savingTextureClean for later use
        // rather than being written to disk.
        cleanCamera.gameObject.SetActive(true);
        RenderTexture.active = this.renderTexture;

        cleanCamera.Render();

        savingTextureClean.ReadPixels(CanvasRectangle, 0, 0, false);
        savingTextureClean.Apply();
        cleanCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Caches a full resolution version of a drawing
    /// </summary>
    public void fetchTextureFull()
    {
        // The capture reads from whatever render texture is active; Start and the other fetch
        // methods set it to the shared target.
        fullCamera.gameObject.SetActive(true);

        fullCamera.Render();

        savingTextureFull.ReadPixels(CanvasRectangle, 0, 0, false);
        savingTextureFull.Apply();
        fullCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Caches a full resolution version of a drawing
    /// </summary>
    public void fetchTextureFullShare()
    {
        fullCamera.gameObject.SetActive(true);
        RenderTexture.active = this.renderTexture;
        fullCamera.Render();

        // Only the share rectangle is read, matching sharingTexture's size.
        sharingTexture.ReadPixels(CanvasShareRectangle, 0, 0, false);
        sharingTexture.Apply();
        fullCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads a drawing in high quality directly from disk
    /// </summary>
    /// <param name="FileNaam">Drawing name.</param>
    public void GetTextureWithoutStamps(string FileNaam)
    {
        // LoadImage resizes the texture to the PNG's own dimensions, and the background sprite
        // shows the result.
        loadingTextureClean.LoadImage(UnifiedIO.File.ReadBytes(FileNaam));
    }

    /// <summary>
    /// Loads a drawing in lower quality
    /// </summary>
    /// <returns>The texture from disk.</returns>
    /// <param name="FileNaam">Drawing name.</param>
    public Texture2D GetTextureFromDisk(string FileNaam)
    {
        // The size given here is only a starting size; LoadImage replaces it with the stored
        // image's dimensions.
        Texture2D returnTexture = new Texture2D(Mathf.RoundToInt(savingTextureFull.width / ThumbScaleFactor),
                                                    Mathf.RoundToInt(savingTextureFull.height / ThumbScaleFactor),
                                                    TextureFormat.RGB24, false);
        returnTexture.LoadImage(UnifiedIO.File.ReadBytes(FileNaam));

        return returnTexture;
    }

    /// <summary>
    /// Check whether a thumnail exists
    /// </summary>
    /// <returns><c>true</c>, if a thumbnail exists, <c>false</c> otherwise.</returns>
    /// <param name="naam">Name of the drawing (not including file extension).</param>
    public bool DrawingExists(string naam)
    {
        // A drawing counts as existing if its thumbnail file is there, whatever the state of its
        // other files.
        return UnifiedIO.File.Exists(naam + "_total.png");
    }

    /// <summary>
    /// Loads a drawing in high quality and loads all stamps belonging to the drawing from disk
    /// </summary>
    public void DrawDrawingOnCanvas(string naam)
    {
        // The background is loaded and assigned before the stamps are placed on top of it.
        GetTextureWithoutStamps(naam + "_clean.png");
        loadedDrawingRenderer.sprite = backgroundImage;
        LoadStamps(naam);
    }

    public void ShareOnNextFrame(string mode)
    {
        StartCoroutine(shareOnNextFrame(mode));
    }

    private IEnumerator shareOnNextFrame(string mode)
    {
        PopupManager.instance.CloseAllPopups();
        waitPanel.SetActive(true);
        // Waiting one frame lets the popups close and the wait panel appear before the screen is
        // captured.
        yield return null;
        ShareDrawing(mode);
    }

    /// <summary>
    /// Shares a drawing using an external application, preferably formatted for the targeted app
    /// </summary>
    /// <param name="mode">Share target.</param>
    public void ShareDrawing(string mode)
    {
        waitPanel.SetActive(true);
        fetchTextureFullShare();

        // An unrecognised mode still captures the image and leaves the wait panel on until the
        // next focus change.
        if (mode == "all")
        {
            UM_ShareUtility.ShareMedia(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture);
        }
        else if (mode == "face")
        {
            UM_ShareUtility.FacebookShare(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture);
        }
        else if (mode == "mail")
        {
            // The last argument narrows the share intent to one target app or a mail client.
            AndroidSocialGate.StartShareIntent(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture, "mail");
        }
        else if (mode == "twit")
        {
            UM_ShareUtility.TwitterShare(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture);
        }
        else if (mode == "whatsapp")
        {
            AndroidSocialGate.StartShareIntent(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture, "com.whatsapp");
        }
    }		

	public void ShareOniOS() {
		StartCoroutine(shareOniOS());
	}

	/// <summary>
	/// Unlike ShareDrawing, the iOS flow hides the wait panel itself once the share sheet has been
	/// handed the image.
	/// </summary>
	private IEnumerator shareOniOS() {
		PopupManager.instance.CloseAllPopups();
		waitPanel.SetActive(true);
		yield return null;
		fetchTextureFullShare();
		UM_ShareUtility.ShareMedia(SettingsLocale.ShareTitle, "A painting for you..", sharingTexture);
		waitPanel.SetActive(false);
	}

    /// <summary>
    /// Retrieves file names of all saved drawings
    /// </summary>
    /// <returns>The saved drawing file names.</returns>
    public Dictionary<string, DateTime> getSavedDrawingFileNames()
    {
        // Keys are relative paths ending in "_total.png", in the same form SaveTotalDrawing
        // builds, and values are file last-write times. Scanned in order: the blank-page folder,
        // the root, then the mystery folder.
        Dictionary<string, DateTime> filesAndDates = new Dictionary<string, DateTime>();
        
        string[] Dirs = UnifiedIO.Directory.EnumerateFiles(subDirectoryClear + "/").ToArray();
        foreach (string file in Dirs)
        {
            // Any name containing "total" is taken, not only the "_total.png" suffix.
            if (file.Contains("total"))
            {
                filesAndDates.Add(subDirectoryClear + "/" + file, File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryClear + "/" + file)));
            }
        }
        // Root entries can carry a leading slash, which is trimmed so keys match the form used
        // elsewhere.
        Dirs = UnifiedIO.Directory.EnumerateFiles("").ToArray();
        foreach (string file in Dirs)
        {
            if (file.Contains("total"))
            {
                filesAndDates.Add(file.TrimStart("/".ToCharArray()), File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(file)));
            }
        }
        Dirs = UnifiedIO.Directory.EnumerateFiles(subDirectoryMystery + "/").ToArray();
        foreach (string file in Dirs)
        {
            if (file.Contains("total"))
            {
                filesAndDates.Add(subDirectoryMystery + "/" + file, File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryMystery + "/" + file)));
            }
        }

        return filesAndDates;
    }

    /// <summary>
    /// Write list of placed stamps and their position, rotation and other necessary data to XML
    /// </summary>
    /// <param name="DirFileName">File     name.</param>
    public void SaveStamps(string DirFileName)
    {
        // Every object tagged "StampObject" is saved with its world position, local scale, sprite
        // name and sorting order.
        List<StampSaveObject> myStampList = new List<StampSaveObject>();
        myStampList.Clear();
        Transform myTrans;
        int counter = 0;
        foreach (GameObject stamp in GameObject.FindGameObjectsWithTag("StampObject"))
        {
            myTrans = stamp.gameObject.transform;
            myStampList.Add(new StampSaveObject(myTrans.position.x, myTrans.position.y, myTrans.localScale.x, myTrans.localScale.y, myTrans.GetComponent<SpriteRenderer>().sprite.name, myTrans.GetComponent<SpriteRenderer>().sortingOrder));
            counter++;
        }
        // streams are used to provide IO for other locations than local disk
        UnifiedIO.File.CreateEmpty(DirFileName);
        Stream writeStream = UnifiedIO.File.GetWriteStream(DirFileName);
        XmlSerializer xmlser = new XmlSerializer(myStampList.GetType());
        xmlser.Serialize(writeStream, myStampList);
        writeStream.Close();
    }

    /// <summary>
    /// Loads all saved stamps from an XML file and places it in the right positions on top of a loaded  drawing
    /// </summary>
    /// <param name="filenaam">File name.</param>
    public void LoadStamps(string filenaam)
    {
        // The stamp bar is active only while stamps are being placed; it is turned off again on
        // success, on an error and when no stamp file exists.
        stampBar.SetActive(true);
        List<StampSaveObject> myXMLStampList = new List<StampSaveObject>();
        string fileExtension = null;
        // The XML form is preferred; the binary ".csl" form is read only when no XML file exists.
        if (UnifiedIO.File.Exists(filenaam + ".xml"))
        {
            fileExtension = ".xml";
        }
        else if (UnifiedIO.File.Exists(filenaam + ".csl"))
        {
            fileExtension = ".csl";
        }
        if (fileExtension != null)
        {
            Stream readStream = UnifiedIO.File.GetReadStream(filenaam + fileExtension);
            try
            {
                if (fileExtension == ".xml")
                {
                    XmlSerializer xmlRead = new XmlSerializer(myXMLStampList.GetType());
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // With no resolver, the reader does not fetch external entities or DTDs named
                    // in the file.
                    readerSettings.XmlResolver = null;
                    XmlReader xmlReader = XmlReader.Create(readStream, readerSettings);
                    myXMLStampList = xmlRead.Deserialize(xmlReader) as List<StampSaveObject>;
                }
                else if (fileExtension == ".csl")
                {
                    BinaryFormatter binFormatter = new BinaryFormatter();
                    // The binder limits which types the binary stream may produce.
                    binFormatter.Binder = new StampListBinder();

                    myXMLStampList = binFormatter.Deserialize(readStream) as List<StampSaveObject>;
                }
            }
            catch
            {
                // A corrupt file still hides the stamp bar before the error goes on to the caller.
                stampBar.SetActive(false);
                throw;
            }
            finally
            {
                readStream.Close();
            }
            // Null entries in the list are skipped rather than drawn.
            foreach (StampSaveObject obj in myXMLStampList)
            {
                if (obj != null)
                {
                    stampDrawer.DrawFromObject(obj);
                }
            }
        }
        stampBar.SetActive(false);
    }

    /// <summary>
    /// Only lets the stamp list and its stamps be read from binary stamp files
    /// </summary>
    private sealed class StampListBinder : SerializationBinder
    {
        /// <summary>
        /// Accepts only the stamp type, its array type and a generic List of it, the last matched
        /// by type-name prefix. Any other type name throws a SerializationException, which the
        /// catch in LoadStamps rethrows after hiding the stamp bar.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(StampSaveObject).FullName)
            {
                return typeof(StampSaveObject);
            }
            if (typeName == typeof(StampSaveObject[]).FullName)
            {
                return typeof(StampSaveObject[]);
            }
            if (typeName.StartsWith("System.Collections.Generic.List`1[[" + typeof(StampSaveObject).FullName + ","))
            {
                return typeof(List<StampSaveObject>);
            }
            throw new SerializationException("Unexpected type in stamp file: " + typeName);
        }
    }
}
