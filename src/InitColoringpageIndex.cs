using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class InitColoringpageIndex : MonoBehaviour {

	private static InitColoringpageIndex _instance;
	public static InitColoringpageIndex instance{ get{ if(_instance == null) _instance = GameObject.FindObjectOfType<InitColoringpageIndex>(); return _instance;}}

	public List<Sprite> listColoringPageResources = new List<Sprite>();
	public Dictionary<string, GameObject> SavedDrawingThumbnails = new Dictionary<string, GameObject>();
	public bool SavedDrawingsLoaded;

	public Transform coloringPageContent, savedDrawingContent;
	public ScrollRect savedDrawingScrollRect;

	void Start () {
		foreach (string page in SettingsTheme.sortedColoringPages) {
			if (Screen.height < SettingsTheme.smallScreenHeight &&
				(listColoringPageResources.Count >= SettingsTheme.maxColoringPagesOnSmallScreenHeight || SettingsTheme.notSuitedForSmallScreensColoringPages.Contains(page))) {
				continue;
			}
			Sprite thumbnail = Resources.Load<Sprite>("ColoringPageThumbnails/" + page);
			if (thumbnail == null) continue;
			listColoringPageResources.Add(thumbnail);
			createThumbnail(page, thumbnail, coloringPageContent);
		}
		StartCoroutine(loadSavedDrawings());
	}

	// SaveLoad makes its textures in its Start, so the gallery waits a frame
	private IEnumerator loadSavedDrawings () {
		yield return null;
		foreach (KeyValuePair<string, DateTime> file in SaveLoad.Instance.getSavedDrawingFileNames().OrderByDescending(f => f.Value)) {
			AdSavedThumb(file.Key.Replace("_total.png", ""), file.Key);
		}
		SavedDrawingsLoaded = true;
		WindowManager.instance.MakeGalleryButtonActive(SavedDrawingThumbnails.Count > 0);
	}

	public void AdSavedThumb (string name, string thumbnailFile) {
		GameObject thumbObject = createThumbnail(name, null, savedDrawingContent);
		ColoringPageThumbnail thumbnail = thumbObject.GetComponent<ColoringPageThumbnail>();
		thumbnail.IsSavedDrawing = true;
		thumbnail.IsColoringPage = !name.StartsWith(SaveLoad.Instance.SubDirectoryClear + "/");
		thumbnail.IsMysteryColoringPage = name.StartsWith("mystery/");

		Texture2D texture = SaveLoad.Instance.GetTextureFromDisk(thumbnailFile);
		GameObject image = new GameObject("ClearColoringpageImage");
		image.AddComponent<RectTransform>();
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		sprite.name = thumbnailFile;
		image.AddComponent<Image>().sprite = sprite;
		image.transform.SetParent(thumbObject.transform, false);

		SavedDrawingThumbnails[name] = thumbObject;
	}

	public void SetAsFirstInSavedScrollrect (string name) {
		SavedDrawingThumbnails[name].transform.SetAsFirstSibling();
	}

	public void SetScrollrectToBeginning () {
		savedDrawingScrollRect.verticalNormalizedPosition = 1;
	}

	private GameObject createThumbnail (string name, Sprite sprite, Transform parent) {
		GameObject thumbObject = new GameObject(name);
		thumbObject.AddComponent<RectTransform>();
		thumbObject.AddComponent<Image>().sprite = sprite;
		ColoringPageThumbnail thumbnail = thumbObject.AddComponent<ColoringPageThumbnail>();
		thumbnail.ColoringPageName = name;

		thumbnail.highlight = new GameObject("Highlight");
		thumbnail.highlight.AddComponent<RectTransform>();
		thumbnail.highlight.transform.SetParent(thumbObject.transform, false);
		thumbnail.highlight.SetActive(false);

		thumbObject.transform.SetParent(parent, false);
		return thumbObject;
	}
}
