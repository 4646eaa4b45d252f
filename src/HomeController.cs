/*
 * Drives the home screen. Start publishes the scene canvas through a static field, shows it unless
 * Loading.main is set, and restores the sound icon and listener volume from preferences. Each
 * button plays the click sound through Controller.main, then opens the shop or rate popup, loads
 * the level scene or toggles sound. Escape quits only while neither shop nor rate popup is open.
 */
using UnityEngine;
using UnityEngine.UI;


public class HomeController : MonoBehaviour
{
	public GameObject CanvasOnScene;

	public static GameObject HomeCanvas;

	public Image renderSound;

	public Sprite spriteSoundOn;

	public Sprite spriteSoundOff;

	private void Start()
	{
		HomeCanvas = CanvasOnScene;
		if (!Loading.main)
		{
			HomeCanvas.SetActive(true);
		}
		// Only the presence of the key marks sound as off; its stored value is never read.
		if (PlayerPrefs.HasKey("SoundOff"))
		{
			renderSound.sprite = spriteSoundOff;
			AudioListener.volume = 0f;
		}
		else
		{
			renderSound.sprite = spriteSoundOn;
			AudioListener.volume = 1f;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !Controller.main.canvasShop && !Controller.main.popupRate)
		{
			Application.Quit();
		}
	}

	public void OnShopButton()
	{
		Controller.main.SoundButton();
		Controller.main.OpenShop();
	}

	public void OnButtonPlay()
	{
		Controller.main.SoundButton();
		Controller.LoadLevelScene();
	}

	public void ButtonSound()
	{
		// A true result from SwitchSound means sound is now on.
		if (Controller.SwitchSound())
		{
			renderSound.sprite = spriteSoundOn;
		}
		else
		{
			renderSound.sprite = spriteSoundOff;
		}
		Controller.main.SoundButton();
	}

	public void ButtonShare()
	{
		Controller.main.SoundButton();
	}

	public void ButtonRate()
	{
		Controller.main.SoundButton();
		Controller.main.OpenPopupRate();
	}
}
