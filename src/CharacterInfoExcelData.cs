/*
 * Holds a serialized array of per-character tuning values. CreateCharacterInfoArry rebuilds the
 * array with defaults, and SetCharacterInfoArry fills it slot by slot. Each CharacterInfo can copy
 * another, add power-up bonuses, and be multiplied field by field by a second CharacterInfo used
 * as a set of factors.
 */
using UnityEngine;

public class CharacterInfoExcelData : BaseExcelData
{		
	/// <summary>
	/// Filled by CreateCharacterInfoArry and SetCharacterInfoArry, read through CharacterDataArry.
	/// </summary>
	[SerializeField]
	private CharacterInfo[] characterInfoArry;

	public CharacterInfo[] CharacterDataArry
	{
		get{ return characterInfoArry; }		
	}

	[System.Serializable]
	public class CharacterInfo
	{
		
		[SerializeField]
		public float _BlockSizeX = 0.5f;	//1
		
		[SerializeField]
		public float _BlockSizeY = 0.75f;	//2
		
		[SerializeField]
		public float _BlockSizeZ = 0.5f;	//3
		
		[SerializeField]
		public float _ReceiveHeight = 1.5f;	//4
		
		[SerializeField]
		public float _ReceiveRadius = 1.5f;	//5
		
		[SerializeField]
		public float _ReceiveDiveHeight = 1.0f;//	6
		
		[SerializeField]
		public float _ReceiveDiveRadius = 2.0f;//	7
		
		[SerializeField]
		public float _TossHeight = 1.5f;//	8
		
		[SerializeField]
		public float _TossRadius = 0.7f;	//9
		
		[SerializeField]
		public float _JumpHeight = 1.0f;//	10
		
		[SerializeField]
		public float _AdjustAttackTiming = 1.0f;//	11
		
		[SerializeField]
		public float _MoveSpeed = 1.2f;//	12
		
		
		
		
		[SerializeField]
		public float _ReflexB = 1.0f;//	14
		
		[SerializeField]
		public float _ReflexR = 1.0f;//	15
		
		[SerializeField]
		public float _ReflexDR = 1.0f;//	16
		
		[SerializeField]
		public float _ReflexT = 1.0f;//	17
		
		[SerializeField]
		public float _ReflexA = 1.0f;//	18
		
		[SerializeField]
		public float[] _AttackFlowHeight = new float[] {5.0f, 7.0f, 0.0f, 0.0f, 5.0f};
		
		[SerializeField]
		public float[] _AttackRandHeight = new float[5];
		
		[SerializeField]
		public float _SumParameter = 1.0f;//	24
		
		/// <summary>
		/// Copies values into this object's existing arrays element by element, so copy's arrays
		/// must hold at least _AttackFlowHeight.Length entries (5 by default).
		/// </summary>
		public void CopyData(CharacterInfo copy)
		{
			_BlockSizeX = copy._BlockSizeX ;	//1
			
			_BlockSizeY = copy._BlockSizeY ;	//2
			
			_BlockSizeZ = copy._BlockSizeZ ;	//3
			
			_ReceiveHeight = copy._ReceiveHeight ;	//4
			
			_ReceiveRadius = copy._ReceiveRadius ;	//5
			
			_ReceiveDiveHeight = copy._ReceiveDiveHeight ;//	6
			
			_ReceiveDiveRadius = copy._ReceiveDiveRadius ;//	7
			
			_TossHeight = copy._TossHeight ;//	8
			
			_TossRadius = copy._TossRadius ;	//9
			
			_JumpHeight = copy._JumpHeight ;//	10
			
			_AdjustAttackTiming = copy._AdjustAttackTiming ;//	11
			
			_MoveSpeed = copy._MoveSpeed ;//	12
			
			
			
			
			_ReflexB = copy._ReflexB ;//	14
			
			_ReflexR = copy._ReflexR ;//	15
			
			_ReflexDR = copy._ReflexDR ;//	16
			
			_ReflexT = copy._ReflexT ;//	17
			
			_ReflexA = copy._ReflexA ;//	18

			for(int i = 0; i < _AttackFlowHeight.Length; i++)
			{
				_AttackFlowHeight[i] = copy._AttackFlowHeight[i];
				_AttackRandHeight[i] = copy._AttackRandHeight[i];
			}
			_SumParameter = copy._SumParameter ;//	24
		}

		/// <summary>
		/// parameter needs at least three entries. Entry 1 widens the three reach radii by 0.001
		/// per point, entry 2 adds 0.03 per point to move speed, and entry 0 raises
		/// _AttackFlowHeight[2] by 0.03 per point. Example: {10, 50, 20} adds 0.05 to each radius,
		/// 0.6 to speed and 0.3 to that height.
		/// </summary>
		public void SetPowerUp(float[] parameter)
		{
			_ReceiveRadius += 0.001f * parameter[1];
			_ReceiveDiveRadius += 0.001f * parameter[1];
			_TossRadius += 0.001f * parameter[1];
			
			_MoveSpeed += 0.03f * parameter[2];
			
			_AttackFlowHeight[2] += 0.03f * parameter[0];
		}
		/// <summary>
		/// Block sizes, reflex values, _AttackRandHeight and _SumParameter are left as they are.
		/// Example: a _MoveSpeed of 1.2 times a factor of 1.5 gives 1.8; calling this after
		/// SetPowerUp also multiplies the bonus.
		/// </summary>
		public void MultiplyScale(CharacterInfo scale)
		{
			_ReceiveHeight *= scale._ReceiveHeight;
			
			_ReceiveRadius *= scale._ReceiveRadius;
			
			_ReceiveDiveHeight *= scale._ReceiveDiveHeight;
			
			_ReceiveDiveRadius *= scale._ReceiveDiveRadius;
			
			_TossHeight *= scale._TossHeight;
			
			_TossRadius *= scale._TossRadius;
			
			_JumpHeight *= scale._JumpHeight;
			
			_AdjustAttackTiming *= scale._AdjustAttackTiming;
			
			_MoveSpeed *= scale._MoveSpeed;
			
			for(int i = 0; i < _AttackFlowHeight.Length; i++)
			{
				_AttackFlowHeight[i] *= scale._AttackFlowHeight[i];
			}
		}
	}	
	public void CreateCharacterInfoArry(int count)
	{
		// Replaces any earlier array, so slots set before are lost; a count of 0 gives an empty
		// array.
		characterInfoArry = new CharacterInfo[count];

		for(int i = 0; i < count; i++)
		{
			characterInfoArry[i] = new CharacterInfo();
		}
		Debug.Log("bbb " + count);
	}
	public void SetCharacterInfoArry(CharacterInfo data,  int index)
	{
		Debug.Log("AAA "+ index);
		// Stores the reference, not a copy, so later edits to data show up here. index must be below
		// the count last passed to CreateCharacterInfoArry.
		characterInfoArry[index] = data;
	}
}
