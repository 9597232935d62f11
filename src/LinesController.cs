/*
 * Colours the dotted paths on the level map from LevelsMap's highest reached level. Each child of
 * a lines entry must carry a SpriteRenderer, which receives spriteDot when reached and
 * spriteDotGrey when not.
 */
using UnityEngine;

public class LinesController : MonoBehaviour
{
	[SerializeField] private Transform[] lines;
	[SerializeField] private Sprite spriteDot;
	[SerializeField] private Sprite spriteDotGrey;

	public void UpdateLines()
    {
		DrawLines(LevelsMap._instance.LevelHighest);
	}

	private void DrawLines(int currentLevel)
	{
		// At level 1 or below no path is reached, so every dot is greyed.
		if (currentLevel <= 1)
		{
			for(int i = 0; i < lines.Length; i++)
			{
				for(int j = 0; j < lines[i].childCount; j++)
				{
					lines[i].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDotGrey;
				}
			}
			return;
		}

		if (currentLevel >= LevelsMap.LEVEL_COUNT)
		{
			for (int i = 0; i < lines.Length; i++)
			{
				for (int j = 0; j < lines[i].childCount; j++)
				{
					lines[i].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDot;
				}
			}
			return;
		}

		// Level i uses lines[i-2]. For example, currentLevel 3 lights lines[0] and lines[1], and
		// the next loop greys lines[2] through lines[LEVEL_COUNT-2], so lines needs at least
		// LEVEL_COUNT-1 entries.
		for( int i = 2; i <= currentLevel; i++)
		{
			for (int j = 0; j < lines[i - 2].childCount; j++)
			{
				lines[i - 2].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDot;
			}
		}

		for(int i = currentLevel + 1; i <= LevelsMap.LEVEL_COUNT; i++)
        {
			for (int j = 0; j < lines[i - 2].childCount; j++)
			{
				lines[i - 2].GetChild(j).GetComponent<SpriteRenderer>().sprite = spriteDotGrey;
			}
		}
	}
}
