/*
 * Measures the frame rate at runtime and uses it to choose between scenery animations, the
 * coloring book button animation and supersampled antialiasing on the main camera. The first time,
 * Start finds no saved "AA_Mode" preference and begins a timed test on the index page. Update then
 * counts frames and, after a set delay, runs the test one step at a time. Finished results go to
 * PlayerPrefs, and later launches apply them without testing. Devices reporting under 700 MB of
 * memory skip the test and get reduced settings.
 */
using UnityEngine;

public class SetPerformance : MonoBehaviour {
	public GameObject mainCam;
	private string AA_Mode = "none";
	private float currentFPS;
	/// <summary>
	/// Frame rate is recomputed every 1/3 second.
	/// </summary>
	private float updateRate = 3f;  // How often should the number update?
	private float waitBeforeStart = 3f;  // How long before we start with testing?
	public GameObject Sun;
	public GameObject Clouds;
	public GameObject Boy;
	public GameObject Vanes;
	public Animator vanesAnimation;
	public Animator ColoringbookButtonAnimation;
	private bool animationsEnabled = true;

	public SettingsTheme settingsTheme;

	private string pageTesting;

	void Awake() {
		// A 30 fps cap means the 28 fps check below is met only by devices running close to the
		// cap.
		Application.targetFrameRate = 30;
	}

