/*
 * Rolls a random wind for a match: a direction built from whole-number axis values and a force
 * level between a floor and the configured cap, scaled into a force value. Callers read the result
 * through getters, and clearDirection zeroes the direction.
 */
using UnityEngine;

public class Wind {

	private float force;
	private WindForce currentWindForce;
	private WindForce maxWindForce;
	private Vector2 direction = new Vector2();
	private float forceFactor = 12.0f;

	public Wind()
	{
		maxWindForce = GameManager.getSingleton().getGameSetting().getMaxWindForce();
	}

	public void initialWind()
	{
		// The cap is read on each roll, so every match uses its own settings.
		maxWindForce = GameManager.getSingleton().getGameSetting().getMaxWindForce();
		int x = GameUtility.getRandomIntValue(1,-1);
		int y = GameUtility.getRandomIntValue(1,-1);
		direction = new Vector2(x,y);

		// In the tutorial the lowest level is 1, so the wind is never calm.
		if (TutorialManager.isEnableTutorial())
		{
			currentWindForce = (WindForce)GameUtility.randomInclusiveMinMax(1, (int)maxWindForce);
		}
		else
		{
			currentWindForce = (WindForce)GameUtility.randomInclusiveMinMax(0, (int)maxWindForce);
		}

		// Each level adds 12, so level 2 gives a force of 24.
		force = ((int)currentWindForce) * forceFactor;

		// A zero direction rolls everything again, so a returned wind always has a nonzero
		// direction.
		if (direction.x == 0.0f && direction.y == 0.0f)
		{
			initialWind();
		}
	}

	public Vector2 getDirection()
	{
		return direction;
	}

	public float getForce()
	{
		return force;
	}

	public WindForce getCurrentWindForce()
	{
		return currentWindForce;
	}

	public int getForcePercentage()
	{
		return (int)force;
	}

	public void clearDirection()
	{
		direction = new Vector2(0, 0);
	}
}
