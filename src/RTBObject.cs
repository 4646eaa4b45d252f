/*
 * A grid tile of the puzzle. OnStart stores the tile's flags and cell, then picks the body,
 * overlay and finish-line sprites from GameController's arrays by which sides are set, whether the
 * tile is static and whether it holds a bulb. A press on a movable tile during play makes it the
 * single picked tile and records start positions for the drag. EffectAppear grows tiles in one
 * after another, and the tile flagged last starts the game.
 */
using System.Collections;
using UnityEngine;

public class RTBObject : MonoBehaviour
{
	/// <summary>
	/// Size given to the finish-line renderer of every tile at the end of OnStart.
	/// </summary>
	public static Vector2 rootSize = new Vector2(5f, 5f);

	public bool batterry;

	public bool bulb;

	public bool isStatic;

	public bool top;

	public bool left;

	public bool right;

	public bool bottom;

	public bool topLeft;

	public SpriteRenderer render;

	public SpriteRenderer renderChildren;

	public SpriteRenderer renderFinishLine;

	/// <summary>
	/// The tile currently being dragged. OnMouseDown accepts a new tile only while this is null.
	/// </summary>
	public static RTBObject picking;

	public byte x;

	public byte y;

	/// <summary>
	/// The child renderer shows sprites[1] for a battery and sprites[0] for a bulb, and is hidden
	/// otherwise. The battery check comes first, so a tile with both flags shows the battery.
	/// </summary>
	public void OnStart(bool batterry, bool bulb, bool isStatic, bool top, bool left, bool right, bool bottom, bool topLeft, byte x, byte y)
	{
		this.batterry = batterry;
		this.bulb = bulb;
		this.isStatic = isStatic;
		this.top = top;
		this.left = left;
		this.right = right;
		this.bottom = bottom;
		this.topLeft = topLeft;
		this.x = x;
		this.y = y;
		if (batterry)
		{
			renderChildren.enabled = true;
			renderChildren.sprite = GameController.main.sprites[1];
		}
		else if (bulb)
		{
			renderChildren.enabled = true;
			renderChildren.sprite = GameController.main.sprites[0];
		}
		else
		{
			renderChildren.enabled = false;
		}
		if (isStatic)
		{
			// Static tiles lose their collider, so OnMouseDown never fires for them and they
			// cannot be dragged.
			Destroy(GetComponent<BoxCollider2D>());
			// Each static body index is one above its movable counterpart further down. For
			// example, top and left gives 13 here and 12 for a movable tile, or 30 and 29 with a
			// bulb. The finish-line index is the same in both cases.
			if (top && left && !right && !bottom)
			{
				if (bulb)
				{
					render.sprite = GameController.main.sprites[30];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[10];
				}
				else
				{
					render.sprite = GameController.main.sprites[13];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[4];
				}
			}
			else if (top && !left && right && !bottom)
			{
				if (bulb)
				{
					render.sprite = GameController.main.sprites[32];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[11];
				}
				else
				{
					render.sprite = GameController.main.sprites[15];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[5];
				}
			}
			else if (top && !left && !right && bottom)
			{
				if (bulb)
				{
					render.sprite = GameController.main.sprites[34];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[12];
				}
				else
				{
					render.sprite = GameController.main.sprites[17];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[6];
				}
			}
			else if (!top && left && right && !bottom)
			{
				if (bulb)
				{
					render.sprite = GameController.main.sprites[36];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[13];
				}
				else
				{
					render.sprite = GameController.main.sprites[19];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[7];
				}
			}
			else if (!top && left && !right && bottom)
			{
				if (bulb)
				{
					render.sprite = GameController.main.sprites[38];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[14];
				}
				else
				{
					render.sprite = GameController.main.sprites[21];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[8];
				}
			}
			else if (!top && !left && right && bottom)
			{
				if (bulb)
				{
					render.sprite = GameController.main.sprites[40];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[15];
				}
				else
				{
					render.sprite = GameController.main.sprites[23];
					renderFinishLine.sprite = GameController.main.spriteFinishLine[9];
				}
			}
			else if (top && left && right && bottom && topLeft)
			{
				render.sprite = GameController.main.sprites[25];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[16];
			}
			else if (top && left && right && bottom && !topLeft)
			{
				render.sprite = GameController.main.sprites[27];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[17];
			}
			else if (top && !left && !right && !bottom)
			{
				render.sprite = GameController.main.sprites[5];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[0];
			}
			else if (!top && left && !right && !bottom)
			{
				render.sprite = GameController.main.sprites[7];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[1];
			}
			else if (!top && !left && right && !bottom)
			{
				render.sprite = GameController.main.sprites[9];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[2];
			}
			else if (!top && !left && !right && bottom)
			{
				render.sprite = GameController.main.sprites[11];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[3];
			}
			else if (!top && !left && !right && !bottom)
			{
				// A tile with no side set gets the plain body sprite and no finish-line sprite.
				render.sprite = GameController.main.sprites[3];
				renderFinishLine.sprite = null;
			}
		}
		else if (top && left && !right && !bottom)
		{
			if (bulb)
			{
				render.sprite = GameController.main.sprites[29];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[10];
			}
			else
			{
				render.sprite = GameController.main.sprites[12];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[4];
			}
		}
		else if (top && !left && right && !bottom)
		{
			if (bulb)
			{
				render.sprite = GameController.main.sprites[31];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[11];
			}
			else
			{
				render.sprite = GameController.main.sprites[14];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[5];
			}
		}
		else if (top && !left && !right && bottom)
		{
			if (bulb)
			{
				render.sprite = GameController.main.sprites[33];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[12];
			}
			else
			{
				render.sprite = GameController.main.sprites[16];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[6];
			}
		}
		else if (!top && left && right && !bottom)
		{
			if (bulb)
			{
				render.sprite = GameController.main.sprites[35];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[13];
			}
			else
			{
				render.sprite = GameController.main.sprites[18];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[7];
			}
		}
		else if (!top && left && !right && bottom)
		{
			if (bulb)
			{
				render.sprite = GameController.main.sprites[37];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[14];
			}
			else
			{
				render.sprite = GameController.main.sprites[20];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[8];
			}
		}
		else if (!top && !left && right && bottom)
		{
			if (bulb)
			{
				render.sprite = GameController.main.sprites[39];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[15];
			}
			else
			{
				render.sprite = GameController.main.sprites[22];
				renderFinishLine.sprite = GameController.main.spriteFinishLine[9];
			}
		}
		else if (top && left && right && bottom && topLeft)
		{
			render.sprite = GameController.main.sprites[24];
			renderFinishLine.sprite = GameController.main.spriteFinishLine[16];
		}
		else if (top && left && right && bottom && !topLeft)
		{
			render.sprite = GameController.main.sprites[26];
			renderFinishLine.sprite = GameController.main.spriteFinishLine[17];
		}
		else if (top && !left && !right && !bottom)
		{
			render.sprite = GameController.main.sprites[4];
			renderFinishLine.sprite = GameController.main.spriteFinishLine[0];
		}
		else if (!top && left && !right && !bottom)
		{
			render.sprite = GameController.main.sprites[6];
			renderFinishLine.sprite = GameController.main.spriteFinishLine[1];
		}
		else if (!top && !left && right && !bottom)
		{
			render.sprite = GameController.main.sprites[8];
			renderFinishLine.sprite = GameController.main.spriteFinishLine[2];
		}
		else if (!top && !left && !right && bottom)
		{
			render.sprite = GameController.main.sprites[10];
			renderFinishLine.sprite = GameController.main.spriteFinishLine[3];
		}
		else if (!top && !left && !right && !bottom)
		{
			render.sprite = GameController.main.sprites[2];
			renderFinishLine.sprite = null;
		}
		// This runs for every combination, including three-sided ones that match no branch above;
		// those keep the sprites the prefab already had.
		renderFinishLine.size = rootSize;
	}