	// Use this for initialization
	void Start () {
		mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
		if (!loadSettingsFromDisk()) {
			doPerformanceTest("index",false,3f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (testFPS) {
			frameCount ++;
			dt += Time.deltaTime;
			// Example: 11 frames counted over 0.36 s gives about 30.6 fps. Subtracting 1/3 instead
			// of zeroing keeps the 0.027 s left over for the next window.
			if (dt > 1.0f/updateRate) {
				currentFPS = frameCount / dt;
				frameCount = 0f;
				dt -= 1.0f / updateRate;
			}
			deltaTime += Time.deltaTime;
			// Start this after an amount of seconds before testing first time
			if (deltaTime > waitBeforeStart) {
				// Once the delay has passed, a step runs every frame unless that step pushes
				// deltaTime back below the delay.
				testPerformanceOptions();
			}
		}
	}

	private bool isSlowDevice() {
		// A reported size of 0 means unknown and is treated as not slow.
		if (SystemInfo.systemMemorySize != 0 && SystemInfo.systemMemorySize < 700) {
			return true;
		}
		return false;
	}

	private void setPerformanceSlowDevice() {
		animationsEnabled = false;
		setAnimations(pageTesting);
		ColoringbookButtonAnimation.enabled = false;
		AA_Mode = "none";
	}
	private bool performanceSet = false;
	/// <summary>
	/// last = true marks the test as final, so later calls are ignored. Slow devices apply reduced
	/// settings at once without saving them, so "AA_Mode" stays empty and the check repeats on the
	/// next launch.
	/// </summary>
	public void doPerformanceTest (string page, bool last, float waitSecondsBeforeStart) {
		waitBeforeStart = waitSecondsBeforeStart;
		if (!performanceSet) {
			if (!isSlowDevice()) {
				deltaTime = 0f;  // reset the timeout time
				testFPS = true;  // Start the test
				performanceStep = 0;
				pageTesting = page;  // the page to test and enable animations on
				if (last) {
					performanceSet = true;  // This will save some time
				}
			} else {
				performanceSet = true;
				setPerformanceSlowDevice ();
			}
		}
	}


	private bool testFPS;  // true if framerate needs to be tested
	private int performanceStep;
	private float frameCount = 0;
	private float dt = 0.0f;
	private float deltaTime = 0f;

	private void testPerformanceOptions() {
		// Above 28 fps the animation step is skipped and the supersampling step runs at once.
		if (currentFPS > 28 && performanceStep == 0) {
			performanceStep = 1;
		}
		switch (performanceStep) {
		case 0:
			if (currentFPS < 23f) {
				animationsEnabled = false;
				setAnimations(pageTesting);
				// With the default 3 s delay, resetting to 1 gives the lowered setting about 2 s
				// before the next step.
				deltaTime = 1f;  // Wait another second for the change to apply
			} else {
				animationsEnabled = true;
				setAnimations(pageTesting);
			}
			if (currentFPS < 20f) {
				ColoringbookButtonAnimation.enabled = false;
			} else {
				ColoringbookButtonAnimation.enabled = true;
			}
			break;
		case 1:
			// Above 23 fps supersampling is turned on and step 2 checks it after about 1 s.
			// Otherwise the test ends here with it off.
			if (currentFPS > 23f) {  // There's some error percentage here so FPS could bounce between 25 and 29 every few seconds
				mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = true;
				mainCam.GetComponent<AntialiasingAsPostEffect>().mode = AAMode.SSAA;
				AA_Mode = "SSAA";
				deltaTime = 2f;  // Wait another 2 seconds for the change to apply
			} else {
				mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
				AA_Mode = "none";
				testFPS = false;
			}
			break;
		case 2:
			// Step 2 is the last check: supersampling stays on only while the frame rate holds at
			// 20 fps or more.
			if (currentFPS < 20f) {  // SSAA didn't work, so disable it
				mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
				AA_Mode = "none";
			}
			testFPS = false;
			break;
		case 3:
			testFPS = false;
			break;
		}
		// Incremented after the switch, so the 0-to-1 jump above leads to step 2 next.
		performanceStep++;
		if (testFPS == false) {  // We're done
			// Settings are written only when a test finishes, never while it is running.
			saveSettings();
		}
	}

	void saveSettings() {
		// Only save what has been initialized
		PlayerPrefs.SetString("AA_Mode",AA_Mode);
		int val;
		// Booleans are stored as 1/0 ints; loadSettingsFromDisk treats only 1 as true.
		if (animationsEnabled) { val = 1; } else { val = 0; }
		PlayerPrefs.SetInt("animationsEnabled",val);
		if (ColoringbookButtonAnimation.enabled) { val = 1; } else { val = 0; }
		PlayerPrefs.SetInt("buttonAnimationsEnabled",val);
	}

	private bool loadSettingsFromDisk() {
		// An empty "AA_Mode" means no test has ever been saved, so Start runs one.
		if (PlayerPrefs.GetString("AA_Mode") == string.Empty) {
			return false;
		} else {
			performanceSet = true;
			if (isSlowDevice()) {
				setPerformanceSlowDevice();
			} else {
				switch (PlayerPrefs.GetString("AA_Mode")) {
				case "SSAA":
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = true;
					mainCam.GetComponent<AntialiasingAsPostEffect>().mode = AAMode.SSAA;
					break;
				// A stored "FXAA3" value is applied as supersampling and rewritten as "SSAA".
				case "FXAA3":
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = true;
					mainCam.GetComponent<AntialiasingAsPostEffect>().mode = AAMode.SSAA;
					PlayerPrefs.SetString("AA_Mode", "SSAA");
					break;
				default:
					mainCam.GetComponent<AntialiasingAsPostEffect>().enabled = false;
					break;
				}
				if (PlayerPrefs.GetInt("animationsEnabled") == 1) { animationsEnabled = true; } else { animationsEnabled = false; }
				setAnimations("index");
				if (PlayerPrefs.GetInt("buttonAnimationsEnabled") == 1) { ColoringbookButtonAnimation.enabled = true; } else { ColoringbookButtonAnimation.enabled = false; }

			}
			return true;
		}
	}

	// only set stuff to true, never to false
	public void setAnimations(string page) {
		// Each page shows its own mix of scene objects; disabled animations or an unknown page
		// name hide the boy, sun and clouds and stop the vanes animation.
		if (animationsEnabled == true) {
			switch (page) {
			case "index":
				if (settingsTheme.useVanesBoy) {
					Boy.SetActive (true);
					Vanes.SetActive (true);
					// On the index page the vanes are shown but not animated; the selection pages
					// animate them.
					vanesAnimation.enabled = false;
				} else {
					Vanes.SetActive (false);
				}
				Sun.SetActive (true);
				Clouds.SetActive (true);
				break;
			case "selectcoloringpage":
				if (settingsTheme.useVanesBoy) {
					Boy.SetActive (false);
					Vanes.SetActive (true);
					vanesAnimation.enabled = true;
				}
				Sun.SetActive (false);
				Clouds.SetActive (true);
				break;
			case "selectsaveddrawingpage":
				if (settingsTheme.useVanesBoy) {
					Boy.SetActive (false);
					Vanes.SetActive (true);
					vanesAnimation.enabled = true;
				}
				Sun.SetActive (false);
				Clouds.SetActive (true);
				break;
			default:
				Boy.SetActive (false);
				Sun.SetActive (false);
				Clouds.SetActive (false);
				vanesAnimation.enabled = false;
				break;
			}
		} else {
			Boy.SetActive (false);
			vanesAnimation.enabled = false;
			Sun.SetActive (false);
			Clouds.SetActive (false);
		}
	}
}
