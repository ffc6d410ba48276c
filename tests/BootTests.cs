using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FacebookLoginReachesTheMainMenu()
	{
		TestGame.Start("Title", withServer: true);
		EngineHost.RunFor(5f);
		GameObject.Find("btnOk").SendMessage("OnClick");
		EngineHost.Frame();
		GameObject.Find("loginButton").SendMessage("OnClick");

		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Mainmenu", 30f));
		Assert.Equal("100000000000100", AccountManager.Instance.LoginInfo.UID);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
