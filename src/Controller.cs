/*
 * Keeps one persistent instance across scenes. It ends the startup loading screen, tracks the
 * pointer in world units, handles Escape for the shop and rate popups, toggles sound, forwards
 * purchases to Purchaser and plays indexed sound effects. The first Start to run stores itself in
 * main and survives scene loads, and any later copy destroys itself. Each static Load*Scene method
 * records in sceneNameEscapeTo the scene that Escape should return to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour
{
	private static byte currentNeederLoaded;

	private static byte currentExtraLoaded;

	private static bool timeCheckOut;

	public static Sprite[] spriteAds;

	public static string sceneNameEscapeTo;

	private static bool loaded;

	public static Vector2 picker;

	private float scalePicker;

	public static Controller main;

	public Purchaser IAP;

	private AudioSource[] audios;

	public Color colorDark;

	public GameObject shopPrefab;

	public GameObject canvasShop;

	public GameObject ratePrefab;

	public GameObject popupRate;

	/// <summary>
	/// Computed once when the component is created, so a later change of screen size does not reach
	/// picker.
	/// </summary>
	private Vector3 screenHalfSize = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

	public static float startTime;

	private void Start()
	{
		if (main)
		{
			if (main != this)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			main = this;
			IAP = GetComponent<Purchaser>();
			DontDestroyOnLoad(gameObject);
			StartCoroutine(CheckExtra());
			CheckCurrentLoad(needer: true);
			spriteAds = Resources.LoadAll<Sprite>("MyGame");
			// World units per screen pixel: with orthographicSize 5 and a 1000-pixel-high screen
			// this is 0.01, so a pointer 100 pixels above centre gives picker.y = 1.
			scalePicker = Camera.main.orthographicSize * 2f / Screen.height;
			audios = GetComponents<AudioSource>();
			StartCoroutine(CheckTimeIntertitial());
		}
		// These defaults are written on every Start, including a duplicate whose object is about
		// to be destroyed; values already stored are kept.
		if (!PlayerPrefs.HasKey("Hint"))
		{
			PlayerPrefs.SetInt("Hint", 3);
		}
		if (!PlayerPrefs.HasKey("lvdmk1"))
		{
			PlayerPrefs.SetString("lvdmk1", "0");
		}
    }

    private void Update()
	{
		picker = (Input.mousePosition - screenHalfSize) * scalePicker;
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (popupRate)
			{
				popupRate.GetComponentInChildren<PopupRate>().isDisable = true;
			}
			else
			{
				Destroy(canvasShop);
			}
		}
	}

	public static void CheckCurrentLoad(bool needer)
	{
		if (needer)
		{
			currentNeederLoaded++;
		}
		else
		{
			currentNeederLoaded++;
		}
		// Trace: Start raises the counter to 1. After 10 seconds CheckExtra sets timeCheckOut and
		// raises it to 2, so FinishLoad runs. The loaded flag keeps it from running a second time.
		if (currentNeederLoaded > 1 && !loaded && (timeCheckOut || currentExtraLoaded > 0))
		{
			FinishLoad();
		}
	}

	/// <summary>
	/// Sound counts as muted when the SoundOff key exists, whatever its value. Returns true when
	/// sound has just been turned back on.
	/// </summary>
	public static bool SwitchSound()
	{
		if (PlayerPrefs.HasKey("SoundOff"))
		{
			PlayerPrefs.DeleteKey("SoundOff");
			AudioListener.volume = 1f;
			return true;
		}
		PlayerPrefs.SetString("SoundOff", string.Empty);
		AudioListener.volume = 0f;
		return false;
	}

	public void OnIterstitialClose()
	{
		HomeController.HomeCanvas.SetActive(true);
		Destroy(Loading.main.gameObject);
	}

	public void OpenShop()
	{
		canvasShop = Instantiate(shopPrefab);
	}

	public void OpenPopupRate()
	{
		popupRate = Instantiate(ratePrefab);
	}

	/// <summary>
	/// Shows the home canvas and destroys the Loading screen's object through the main instance.
	/// </summary>
	private static void FinishLoad()
	{		
		loaded = true;
		main.OnIterstitialClose();
	}

	private IEnumerator CheckExtra()
	{
		yield return new WaitForSeconds(10f);
		timeCheckOut = true;
		CheckCurrentLoad(needer: false);
	}

	/// <summary>
	/// Loops until this component is destroyed, setting GameController.showInter every 60 seconds.
	/// </summary>
	private IEnumerator CheckTimeIntertitial()
	{
		while (this)
		{
			yield return new WaitForSeconds(60f);
			GameController.showInter = true;
		}
	}

	public static void LoadHomeScene()
	{
		sceneNameEscapeTo = string.Empty;
		SceneManager.LoadScene("Home");
	}

	public static void LoadGamePlayScene()
	{
		sceneNameEscapeTo = "Stage";
		SceneManager.LoadScene("GamePlay");
	}

	public static void LoadLevelScene()
	{
		sceneNameEscapeTo = "Home";
		SceneManager.LoadScene("Level");
	}

	public static void LoadStageScene()
	{
		sceneNameEscapeTo = "Level";
		SceneManager.LoadScene("Stage");
	}

	public void RemoveAds()
	{
		IAP.BuyRemoveAds();
	}

	public void Buy12Hint()
	{
		IAP.Buy12Hint();
	}

	public void Buy30Hint()
	{
		IAP.Buy30Hint();
	}

	public void Buy50Hint()
	{
		IAP.Buy50Hint();
	}

	public void Buy200Hint()
	{
		IAP.Buy200Hint();
	}

	public void BuyLV3()
	{
		IAP.BuyLV3();
	}

	public void BuyLV2()
	{
		IAP.BuyLV2();
	}

	public void SoundButton()
	{
		// Indices follow the order of the AudioSource components on this object, so reordering
		// them changes which clip each method plays.
		audios[0].Play();
	}

	public void SoundBlockMove()
	{
		audios[1].Play();
	}

	public void SoundWin(bool is3Star)
	{
		if (is3Star)
		{
			audios[6].Play();
		}
		else
		{
			audios[2].Play();
		}
	}

	public void SoundPrizeReceive()
	{
		audios[4].Play();
	}

	public void SoundLose()
	{
		audios[3].Play();
	}

	public void SoundFinish()
	{
		audios[5].Play();
	}
}
