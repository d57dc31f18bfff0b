/*
 * Fades the alpha of a group of sprites together, after an optional delay, and can swing between
 * clear and opaque when looping. OnReset sets the starting alpha from isHided, picks the opposite
 * target and pauses. Update counts down the delay, then advances a progress value from 0 to 1 over
 * time seconds and lerps each sprite toward the target.
 */
using UnityEngine;

public class FadeColorMultiObject : MonoBehaviour
{
	public SpriteRenderer[] array;
	public float time;
	public bool isPause = false;
	public float delay = 0f;
	public bool loop = false;
	public bool isHided = false;

	private bool isStart = false;
	private float delayTime = 0;
	private float countTime = 0f;
	private float aValue;


	void Start()
	{
		OnReset();
	}

	private void Update()
	{
		if (isPause) return;

		if (!isStart)
		{
			OnDelay();
		}
		else
		{
			// Each frame lerps from the sprite's current alpha, so the fade eases in and lands on
			// the target when the progress reaches 1.
			countTime += Time.deltaTime / time;
			for (int i = 0; i < array.Length; i++)
			{
				FadeTo(array[i]);
			}

			if (countTime >= 1f)
			{
				countTime = 0f;
				ChangeAValue();
			}
		}
	}

	void OnDelay()
	{
		delayTime += Time.deltaTime;
		if (delayTime >= delay)
		{
			delayTime = 0;
			isStart = true;
		}
	}

	void ChangeAValue()
	{
		if (!loop)
		{
			isPause = true;
			return;
		}
		if (aValue == 0)
			aValue = 1;
		else
			aValue = 0;
	}

	void FadeTo(SpriteRenderer mySprite)
	{
		float alpha = mySprite.color.a;
		// The colour is forced to white, so any tint on the sprites is replaced.
		Color c = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, countTime));
		mySprite.color = c;
	}

	public void OnReset()
	{
		delayTime = 0;
		// Leaves the fade paused; nothing here clears isPause, so the fade starts only once that
		// flag is cleared.
		isPause = true;
		isStart = false;
		countTime = 0;
		Color c ;

		if (isHided)
		{
			aValue = 1;
			c = new Color(1, 1, 1, 0);
		}
		else
		{
			aValue = 0;
			c = new Color(1, 1, 1, 1);
		}

		for (int i = 0; i < array.Length; i++)
		{
			array[i].color = c;
		}
	}
}
