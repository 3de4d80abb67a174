/*
 * Holds a serialized table of tournament entries, each with a rank and two-element opponent and
 * difficulty arrays. CreateTournamentInfoArry builds the table, and SetTournamentInfoArry fills it
 * by reference at an index below that count.
 */
using UnityEngine;

public class TournamentInfoExcelData : BaseExcelData
{		
	[SerializeField]
	private TournamentInfo[] tournamentInfoArry;

	public TournamentInfo[] TournamentDataArry
	{
		get{ return tournamentInfoArry; }		
	}

	[System.Serializable]
	public class TournamentInfo
	{
		
		[SerializeField]
		public int _Rank;	//1
		
		[SerializeField]
		public int[] _Opponent = new int[2];	//2
		
		[SerializeField]
		public int[] _Difficulty = new int[2];//	3

		/// <summary>
		/// Copies into the existing two-slot arrays, so copy's arrays need at least two entries
		/// each; any extra entries are ignored.
		/// </summary>
		public void CopyData(TournamentInfo copy)
		{
			for(int i = 0; i < _Opponent.Length; i++)
			{
				_Opponent[i] = copy._Opponent[i];
			}
			for(int i = 0; i < _Difficulty.Length; i++)
			{
				_Difficulty[i] = copy._Difficulty[i];
			}
			_Rank = copy._Rank;
		}
	}	
	public void CreateTournamentInfoArry(int count)
	{
		tournamentInfoArry = new TournamentInfo[count];
	
		for(int i = 0; i < count; i++)
		{
			tournamentInfoArry[i] = new TournamentInfo();
		}
	}
	public void SetTournamentInfoArry(TournamentInfo data,  int num)
	{
		tournamentInfoArry[num] = data;
	}
}
