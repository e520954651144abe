/*
 * Plays the opening of a new game in order against the built scene and prints what each stage
 * leaves behind. The first step wakes the components, so the conversation handler is attached only
 * after it, once StoryManager.Instance exists, and before the next step, so a conversation started
 * then is printed. It then runs the guide's intro states, ends the conversation and walks the
 * guide home. After that it touches the ground to move the player, taps the net spot, and fires a
 * footstep.
 */
using System;
using APoM;
using UnityEngine;

/// <summary>
/// The start: a new game's intro, the Introduction and the guide's walk home, then a touch that
/// moves the player, a tap that uses a tool, and a footstep.
/// </summary>
public static class Program
{
    public static void Main()
    {
        ExampleScene scene = ExampleScene.Build();
        Scene.Step();
        StoryManager.Instance.OnConversationStart += lines =>
        {
            Console.WriteLine("Conversation " + StoryManager.Instance.LastConversationStarted + ":");
            foreach (ConversationLine line in lines)
            {
                Console.WriteLine("  " + line.Character + ": " + line.Text);
            }
        };

        Scene.Step();
        Console.WriteLine("Intro: controls " + PlayerMovementController.movementMode + ", HUD shown " + scene.hud.gameObject.activeSelf + ", greeting " + scene.guideAnimator.GetBool("greeting"));
        ExampleScene.Run(1.5f);
        Console.WriteLine("Intro: the player faces the guide, heading " + scene.player.transform.rotation.eulerAngles.y);
        // New behaviour instances stand in for the animator's states, whose exit the script
        // reports to the guide.
        ExampleScene.ExitState(new OracleGreetingsState(), scene.guideAnimator);
        Scene.Step();
        Console.WriteLine("Intro: the guide walks to the player");
        scene.Walk(new[] { scene.walkToPlayerWP });
        ExampleScene.ExitState(new OracleWalkState(), scene.guideAnimator);
        ExampleScene.Run(0.6f);
        Console.WriteLine("The guide talks " + scene.guide.IsTalking + ", heading " + scene.guide.transform.rotation.eulerAngles.y + "; HUD shown " + scene.hud.gameObject.activeSelf);

        // This raises OnConversationEnd as the dialogue box would after the last line.
        StoryManager.Instance.EndConversation();
        Console.WriteLine("Conversation ends: controls " + PlayerMovementController.movementMode + "; the guide walks home");
        scene.Walk(scene.waypoints.FromLandingZoneToHomeTrack);
        Console.WriteLine("The guide is home at " + scene.guide.transform.position + ", $arrivedAtHut = " + StoryManager.DAO.variables["$arrivedAtHut"]);

        scene.Land(scene.jetty);
        scene.Touch(new Vector3(3f, 0f, 3f));
        scene.RunPlayer(1f);
        Console.WriteLine("Touch: the player turns to " + scene.player.transform.rotation.eulerAngles.y + " and moves at " + scene.body.velocity + " to " + scene.player.transform.position + " on " + scene.capsule.material.name);

        // The release is needed so the next Touch counts as a new press (Began) rather than a held
        // touch.
        Input.SetMouseButton(false);
        StoryManager.Instance.Inventory.Add(ItemType.Net);
        scene.Touch(scene.element.transform.position);
        Scene.Step();
        Console.WriteLine("Tap: trigger Net " + scene.playerAnimator.GetBool("Net") + ", controls " + PlayerMovementController.movementMode);
        // The state is entered directly with default state info, as the animator would enter the
        // show-tool state.
        new ShowToolState { _Tool = ItemType.Net }.OnStateEnter(scene.playerAnimator, new AnimatorStateInfo(), 0);
        Console.WriteLine("Show state: net shown " + scene.player._net.activeSelf);
        ExampleScene.ExitState(new HideToolState { _Tool = ItemType.Net }, scene.playerAnimator);
        Console.WriteLine("Hide state: net shown " + scene.player._net.activeSelf + ", controls " + PlayerMovementController.movementMode);

        // The player last landed on the jetty, whose surface is wood.
        scene.player.gameObject.SendMessage("OnFootstepCb");
        Console.WriteLine("Footstep: " + scene.audio.clip.name + " at pitch " + scene.audio.pitch.ToString("F2"));
    }
}
