/*
 * Shows a loading screen that survives the switch to Home until Controller destroys it. Every 0.75
 * seconds its text gains a dot, and after two dots it resets to "Loading.".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
	public Text loadingTxt;

	public static Loading main;

	private void Start()
	{
		Destroy(main);
		main = this;
		StartCoroutine(WaitForGameLoading());
		DontDestroyOnLoad(gameObject);
		SceneManager.LoadScene("Home");
	}

	private void Update()
	{
	}

	private IEnumerator WaitForGameLoading()
	{
		byte processWait = 0;
		while (this)
		{
			yield return new WaitForSeconds(0.75f);
			if (processWait < 2)
			{
				loadingTxt.text += ".";
				processWait++;
			}
			else
			{
				processWait = 0;
				loadingTxt.text = "Loading.";
			}
		}
	}
}