	private void OnMouseDown()
	{
		// Ignored while another tile is picked or before GameController has started the game.
		if (!picking && GameController.main.gameStarted)
		{
			picking = this;
			// Records the pointer and tile start positions so the drag can be measured from them.
			// It clears both axis flags so the drag direction is decided afresh, and turns the
			// hint off.
			GameController.picker = (Input.mousePosition - GameController.screenHalfSize) * GameController.scalePicker;
			GameController.main.hintIsOn = false;
			GameController.horizontal = GameController.vertical = false;
			GameController.mouseBeginPosition = GameController.picker;
			GameController.rtbObjectBeginPosition = transform.localPosition;
		}
	}

	/// <summary>
	/// Places the tile at zero scale, waits timeBegin seconds, then grows both axes by 1.5 per
	/// second until they reach scale, so a target of 1 takes about 0.67 seconds. Each tile plays
	/// the block sound when it finishes.
	/// </summary>
	public IEnumerator EffectAppear(Vector3 position, float scale, float timeBegin, bool isLast)
	{
		transform.localPosition = position;
		Vector2 currentScale = Vector2.zero;
		transform.localScale = currentScale;
		yield return new WaitForSeconds(timeBegin);
		while (currentScale.x < scale)
		{
			yield return new WaitForSeconds(Time.deltaTime);
			currentScale.x += Time.deltaTime * 1.5f;
			currentScale.y = currentScale.x;
			// Clamps the last step so the scale never overshoots the target.
			if (currentScale.x > scale)
			{
				currentScale.x = currentScale.y = scale;
			}
			transform.localScale = currentScale;
		}
		Controller.main.SoundBlockMove();
		if (isLast)
		{
			// Only the tile flagged isLast starts the game, so it should be the one with the
			// largest timeBegin.
			GameController.main.Begin();
		}
	}
}
