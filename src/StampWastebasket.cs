/*
 * Lays out a wastebasket strip at the bottom of the screen and switches between it and the color
 * bars. InitWasteBasketBackground stretches this object's sprite across the free bottom area, then
 * places and sizes the basket inside it. ShowWasteBasket hides the four bar objects while the
 * basket is shown, and restores them and rebuilds the color bar when it is hidden. SetActive
 * highlights the basket in white and later restores the tint that Start captured.
 */
using UnityEngine;

public class StampWastebasket : MonoBehaviour {

    public GameObject extendedBar;
    public GameObject selectBar;
    public GameObject bottomBar;
    public GameObject bottomBarFill;
    public GameObject basket;

    public SpriteRenderer basketRenderer;
    private Color baseBasketColor;

    private bool currentSelectbarState;

    public Animator SelectbarAnimator;

    // Use this for initialization
    void Start () {
        // Captured once here so that SetActive(false) can bring back the renderer's original tint
        // after a highlight.
        baseBasketColor = basketRenderer.color;
    }

    // Update is called once per frame
    void Update () {
	
    }

    public void ShowWasteBasket(bool doShow)
    {
        if (doShow)
        {
            extendedBar.SetActive(false);
            selectBar.SetActive(false);
            bottomBar.SetActive(false);
            bottomBarFill.SetActive(false);

        }
        else
        {
            extendedBar.SetActive(true);
            selectBar.SetActive(true);
            bottomBar.SetActive(true);
            bottomBarFill.SetActive(true);

            WindowManager.instance.RebuildColorBar();
        }
    }


    public void InitWasteBasketBackground(int bottomPixelsFree, int bannerHeight)
    {
        // This is the part of the free strip above the banner. For example, 300 free pixels and a
        // 100-pixel banner give 200, and the basket is then sized to 160 (80%).
        int diff = bottomPixelsFree - bannerHeight;
        // Screen.width / 2 is integer division, so an odd width centers half a pixel left.
        transform.localPosition = new Vector3(Screen.width / 2, bottomPixelsFree / 2, 0);
        // Each axis is the target size divided by the sprite's current bounds, so the sprite spans
        // the full width and the free strip height.
        transform.localScale = new Vector3(Screen.width / GetComponent<SpriteRenderer>().bounds.size.x, bottomPixelsFree / GetComponent<SpriteRenderer>().bounds.size.y, 1);

        // Dividing by the parent's y scale turns the offset into screen units, which puts the
        // basket half a banner height above the strip's center.
        basket.transform.localPosition = new Vector3(0, 0.5f*bannerHeight / transform.localScale.y, 0);
        float scaleFactBasket = diff*0.8f/basket.GetComponent<SpriteRenderer>().bounds.size.y;
        // Multiplying by the y/x ratio of the parent's scale cancels its non-uniform stretch, so
        // the basket keeps its own aspect ratio.
        float scaleFactBasketX = scaleFactBasket*(transform.localScale.y/transform.localScale.x);
        basket.transform.localScale = new Vector3(scaleFactBasketX, scaleFactBasket, 1);
    }

    public void SetActive(bool active) {
        if (active) {
            basketRenderer.color = Color.white;
        } else {
            basketRenderer.color = baseBasketColor;
        }
    }
}
