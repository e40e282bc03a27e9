using UnityEngine;

public class CanvasBackground : Singleton<CanvasBackground> {

	[SerializeField] private GameObject whiteBackground;
	private int bannerHeightPixels, canvasMinY, canvasHeight;
	public float bottomPercentageFree;
	public StampWastebasket stampWastebasket;
	public int BannerHeightPixels{get{return bannerHeightPixels;}}
	public int CanvasMinY{get{return canvasMinY;}}
	public int CanvasHeight{get{return canvasHeight;}}
		
	void Awake ()
	{
		
		//Make the white background huge
		whiteBackground.transform.localScale = new Vector3 (100000, 100000, 0.1f);
		
		//First, calculate the height for the banner in pixel
		bannerHeightPixels = Mathf.RoundToInt(AdvertisingManager.instance.GetBannerHeight () / 1000f * Screen.height);

		//Calculate the MinY Value for canvas usage
		canvasMinY = bannerHeightPixels + Mathf.RoundToInt((Screen.height - bannerHeightPixels) * bottomPercentageFree / 100f);
		//and without banner
		canvasHeight = Screen.height - canvasMinY;
		
		//This positions the background to the area where the game takes place
		transform.position = new Vector3 (0, canvasMinY, 0);

		stampWastebasket.InitWasteBasketBackground (canvasMinY, bannerHeightPixels);

	}
	
	void Update ()
	{
	}

}
