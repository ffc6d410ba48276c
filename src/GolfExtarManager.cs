using UnityEngine;

public class GolfExtarManager : MonoBehaviour
{
	private void Start ()
    {
	    
	}
	
	void Update ()
    {
	
	}

    /// <summary>
    /// Reveals one more crowd group, in a crowd class picked at random among the children.
    /// </summary>
    public void AddExtra()
    {
        GolfExtraClass[] extraClass = GetComponentsInChildren<GolfExtraClass>();
        if (extraClass.Length > 0)
        {
            extraClass[Random.Range(0, extraClass.Length)].Show(true);
        }
    }

    public void SettingState(GolfDefine.EExtraState _State)
    {
        GolfExtraClass[] extraClass = GetComponentsInChildren<GolfExtraClass>();
        for (int i = 0; i < extraClass.Length; i++)
        {
            extraClass[i].SettingState(_State);
        }
    }
}
