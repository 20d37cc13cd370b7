using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OrbsMenuTests
{
    static Transform Start()
    {
        Play.Start("Orbs");
        return Play.Find("Player").transform;
    }

    [Fact]
    public void WalkSprintJumpWhenGroundedLookAndFreezeWhilePaused()
    {
        Transform player = Start();
        FloorMoving platform = Play.Find<FloorMoving>("Platform");
        Assert.True(platform.direction);
        Input.SetAxis("Vertical", 1);
        World.Run(0.1f);
        float walked = player.position.z;
        Input.HoldKey(KeyCode.LeftShift, true);
        World.Run(0.1f);
        // Sprinting covers 1.7 times the walking distance over the same 0.1 s.
        Assert.Equal(walked * 1.7f, player.position.z - walked, 3);
        Input.SetAxis("Vertical", 0);
        Input.PressKey(KeyCode.Space);
        World.Run(0.2f);
        Rigidbody body = player.GetComponent<Rigidbody>();
        float rising = body.velocity.y;
        // A second Space while airborne adds no lift; jumps need ground.
        Input.PressKey(KeyCode.Space);
        World.Step();
        Assert.True(body.velocity.y < rising);
        Input.SetAxis("Mouse X", 1);
        // A large Mouse Y drives the camera pitch to its 85° limit.
        Input.SetAxis("Mouse Y", 100);
        World.Run(0.5f);
        Assert.NotEqual(0, player.rotation.y, 3);
        Assert.Equal((Quaternion.Euler(85, 0, 0) * Vector3.up).z, (Play.Find("CameraBase").transform.localRotation * Vector3.up).z, 4);
        GameManager.Instance.gamePaused = true;
        Input.SetAxis("Horizontal", 1);
        Vector3 paused = player.position;
        // While gamePaused, movement input is ignored.
        World.Run(0.5f);
        Assert.Equal(paused.x, player.position.x, 4);
        Assert.False(platform.direction);
    }

    [Fact]
    public void TwoOrbsThenSceneTwoLoadsTwoSecondsLater()
    {
        Transform player = Start();
        World.Run(0.5f);
        Transform glow = Play.Find("Orb2Glow").transform;
        Assert.True(glow.position.y > 1);
        World.Run(1);
        float top = glow.position.y;
        World.Run(1.5f);
        // The glow rises above 1, then drops more than 2 below its top within 1.5 s.
        Assert.True(glow.position.y < top - 2);
        player.position = new Vector3(0, 0, 6);
        World.Step();
        Assert.Null(Play.Find("Orb1"));
        Assert.True(Play.Find("PickedUp1").activeSelf);
        player.position = new Vector3(-4, 0, 6);
        World.Step();
        Assert.True(Play.Find("PickedUp2").activeSelf);
        // After the second orb the scene stays Orbs at 1.9 s and becomes 2DClock by 2.1 s.
        World.Run(1.9f);
        Assert.Equal("Orbs", SceneManager.GetActiveScene().name);
        World.Run(0.2f);
        Assert.Equal("2DClock", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ObjectivePausesUntilResumeAndTheHintShowsOnEntry()
    {
        Transform player = Start();
        player.position = new Vector3(0, 0, 3);
        World.Step();
        Assert.True(Play.Find("MoveHint").activeSelf);
        // z = 3 shows MoveHint. z = -3.3 opens the objective, pauses and shows the cursor; Resume
        // undoes all three and locks the cursor.
        player.position = new Vector3(0, 0, -3.3f);
        World.Step();
        Assert.True(Play.Find("ObjectiveImage").activeSelf);
        Assert.True(GameManager.Instance.gamePaused);
        Assert.True(Cursor.visible);
        Scenes.buttons["Resume"]();
        Assert.False(Play.Find("ObjectiveImage").activeSelf);
        Assert.False(GameManager.Instance.gamePaused);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void HittingTheDeathTriggerReloadsTheLevel()
    {
        Transform player = Start();
        GameManager lost = GameManager.Instance;
        player.position = new Vector3(-6, 0, 0);
        World.Step();
        // The reload destroys the old GameManager, which Unity's bool conversion reports as false.
        Assert.False(lost);
        Assert.Equal("Orbs", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuButtonsLoadScenesAndQuitAndLabelsHover()
    {
        Scenes.Start("MainMenu");
        // The menu forces the cursor visible every frame.
        Cursor.visible = false;
        World.Step();
        Assert.True(Cursor.visible);
        (Menu_Behavior behavior, Text label) = Scenes.labels["Start"];
        behavior.HoverActionEnter(label);
        // Hover grows the label to 100 in hoverColor; exit sets it back to 73.
        Assert.Equal(100, label.fontSize);
        Assert.Equal(behavior.hoverColor, label.color);
        behavior.HoverActionExit(label);
        Assert.Equal(73, label.fontSize);
        Scenes.buttons["Exit"]();
        Assert.True(Application.quitRequested);
        foreach ((string button, string scene) in new[] { ("Start", "Orbs"), ("Tutorial", "2DClock") })
        {
            // Each button loads a new scene, so the menu is restarted per case.
            Play.Start("MainMenu");
            Scenes.buttons[button]();
            World.Step();
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void TitleFadesToClearAfterThreeSecondsAndMusicSurvivesALoad()
    {
        Play.Start("MainMenu");
        Text title = Play.Find<Text>("Title");
        World.Run(2.9f);
        // The title stays opaque until 3 s and is clear by about 6.1 s.
        Assert.Equal(1, title.color.a);
        World.Run(3.2f);
        Assert.Equal(0, title.color.a, 2);
        GameObject music = Play.Find("Music");
        Scenes.buttons["Start"]();
        World.Step();
        Assert.Equal("Orbs", SceneManager.GetActiveScene().name);
        // Music survives the scene load.
        Assert.Contains(music, World.Objects);
    }
}
