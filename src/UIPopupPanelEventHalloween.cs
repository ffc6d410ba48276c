using UnityEngine;

/// <summary>
/// The Halloween event notice, shown when a purchase in pumpkins or candies is refused: the
/// pumpkins and candies the player has, or that the event is over.
/// </summary>
public class UIPopupPanelEventHalloween : UIPopupPanel
{
	public GameObject eventOn;
	public GameObject eventOff;

	public UILabel labelPumpkin;
	public UILabel labelCandy;

	public GameObject btnClose;

	private void Awake()
	{
		UIEventListener.Get(btnClose).onClick += OnClickFunction;
	}

	public void Init()
	{
		bool isHalloween = AccountManager.Instance.GetIsHalloween();
		eventOn.SetActive(isHalloween);
		eventOff.SetActive(!isHalloween);

		labelPumpkin.text = Localization.instance.Get("Number", AccountManager.Instance.GetPumpkinCount());
		labelCandy.text = Localization.instance.Get("Number", AccountManager.Instance.GetCandyCount());
	}

	protected override void OnUpdate()
	{
		if (InputHelper.IsPressedBackButton && UIPopupPanelManager.IsOutPopup(this))
		{
			Out();
		}
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnClose)
		{
			Out();
		}
	}
}
