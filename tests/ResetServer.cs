using System.Reflection;
using Xunit.Sdk;

[assembly: ResetServer]

/// <summary>
/// Each test meets a stand-in server as at its start: no account keeps what an earlier test did to it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Method)]
class ResetServer : BeforeAfterTestAttribute
{
	public override void Before(MethodInfo methodUnderTest)
	{
		TestGame.Server.State = new GameServer.ServerState();
	}
}
