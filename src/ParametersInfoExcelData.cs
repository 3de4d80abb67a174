/*
 * Holds a serialized table of attack, speed and defence values per entry, each defaulting to 5.
 * CreateParametersInfoArry resets the array to count default entries. SetParametersInfoArry stores
 * a given object by reference at an index that must be below that count.
 */
using UnityEngine;

public class ParametersInfoExcelData : BaseExcelData
{		
	[SerializeField]
	private ParametersInfo[] parametersInfoArry;

	public ParametersInfo[] ParmetersDataArry
	{
		get{ return parametersInfoArry; }		
	}

	[System.Serializable]
	public class ParametersInfo
	{
		
		[SerializeField]
		public float _Attack = 5.0f;	//1
		
		[SerializeField]
		public float _Speed = 5.0f;	//2
		
		[SerializeField]
		public float _Defence = 5.0f;//	3

		public void CopyData(ParametersInfo copy)
		{
			_Attack = copy._Attack;
			_Speed = copy._Speed;
			_Defence = copy._Defence;
		}
	}	
	public void CreateParametersInfoArry(int count)
	{
		parametersInfoArry = new ParametersInfo[count];
	
		for(int i = 0; i < count; i++)
		{
			parametersInfoArry[i] = new ParametersInfo();
		}
	}
	public void SetParametersInfoArry(ParametersInfo data,  int num)
	{
		parametersInfoArry[num] = data;
	}
}
