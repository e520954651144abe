/*
 * Checks tool use, the tool show and hide animation states, idle variation, the NPC random
 * parameter and footstep audio on scenes from TestScene.New. Tests drive behaviour by touching
 * world positions, calling state-machine callbacks directly with handmade AnimatorStateInfo
 * values, and sending messages such as OnFootstepCb and OnCollisionExit to the player object.
 */
using System.Collections.Generic;
using APoM;
using UnityEngine;
using Xunit;

public class ToolTests
{
    [Fact]
    public void TapOnAnElementUsesItsToolOnlyWhileTheToolIsHeld()
    {
        ExampleScene scene = TestScene.New(true);
        // Without a Net in the inventory, touching the element must not start tool use.
        scene.Touch(scene.element.transform.position);
        Scene.Step();
        Assert.False(scene.player.IsUsingTool);

        // The button is released between touches so the second touch begins from an up state.
        Input.SetMouseButton(false);
        StoryManager.Instance.Inventory.Add(ItemType.Net);
        scene.Touch(scene.element.transform.position);
        ExampleScene.Run(1f);
        Assert.True(scene.playerAnimator.GetBool("Net"));
        Assert.True(scene.player.IsUsingTool);
        // A yaw of 270 means the player turned to face -x, toward the element, checked to one
        // decimal place.
        Assert.Equal(270f, TestScene.Yaw(scene.player), 1);
    }

    [Fact]
    public void ToolStatesShowAndHideTheToolAndUnlockAfterTheLastUse()
    {
        ExampleScene scene = TestScene.New(true);
        // Two tools are in use at once; controls stay Locked until the HideToolState of the last
        // tool, here the Candle, exits.
        scene.player.UseTool(ItemType.Hammer);
        scene.player.UseTool(ItemType.Candle);
        Assert.Equal(PlayerMovementController.MovementMode.Locked, PlayerMovementController.movementMode);
        new ShowToolState { _Tool = ItemType.Hammer }.OnStateEnter(scene.playerAnimator, new AnimatorStateInfo(), 0);
        Assert.True(scene.player._hammer.activeSelf);

        // StopUsingTool sets ToolEnd; hiding only the Hammer leaves controls Locked because the
        // Candle is still out.
        scene.player.StopUsingTool();
        Assert.True(scene.playerAnimator.GetBool("ToolEnd"));
        ExampleScene.ExitState(new HideToolState { _Tool = ItemType.Hammer }, scene.playerAnimator);
        Assert.False(scene.player._hammer.activeSelf);
        Assert.Equal(PlayerMovementController.MovementMode.Locked, PlayerMovementController.movementMode);
        ExampleScene.ExitState(new HideToolState { _Tool = ItemType.Candle }, scene.playerAnimator);
        Assert.Equal(PlayerMovementController.MovementMode.Hold, PlayerMovementController.movementMode);
    }

    [Fact]
    public void IdleVariationSkipsListedClipsAndWaitsForTheClipEnd()
    {
        ExampleScene scene = TestScene.New(true);
        // Clips 2 to 6 are skipped, so the expected pick is Idle_007; the updates at normalized
        // time 0.5, during a transition and while talking all leave it unset, so only a
        // near-finished clip outside a transition with no talk triggers it.
        IdleState idle = new IdleState { _skipIdleAnimIndex = new List<int> { 2, 3, 4, 5, 6 } };
        idle.OnStateUpdate(scene.guideAnimator, new AnimatorStateInfo { normalizedTime = 0.5f }, 0);
        scene.guideAnimator.inTransition = true;
        idle.OnStateUpdate(scene.guideAnimator, new AnimatorStateInfo { normalizedTime = 0.95f }, 0);
        scene.guideAnimator.inTransition = false;
        scene.guide.IsTalking = true;
        idle.OnStateUpdate(scene.guideAnimator, new AnimatorStateInfo { normalizedTime = 0.95f }, 0);
        Assert.False(scene.guideAnimator.GetBool("Idle_007"));

        scene.guide.IsTalking = false;
        idle.OnStateUpdate(scene.guideAnimator, new AnimatorStateInfo { normalizedTime = 0.95f }, 0);
        Assert.True(scene.guideAnimator.GetBool("Idle_007"));
    }

    [Fact]
    public void NpcSetsAFreshRandomParameterEachFrame()
    {
        ExampleScene scene = TestScene.New(true);
        // Each Step writes a new random value, so two consecutive reads must differ.
        float first = scene.guideAnimator.GetFloat("random");
        Scene.Step();
        Assert.NotEqual(first, scene.guideAnimator.GetFloat("random"));
    }

    [Fact]
    public void FootstepPlaysTheClipOfTheFirstGroundAtARandomPitch()
    {
        ExampleScene scene = TestScene.New(true);
        // Landing on the jetty and then the terrain leaves both underfoot; the first ground landed
        // on wins, giving the wood clip at a pitch between 0.9 and 1.1.
        scene.Land(scene.jetty);
        scene.Land(scene.terrain);
        scene.player.gameObject.SendMessage("OnFootstepCb");
        Assert.Equal("wood step", scene.audio.clip.name);
        Assert.InRange(scene.audio.pitch, 0.9f, 1.1f);
        Assert.True(scene.audio.isPlaying);

        // Leaving the jetty falls back to the terrain, whose clip depends on position: sand at the
        // start, grass at x = -5.
        scene.player.gameObject.SendMessage("OnCollisionExit", new Collision(scene.jetty));
        scene.player.gameObject.SendMessage("OnFootstepCb");
        Assert.Equal("sand step", scene.audio.clip.name);
        scene.player.transform.position = new Vector3(-5f, 0f, 0f);
        scene.player.gameObject.SendMessage("OnFootstepCb");
        Assert.Equal("grass step", scene.audio.clip.name);
    }

    [Fact]
    public void NoGroundOrGroundWithoutASurfaceIsSilent()
    {
        ExampleScene scene = TestScene.New(true);
        // With no ground a footstep plays nothing, and a Ground-tagged object carrying only a bare
        // Collider stays silent too, leaving the clip null.
        scene.player.gameObject.SendMessage("OnFootstepCb");
        GameObject rock = new GameObject("Rock") { tag = "Ground" };
        scene.Land(rock.AddComponent<Collider>());
        scene.player.gameObject.SendMessage("OnFootstepCb");
        Assert.Null(scene.audio.clip);
        Assert.False(scene.audio.isPlaying);
    }
}
