/*
 * Sets up one difficulty button and handles its click. A PlayerPrefs key "lvdmk" plus the number
 * marks the level unlocked. Clicking an unlocked level copies its number, label and stage count
 * into statics and loads the stage scene. Clicking a locked level 2 or 3 starts a purchase and
 * polls each second until the key exists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class Level : MonoBehaviour
{
	public static string name;

	public static byte value = 1;

	public byte number;

	public byte totalStage;

	public Text playText;

	public Text nameText;

	public Image imageBulb;

	public Image imgLock;

	public void OnStart(byte number, byte totalStage)
	{
		this.number = number;
		this.totalStage = totalStage;
		string text = string.Empty;
		switch (number)
		{
		case 1:
			nameText.text = "Easy";
			text = "Locked";
			break;
		case 2:
			nameText.text = "Nomal";
			text = "1.99$";
			break;
		case 3:
			nameText.text = "Hard";
			text = "2.99$";
			break;
		}
		// With totalStage 0 the play text keeps whatever it already had.
		if (totalStage > 0)
		{
			if (PlayerPrefs.HasKey("lvdmk" + number))
			{
				playText.text = "Play";
			}
			else
			{
				playText.text = text;
			}
		}
	}

	public void ButtonClick()
	{
		if (!Slider.onMove)
		{
			Controller.main.SoundButton();
			if (PlayerPrefs.HasKey("lvdmk" + number))
			{
				value = number;
				// The name comes from the first Text found in the children, which may be playText
				// or nameText depending on hierarchy order.
				name = GetComponentInChildren<Text>().text;
				Stage.total = totalStage;
				Controller.LoadStageScene();
			}
			else
			{
				// A locked level 1 has no case, so its click only plays the sound.
				switch (number)
				{
				case 2:
					Controller.main.BuyLV2();
					StartCoroutine(CheckTextChange());
					break;
				case 3:
					Controller.main.BuyLV3();
					StartCoroutine(CheckTextChange());
					break;
				}
			}
		}
	}

	private IEnumerator CheckTextChange()
	{
		while (!PlayerPrefs.HasKey("lvdmk" + number))
		{
			yield return new WaitForSeconds(1f);
		}
		playText.text = "Play";
	}
}
