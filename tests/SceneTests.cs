/*
 * Plays the Park scene and checks that ParkBall0 and skyObject both change between two samples a
 * second apart while the ball's animation is Fly. Within 7 s the ball must then turn Idle on one
 * of the Spot objects' positions, still active, with the engine counting no exceptions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
	[Fact]
	public void ParkBallsFlyBetweenWaypoints()
	{
		TestGame.Start("Park");
		GameObject ball = GameObject.Find("ParkBall0");
		GameObject sky = GameObject.Find("skyObject");
		Vector3[] spots = EngineHost.AllObjects.Where(o => o.name.StartsWith("Spot")).Select(o => o.transform.position).ToArray();

		EngineHost.RunFor(1f);
		Vector3 before = ball.transform.position;
		Quaternion skyBefore = sky.transform.rotation;
		EngineHost.RunFor(1f);

		Assert.NotEqual(before, ball.transform.position);
		Assert.NotEqual(skyBefore, sky.transform.rotation);
		Assert.Equal("Fly", ball.GetComponent<ParkAnimationControl>().CurrentAnimation());

		// A flight lasts at most 6 s, then the ball rests on a landing spot.
		EngineHost.RunUntil(() => ball.GetComponent<ParkAnimationControl>().CurrentAnimation() == "Idle", 7f);
		Assert.Contains(spots, s => Vector3.Distance(s, ball.transform.position) < 0.01f);
		Assert.True(ball.activeSelf);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
