/*
 * Builds the level selection list, one row per level folder under Resources/Maps, and sends Escape
 * or Back to the home scene.
 */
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
		GameObject levelObject = null;
		Object mapFile = null;
		byte level;
		byte maps;
		for (level = 1; level < 9; level++)
		{
			mapFile = Resources.Load("Maps/Level " + level + "/map1") as TextAsset;
			if (mapFile == null)
			{
				break;
			}
			// Probing starts at map50. If map50 is absent, it counts down to the last map that
			// exists, and map1 is known to exist. If map50 is present, it counts up to the first
			// missing map and steps back one, so 60 maps probes up to map61 and ends at 60.
			maps = 50;
			mapFile = Resources.Load("Maps/Level " + level + "/map50") as TextAsset;
			if (mapFile == null)
			{
				while (mapFile == null)
				{
					mapFile = Resources.Load("Maps/Level " + level + "/map" + --maps) as TextAsset;
				}
			}
			else
			{
				while (mapFile != null)
				{
					mapFile = Resources.Load("Maps/Level " + level + "/map" + ++maps) as TextAsset;
				}
				maps--;
			}
			levelObject = Instantiate(levelPrefab, transform);
			// Rows sit 215 units apart, starting at y 284: level 1 at 284, level 2 at 69.
			levelObject.transform.localPosition = new Vector2(0f, 284 - (level - 1) * 215);
			levelObject.GetComponent<Level>().OnStart(level, maps);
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
