using UnityEngine;

/// <summary>
/// The billing popup that the shops hold; no shop opens it in this version.
/// </summary>
public class UIPopupPanelZalvanor : UIPopupPanel
{
}
