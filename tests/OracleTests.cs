using APoM;
using UnityEngine;
using Xunit;

public class OracleTests
{
    [Fact]
    public void NewGamePlaysTheIntroUntilTheIntroductionStarts()
    {
        ExampleScene scene = TestScene.New(false);
        // A walk state left before the greeting does not end the wait for it.
        ExampleScene.ExitState(new OracleWalkState(), scene.guideAnimator);
        Scene.Step();
        Assert.Equal(PlayerMovementController.MovementMode.Locked, PlayerMovementController.movementMode);
        Assert.False(scene.hud.gameObject.activeSelf);
        Assert.True(scene.guideAnimator.GetBool("greeting"));

        // Yaw is read at two points, 0.7 s and then 1.3 s into the run: the player must not have
        // turned by the first and must have reached 33.69 degrees by the second.
        ExampleScene.Run(0.7f);
        Assert.Equal(0f, TestScene.Yaw(scene.player));
        ExampleScene.Run(0.6f);
        Assert.Equal(33.69f, TestScene.Yaw(scene.player), 1);
        Assert.False(scene.guide.IsWalking);

        ExampleScene.ExitState(new OracleGreetingsState(), scene.guideAnimator);
        Scene.Step();
        Assert.True(scene.guide.IsWalking);
        scene.Walk(new[] { scene.walkToPlayerWP });
        // Arriving at the waypoint is not enough to start the conversation; it begins only after
        // the walk state exits at the next step, together with the HUD turning on.
        Assert.Null(StoryManager.Instance.LastConversationStarted);

        ExampleScene.ExitState(new OracleWalkState(), scene.guideAnimator);
        Scene.Step();
        Assert.Equal("Introduction", StoryManager.Instance.LastConversationStarted);
        Assert.True(scene.hud.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(5f, 45f)]
    [InlineData(-5f, 315f)]
    public void GuideTurnsTheShorterWayToEachWaypointAndCallsBackAtTheEnd(float x, float heading)
    {
        ExampleScene scene = TestScene.New(true);
        // With the guide at the origin facing +z, the expected heading depends only on the
        // waypoint's x.
        scene.guide.transform.position = Vector3.zero;
        scene.guide.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Transform first = scene.walkToPlayerWP;
        first.position = new Vector3(x, 0f, 5f);
        bool done = false;
        scene.guide.FollowWayPoints(1f, new[] { first, scene.waypoints.HomeWP }, () => done = true);
        ExampleScene.Run(4f);
        // For x = 5, z = 5 the heading is 45 degrees; for x = -5 it is -45, which reads as 315
        // because Quaternion.Euler wraps yaw into 0 to 360.
        Assert.Equal(heading, TestScene.Yaw(scene.guide), 0);
        Assert.True(scene.guide.IsWalking);

        scene.ArriveAt(first);
        // Reaching the first of two waypoints must not fire the callback; it fires only once the
        // last one is reached, and walking stops then.
        Assert.False(done);
        scene.Walk(new[] { scene.waypoints.HomeWP });
        Assert.True(done);
        Assert.False(scene.guide.IsWalking);
    }
}
