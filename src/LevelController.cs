using UnityEngine;

public class LevelController : MonoBehaviour
{
	public Sprite[] spritesBulb;

	public Sprite[] spritesLock;

	public static LevelController main;

	public GameObject levelPrefab;

	private void Start()
	{
		main = this;
		GameObject gameObject = null;
		Object @object = null;
		byte level;
		byte maps;
		for (level = 1; level < 9; level++)
		{
			@object = Resources.Load("Maps/Level " + level + "/map1") as TextAsset;
			if (@object == null)
			{
				break;
			}
			maps = 50;
			@object = Resources.Load("Maps/Level " + level + "/map50") as TextAsset;
			if (@object == null)
			{
				while (@object == null)
				{
					@object = (Resources.Load("Maps/Level " + level + "/map" + (maps = (byte)(maps - 1))) as TextAsset);
				}
			}
			else
			{
				while (@object != null)
				{
					@object = (Resources.Load("Maps/Level " + level + "/map" + (maps = (byte)(maps + 1))) as TextAsset);
				}
				maps = (byte)(maps - 1);
			}
			gameObject = Object.Instantiate(levelPrefab, base.gameObject.transform);
			gameObject.transform.localPosition = new Vector2(0f, 284 - (level - 1) * 215);
			gameObject.GetComponent<Level>().OnStart(level, maps);
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}

	public void Back()
	{
		Controller.main.SoundButton();
		Controller.LoadHomeScene();
	}
}
