/*
 * Resets the engine and the game statics the tests read, builds the example scene, sets the screen
 * height and steps the scene once before returning it.
 */
using APoM;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene on a cleared engine and fresh game statics.</summary>
public static class TestScene
{
    public static ExampleScene New(bool introComplete, int screenHeight = 768)
    {
        // The resets come before Build, so the scene's first Step runs against the requested intro
        // flag, Hold mode, cleared cheats and no fireflies.
        Scene.Clear();
        StoryManager.DAO = new StoryProgressDAO { isIntroComplete = introComplete };
        PlayerMovementController.movementMode = PlayerMovementController.MovementMode.Hold;
        Cheats.ForceAllStories = Cheats.ForceAllCrystals = Cheats.ForceAllFireflies = Cheats.ForceTools = Cheats.ForceMapPins = false;
        Firefly.AllFireflies.Clear();
        ExampleScene scene = ExampleScene.Build();
        // Set before the first Step so start-up code sees the chosen height.
        Screen.height = screenHeight;
        Scene.Step();
        return scene;
    }

    public static float Yaw(Component component)
    {
        // Unity reports Euler angles in 0 to 360, so facing -x reads as 270, not -90.
        return component.transform.rotation.eulerAngles.y;
    }
}
