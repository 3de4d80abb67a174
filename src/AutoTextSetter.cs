using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームに同梱したテキストファイル（Resources の TextAsset）の文章を UI.Text に入れる。
/// </summary>
public class AutoTextSetter : MonoBehaviour
{
	[SerializeField] Text[] texts;											//!< 文章を入れる Text（番号で指定）
	[SerializeField] string tournamentTextFileName = "Text/TournamentText";	//!< 大会の文章の表（1行1大会）
	[SerializeField] string characterTextFileName = "Text/CharacterText";		//!< キャラクターの文章の表（1行1キャラ）

	// ファイル一つの文章を texts[slot] に入れる
	public void LoadText(int slot, string fileName)
	{
		texts[slot].text = Resources.Load<TextAsset>(fileName).text;
	}

	// 表の id 行目、タブ区切りの kind 列目の文章を texts[0] に入れる。isCharacter が true ならキャラクター、false なら大会の表
	public void LoadText(int id, int kind, bool isCharacter)
	{
		string[] lines = Resources.Load<TextAsset>(isCharacter ? characterTextFileName : tournamentTextFileName).text.Split('\n');
		texts[0].text = lines[id].TrimEnd('\r').Split('\t')[kind];
	}
}
