using APoM;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void TouchMovesThePlayerTowardItAndReleaseStopsIt()
    {
        ExampleScene scene = TestScene.New(true);
        scene.Land(scene.jetty);
        scene.Touch(new Vector3(3f, 0f, 3f));
        scene.RunPlayer(1f);

        Assert.Equal(45f, TestScene.Yaw(scene.player), 0);
        Assert.True(scene.playerAnimator.GetBool("isMoving"));
        Assert.True(scene.playerAnimator.GetFloat("ForwardVelocity") > 0.5f);
        Assert.True(scene.playerAnimator.applyRootMotion);
        // Both x and z above 0.3 show diagonal travel, matching the 45-degree facing asserted
        // above.
        Assert.True(scene.body.velocity.x > 0.3f && scene.body.velocity.z > 0.3f);
        // The capsule's material is expected to be the zero-friction one while moving and to
        // switch to the max-friction one once the touch is released.
        Assert.Same(scene.zeroFriction, scene.capsule.material);

        Input.SetMouseButton(false);
        scene.RunPlayer(0.1f);
        Assert.False(scene.player.IsMoving());
        Assert.Same(scene.maxFriction, scene.capsule.material);
    }

    [Fact]
    public void MoveIsClampedAndScaledToShortScreens()
    {
        ExampleScene scene = TestScene.New(true, 384);
        scene.Touch(new Vector3(3f, 0f, 100f));
        Scene.Step();

        Assert.Equal("(0.46, 0.00, 1.00)", scene.player.GetComponent<ThirdPersonUserControl>().MoveVec.ToString());
    }

    [Fact]
    public void NoMoveWhenLockedOrWhenTheTouchBeganOverTheUI()
    {
        ExampleScene scene = TestScene.New(true);
        scene.player.SetControlsEnabled(false);
        scene.Touch(new Vector3(3f, 0f, 3f));
        scene.RunPlayer(0.2f);
        Assert.False(scene.playerAnimator.GetBool("isMoving"));
        // A yaw of 0 after 0.2 s shows that locked controls also stop turning, not just the
        // isMoving flag.
        Assert.Equal(0f, TestScene.Yaw(scene.player));

        Input.SetMouseButton(false);
        scene.player.SetControlsEnabled(true);
        EventSystem ui = new GameObject("EventSystem").AddComponent<EventSystem>();
        ui.pointerOverUI = true;
        Scene.Step();
        scene.Touch(new Vector3(3f, 0f, 3f));
        Scene.Step();
        // The UI flag is cleared before running, yet MoveVec must stay zero. So the touch is
        // expected to be judged by where it began, not frame by frame.
        ui.pointerOverUI = false;
        scene.RunPlayer(0.2f);
        Assert.Equal(Vector3.zero, scene.player.GetComponent<ThirdPersonUserControl>().MoveVec);
    }

    [Fact]
    public void LeavingTheLastGroundUngroundsAndAirborneMoveAddsGravity()
    {
        ExampleScene scene = TestScene.New(true);
        scene.Land(scene.jetty);
        scene.Land(scene.terrain);
        scene.player.gameObject.SendMessage("OnCollisionExit", new Collision(scene.jetty));
        // Leaving one of two grounds keeps root motion on. Only leaving the last one turns it off.
        Assert.True(scene.playerAnimator.applyRootMotion);
        scene.player.gameObject.SendMessage("OnCollisionExit", new Collision(scene.terrain));
        Assert.False(scene.playerAnimator.applyRootMotion);

        float fallSpeed = scene.body.velocity.y;
        Scene.Step();
        // One default step is 0.02 s, so gravity of -9.81 lowers velocity.y by 9.81 × 0.02 =
        // 0.1962, checked to four decimals.
        Assert.Equal(fallSpeed - 9.81f * 0.02f, scene.body.velocity.y, 4);
    }
}
