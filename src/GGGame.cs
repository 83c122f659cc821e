/*
 * Runs a timed scan that ends by revealing one result object. StartScan starts a countdown with a
 * looping scan sound, shows the scanner light and hides the scan button. Update ticks CameraTimer
 * every frame, and when the countdown ends, GenerateResult shows the entry of results at
 * levelIndex, opens the result container and stops the webcam. CloseResult undoes this. The
 * Result0X methods choose which array results points to, and LoadLevel or Open set levelIndex, so
 * both must run before a scan finishes.
 */
using UnityEngine;

public class GGGame : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake; GGSelect calls LoadLevel through this reference.
    /// </summary>
    public static GGGame Instance;

    public GameObject[] levels;
    public GameObject activeLevel;
    public int levelIndex;
    public int partIndex;

    public WebCamHandler webcam;

    public UILabel debug;

    public AudioClip[] levelSound;
    public AudioClip scanSound;

    public GameObject scannerLight;
    public GameObject scanButton;

    public GameObject resultContainer;
    public UI2DSprite resultBackground;
    public GameObject[] results;

	public GameObject[] MasItems01;
	public GameObject[] MasItems02;
	public GameObject[] MasItems03;
	public GameObject[] MasItems04;
	public GameObject[] MasItems05;
	public GameObject[] MasItems06;
	public GameObject[] MasItems07;


    private float startCameraTimer;
    private float currentCameraTimer;

    private bool scanStarted;

    void Awake()
    {
        Instance = this;
        // The countdown is two plays of the scan clip minus 0.2 s; a 1.5 s clip gives 2.8 s.
        startCameraTimer = scanSound.length * 2 - 0.2f;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        CameraTimer();
	}

    public void LoadLevel(int[] menuArgs)
    {
        // Only the first entry is read. GGSelect passes its items' child indexes in menu order, so
        // levelIndex becomes the first item's child index. An empty array leaves levelIndex
        // unchanged.
        if (menuArgs.Length > 0)
        {
            levelIndex = menuArgs[0];
        }

        Time.timeScale = 1;
    }

	//result
	public void Result01()
	{
	results = MasItems01;
	}

	public void Result02()
	{
	results = MasItems02;
	}

	public void Result03()
	{
	results = MasItems03;
	}

	public void Result04()
	{
	results = MasItems04;
	}

	public void Result05()
	{
	results = MasItems05;
	}

	public void Result06()
	{
	results = MasItems06;
	}

	public void Result07()
	{
	results = MasItems07;
	}
	//result

    void CameraTimer()
    {
        if (scanStarted)
        {
            currentCameraTimer -= Time.deltaTime;
            // The scanner UI is reset and scanStarted cleared before the result is shown, so later
            // frames do nothing until StartScan runs again.
            if (currentCameraTimer <= 0)
            {
                AudioPlayer.Instance.StopLoopSound();
                scannerLight.SetActive(false);
                scanButton.SetActive(true);
                scanStarted = false;
                GenerateResult();
            }
        }
    }

    public void StartScan()
    {
        currentCameraTimer = startCameraTimer;
        AudioPlayer.Instance.PlayLoopSound(scanSound);
        scanStarted = true;
        scannerLight.SetActive(true);
        scanButton.SetActive(false);
    }

    public void GenerateResult()
    {
        // Picks from whichever array a Result0X call last assigned, using levelIndex as the
        // position.
        results[levelIndex].SetActive(true);
        ShowResult();
    }

    void ShowResult()
    {
        resultContainer.SetActive(true);
        webcam.StopWebCam();
    }

    public void CloseResult()
    {
        resultContainer.SetActive(false);
        webcam.StartWebCam();
        // Hides every entry in results, not just the one shown, so the next result starts from a
        // hidden set.
        foreach (GameObject item in results)
            item.SetActive(false);
    }
    

    public void Open(int levelIndex)
    {
        this.levelIndex = levelIndex;
        Time.timeScale = 1;

        if (levels.Length > 0)
        {
            activeLevel = levels[levelIndex];
            activeLevel.SetActive(true);
        }
    }

    public void Close()
    {
        scannerLight.SetActive(false);
        scanButton.SetActive(true);
        scanStarted = false;
        AudioPlayer.Instance.StopLoopSound();
        // Close also closes the result panel, which restarts the webcam.
        CloseResult();
        if (activeLevel)
            activeLevel.SetActive(false);
    }
}
