/*
 * SetNum takes the lowest digit with num % 10, then divides by 10 for each sprite. For example,
 * 1234 on three sprites shows 234, and the higher digits are dropped.
 */
using UnityEngine;

/// <summary>
/// 数字をスプライトで表示する。桁のスプライトは下の桁から並べ、上の桁の 0 も表示する（205 → 2:05、1 → 001）。
/// </summary>
public class NumberCounter : MonoBehaviour
{
	[SerializeField] tk2dSprite[] digitSprites;				//!< 各桁（[0] が一の位）
	[SerializeField] string spriteNamePrefix = "num_d_";	//!< 数字スプライト名（"num_d_0"～"num_d_9"）

	public void SetNum(int num)
	{
		for(int i = 0; i < digitSprites.Length; i++)
		{
			digitSprites[i].SetSprite(spriteNamePrefix + (num % 10));
			num /= 10;
		}
	}
}
