/*
 * Lazily finds or creates a single HackingInspector component, kept across scene loads, and shows
 * a localized warning popup when Messenger is called.
 */
using UnityEngine;

public class HackingInspector : MonoBehaviour
{
    private static HackingInspector m_Instance = null;
    public HackingInspector ()
    {

        }

    public static HackingInspector Instance
    {
        get {
            if (null == m_Instance) {
                // Reuses an instance that is already in the scene before creating a new object.
                m_Instance = FindObjectOfType (typeof(HackingInspector)) as HackingInspector;
				
                if (null == m_Instance) {											
                    GameObject gameObject = new GameObject ("HackingInspector");
										
                    // Keeps the created object alive across scene changes.
                    DontDestroyOnLoad (gameObject);
                    m_Instance = gameObject.AddComponent<HackingInspector>();
                }									
            }
			return m_Instance;
        }
    }
	
	public void Init ()
    {

        }
	
	public void Messenger (string message)
    {
		MessageBoxManager.Instance.PlayOkPopup (Localization.instance.Get("MessageBox_HackingWarningMessage"));
    }
}
