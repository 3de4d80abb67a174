/*
 * Lays out rows of tk2d sprites so that each row is centred horizontally on its marker's local x.
 * SetAligned passes each serialized row and its marker to SetCenterAligned. That method first adds
 * up the widths of the sprites that count, then places them left to right from half that total
 * left of the marker.
 */
using UnityEngine;

public class StringSprite : MonoBehaviour
{
	[SerializeField]
	StringSpriteData[] stringSpriteData = null;

	public StringSprite()
	{
	}

	public void SetAligned()
	{
		foreach (StringSpriteData data in this.stringSpriteData)
		{
			this.SetCenterAligned(data.descriptionLine, data.descriptionLinePoint.localPosition);
		}
	}

	void SetCenterAligned(tk2dSprite[] target_sprite, Vector3 markPoint)
	{
		float pos_x = markPoint.x;
		float all_width = 0f;
		foreach (var sprite in target_sprite)
		{
			if (!sprite)
			{
				continue;
			}
			if (!sprite.gameObject.activeInHierarchy)
			{
				continue;
			}
			if (!sprite.gameObject.GetComponent<Renderer>().enabled)
			{
				continue;
			}
			all_width += sprite.GetBounds().size.x;
		}

		// Sprites that are null, inactive in the hierarchy or have a disabled renderer are skipped
		// in both passes, so they take no space and keep their position. For example, with widths
		// 2 and 4 and a marker at x 0, the total is 6 and the start is -3. The first centre goes
		// to -2, the second to 1, and y and z stay as they are.
		pos_x -= all_width / 2f;
		foreach (var sprite in target_sprite)
		{
			if (!sprite)
			{
				continue;
			}
			if (!sprite.gameObject.activeInHierarchy)
			{
				continue;
			}
			if (!sprite.gameObject.GetComponent<Renderer>().enabled)
			{
				continue;
			}
			sprite.gameObject.transform.localPosition = new Vector3(sprite.GetBounds().size.x / 2f + pos_x, sprite.gameObject.transform.localPosition.y, sprite.gameObject.transform.localPosition.z);
			pos_x += sprite.GetBounds().size.x;
		}
	}

	[System.Serializable]
	class StringSpriteData
	{
		[SerializeField]
		public tk2dSprite[] descriptionLine = null;
		[SerializeField]
		public Transform descriptionLinePoint = null;
	}
}
