using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ClockTests
{
    static GameObject Start()
    {
        Play.Start("2DClock");
        return Play.Find("Player");
    }

    /// <summary>
    /// Each jump is its own key press followed by 0.1 s, so presses fall on separate frames.
    /// </summary>
    static void Jump()
    {
        Input.PressKey(KeyCode.W);
        World.Run(0.1f);
    }

    [Fact]
    public void RunsUpToFiveAndJumpsTwiceUntilItLandsOnFloor()
    {
        Movement movement = Start().GetComponent<Movement>();
        Input.SetAxis("Horizontal", 1);
        World.Step();
        // One step at full axis sets horizontal speed to 5.
        Assert.Equal(5, movement._rigidBody.velocity.x, 3);
        Assert.True(movement.GetComponent<Animator>().GetBool("IsRunnig"));
        Input.SetAxis("Horizontal", 0);
        Jump();
        Assert.True(movement._rigidBody.velocity.y > 0);
        Jump();
        float rising = movement._rigidBody.velocity.y;
        // A third jump is refused once jumpCount is 2, so the rise keeps slowing. Landing resets
        // the count and isJumping.
        Jump();
        Assert.Equal(2, movement.jumpCount);
        Assert.True(movement._rigidBody.velocity.y < rising);
        World.Run(1.5f);
        Assert.Equal(0, movement.jumpCount);
        Assert.False(movement.isJumping);
    }

    [Fact]
    public void PlatformTurnsBackAfterItsPauseAndCarriesThePlayer()
    {
        Transform player = Start().transform;
        FloorMoving2D platform = Play.Find<FloorMoving2D>("Platform");
        // Dropping the player onto the platform parents it, so it rides along.
        player.position = new Vector3(7, 3.8f, 0);
        World.Run(0.2f);
        Assert.Equal(platform.transform, player.parent);
        // Up to 120 steps to reach the target. After that, direction has flipped and the platform
        // rests at least 1.45 s before moving more than 0.5 back.
        for (int i = 0; i < 120 && !platform.reachedTarget; i++) World.Step();
        Assert.False(platform.direction);
        float stop = platform.transform.position.x, offset = player.position.x - stop;
        World.Run(1.45f);
        Assert.Equal(stop, platform.transform.position.x, 4);
        World.Run(0.5f);
        Assert.True(platform.transform.position.x < stop - 0.5f);
        // Parenting keeps the player's offset to 2 decimals; lifting it 2 units unparents it.
        Assert.Equal(offset, player.position.x - platform.transform.position.x, 2);
        player.position += new Vector3(0, 2, 0);
        World.Step();
        Assert.Null(player.parent);
    }

    [Fact]
    public void ShuttleMovementGoesBetweenStartAndTarget()
    {
        Start();
        Transform shuttle = Play.Find("Shuttle").transform;
        float[] heights = Enumerable.Range(0, 240).Select(i =>
        {
            World.Step();
            return shuttle.position.y;
        }).ToArray();
        // Over 240 steps the shuttle peaks at 5 and then falls back to 2.
        int top = System.Array.IndexOf(heights, heights.Max());
        Assert.Equal(5, heights[top], 4);
        Assert.Equal(2, heights.Skip(top).Min(), 4);
    }

    [Fact]
    public void CameraScrollsRightFasterEveryTenSeconds()
    {
        Object.Destroy(Start().GetComponent<MeshRenderer>());
        Transform camera = Play.Find("Main Camera").transform;
        float x = camera.position.x;
        World.Run(1);
        // The camera scrolls 2 units a second, then 2.5 once 10 s have passed.
        Assert.Equal(2, camera.position.x - x, 2);
        World.Run(9.5f);
        x = camera.position.x;
        World.Run(1);
        Assert.Equal(2.5f, camera.position.x - x, 2);
    }

    [Fact]
    public void MissileAfterFourSecondsThenEveryFourExplodesOnFloor()
    {
        Object.Destroy(Start().GetComponent<MeshRenderer>());
        // None at 3.9 s, one by 4.1 s, a second by 8.1 s; each plays Explosion on the floor.
        World.Run(3.9f);
        Assert.Empty(Play.All<ExplsnAnim>());
        World.Run(0.2f);
        Assert.Single(Play.All<ExplsnAnim>());
        World.Run(2);
        Assert.Equal("Explosion", Play.All<Animation>().Single().playing);
        World.Run(2);
        Assert.Equal(2, Play.All<ExplsnAnim>().Length);
    }

    [Fact]
    public void DeathColliderAndLeavingTheViewReload2DClock()
    {
        GameObject player = Start();
        Object.Destroy(player.GetComponent<MeshRenderer>());
        World.Step();
        // Falling to y = -7.5 or leaving the view at x = -20 destroys the player and reloads
        // 2DClock with a new one.
        player.transform.position = new Vector3(0, -7.5f, 0);
        World.Step();
        Assert.False(player);
        player = Play.Find("Player");
        World.Step();
        player.transform.position = new Vector3(-20, 0.5f, 0);
        World.Step();
        Assert.False(player);
        Assert.Equal("2DClock", SceneManager.GetActiveScene().name);
        Assert.NotNull(Play.Find("Player"));
    }
}
