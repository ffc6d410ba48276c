using UnityEngine;
using MiniJSON;

//빌드된 상태의 데이터 
public class GameBuildData
{
	//---------------------------------------------------------------
	//---------------------------------------------------------------
	public GameBuildData()
	{
		
	}
};
