/*
 * Scrolls the level list with vertical drags. The first Slider to start runs SlideRoot, which
 * alone writes the shared currentRootPositionY. Every Slider places itself each frame at that root
 * offset plus its own starting y, and squashes as it rises above 284.
 */
using System.Collections;
using UnityEngine;

public class Slider : MonoBehaviour
{
	private float currentWithRootPositionY;

	public static float currentRootPositionY;

	public static Slider isActive;

	private Vector2 position;

	private Vector2 scale;

	private float roomToTop;

	public static bool onMove;

	private void Start()
	{
		currentWithRootPositionY = transform.localPosition.y;
		if (!isActive)
		{
			isActive = this;
			StartCoroutine(SlideRoot());
		}
		position = transform.localPosition;
		scale = transform.localScale;
	}

	private void Update()
	{
		position.y = currentRootPositionY + currentWithRootPositionY;
		if (position.y < 284f)
		{
			scale.y = 1f;
			transform.localScale = scale;
			transform.localPosition = position;
			return;
		}
		// Above 284, the height shrinks linearly to zero at 476 while the row stays pinned near
		// 284. For example, a raw y of 380 leaves 96 units of room, giving a scale of 0.5 and a
		// position of 284 + 48 = 332.
		roomToTop = 476f - position.y;
		if (roomToTop > 0f)
		{
			scale.y = roomToTop / 192f;
			transform.localScale = scale;
		}
		else
		{
			scale.y = 0f;
			transform.localScale = scale;
		}
		position.y = 284f + 96f * (1f - scale.y);
		transform.localPosition = position;
	}

	private IEnumerator SlideRoot()
	{
		float speed = 0f;
		float firstY = 0f;
		float firstRootY = 0f;
		float targetY = 0f;
		bool first = true;
		while (this)
		{
			if (Input.GetMouseButton(0))
			{
				if (first)
				{
					first = false;
					firstY = Input.mousePosition.y;
					firstRootY = currentRootPositionY - firstY;
					onMove = false;
				}
				// While the button is held, firstY chases the pointer at four times the gap per
				// second. onMove turns true once the gap passes 50 pixels and stays true until the
				// next press.
				speed = Input.mousePosition.y - firstY;
				firstY += Time.deltaTime * speed * 4f;
				currentRootPositionY = firstY + firstRootY;
				if (!onMove)
				{
					if (speed > 50f || speed < -50f)
					{
						onMove = true;
					}
					else
					{
						onMove = false;
					}
				}
			}
			else
			{
				if (!first)
				{
					first = true;
					targetY = Input.mousePosition.y;
					speed = targetY - firstY;
				}
				// After release, if the root sits above or below zero, a small remaining glide
				// decays by 0.01 each step. Otherwise the root springs back toward zero by 8 times
				// its offset per second.
				if (currentRootPositionY > 0f)
				{
					if (speed > 1f)
					{
						speed *= 0.01f;
						firstY += Time.deltaTime * speed * 4f;
						currentRootPositionY = firstY + firstRootY;
					}
					else
					{
						currentRootPositionY += (0f - currentRootPositionY) * 8f * Time.deltaTime;
					}
				}
				else if (currentRootPositionY < 0f)
				{
					if (speed < -1f)
					{
						speed *= 0.01f;
						firstY += Time.deltaTime * speed * 4f;
						currentRootPositionY = firstY + firstRootY;
					}
					else
					{
						currentRootPositionY += (0f - currentRootPositionY) * 8f * Time.deltaTime;
					}
				}
				else
				{
					speed = targetY - firstY;
					firstY += Time.deltaTime * speed * 4f;
					currentRootPositionY = firstY + firstRootY;
				}
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}
}
