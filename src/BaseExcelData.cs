/*
 * Provides a ScriptableObject base for the data tables; Init is an empty virtual hook.
 */
using UnityEngine;

public class BaseExcelData : ScriptableObject
{		
	public virtual void Init()
	{
	}
}
