using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BodyTests
{
    /// <summary>
    /// The 1.1 s run outlasts the roughly 1.05 s grow-in after TakeCable, so callers get a
    /// full-size, moving player.
    /// </summary>
    static Player Join()
    {
        Play.Start("Body");
        Play.Press("TakeCable");
        World.Run(1.1f);
        return Play.Find<Player>("Player");
    }

    static void Carry(Player player, Vector3 to)
    {
        Vector3 from = player.transform.position;
        // Moves in 30 equal physics steps rather than one jump, so joints, triggers and break
        // forces see every position on the way.
        for (int i = 1; i <= 30; i++)
        {
            player.transform.position = Vector3.Lerp(from, to, i / 30f);
            World.Step();
        }
    }

    /// <summary>
    /// Reads the highlight value from the first material: above 0.9 when something is offered, 0
    /// when not.
    /// </summary>
    static float Alpha(Component c) => c.GetComponent<Renderer>().materials[0].GetFloat("_AlphaEffect");

    static Drop Spawn(Drop.Type type, float y)
    {
        // Spawns the generator's own prefab at x = 4. SetType runs after instantiation so the
        // layer matches the type.
        Drop drop = Object.Instantiate(Play.Find<DropGenerator>("DropGenerator").dropToSpawn, new Vector3(4, y, 0), Quaternion.identity).GetComponent<Drop>();
        drop.SetType(type);
        return drop;
    }

    [Fact]
    public void PlayerDoesNothingUntilTakeCableThenGrowsAndMoves()
    {
        Play.Start("Body");
        Player player = Play.Find<Player>("Player");
        // Input before TakeCable is ignored: the player stays disabled, at scale 0.01 and at x =
        // 0.
        Play.Pad.SetAxis("Horizontal", 1);
        World.Run(0.5f);
        Assert.False(player.enabled);
        Assert.Equal(0.01f, player.transform.localScale.x, 4);
        Assert.Equal(0, player.transform.position.x, 4);
        Play.Press("TakeCable");
        Assert.True(player.enabled);
        Assert.True(Play.Playing("PlayerJoin"));
        World.Run(1.05f);
        Assert.Equal(1, player.transform.localScale.x, 3);
        World.Run(0.3f);
        Assert.True(player.transform.position.x > 0.5f);
    }

    [Fact]
    public void DiagonalsAreNoFasterAndDashSpeedsUp()
    {
        Rigidbody2D body = Join().GetComponent<Rigidbody2D>();
        Play.Pad.SetAxis("Horizontal", -1);
        World.Run(0.3f);
        float straight = body.velocity.magnitude;
        // Velocity is reset so the diagonal run starts from rest like the straight one. Horizontal
        // is still -1, so equal magnitudes mean diagonal input is normalised.
        body.velocity = Vector2.zero;
        Play.Pad.SetAxis("Vertical", -1);
        World.Run(0.3f);
        Assert.Equal(straight, body.velocity.magnitude, 2);
        Play.Press("Dash");
        Assert.True(Play.Playing("Dash"));
        World.Run(0.1f);
        Assert.True(body.velocity.magnitude > straight + 1);
    }

    [Fact]
    public void CollisionSoundOnlyForFastHitsOnOtherThanDropsAndTubes()
    {
        Player player = Join();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // Cases: a slow wall hit is silent, a fast hit on a drop is silent, and a fast wall hit
        // plays Collision. The drop sits 0.65 left of the player so it is hit first.
        foreach ((float x, float speed, bool drop, bool sound) in new[] { (-5.2f, 4f, false, false), (-3f, 12f, true, false), (-5.2f, 12f, false, true) })
        {
            player.transform.position = Vector3.zero;
            body.velocity = Vector2.zero;
            // Settling for 0.6 s from rest keeps the previous case's sound from carrying into this
            // one.
            World.Run(0.6f);
            player.transform.position = new Vector3(x, 0, 0);
            if (drop) Spawn(Drop.Type.water, 0).transform.position = new Vector3(x - 0.65f, 0, 0);
            body.velocity = new Vector2(-speed, 0);
            World.Step();
            Assert.Equal(sound, Play.Playing("Collision"));
        }
    }

    [Fact]
    public void TubeIsBuiltDownwardAndBothEndsListEveryBody()
    {
        Play.Start("Body");
        TubeEnd first = Play.Find<TubeEnd>("TubeEnd"), second = Play.Find<TubeEnd>("TubeEnd(Clone)");
        // The first body sits at 2, the next 0.32 lower, then each 0.194 lower (1.68 - 1.486).
        // Both ends share this same list.
        float[] heights = { 2, 1.68f, 1.486f, 1.292f, 1.098f, 0.904f };
        Assert.Equal(heights.Length, first.rb2dList.Count);
        for (int i = 0; i < heights.Length; i++) Assert.Equal(heights[i], first.rb2dList[i].transform.position.y, 3);
        Assert.Equal(first.rb2dList, second.rb2dList);
        Assert.All(first.rb2dList, body => Assert.NotNull(body.GetComponent<FixedJoint2D>().connectedBody));
    }

    [Fact]
    public void GrabCarryPlugAndUnplug()
    {
        Player player = Join();
        TubeEnd end = Play.Find<TubeEnd>("TubeEnd(Clone)");
        Connector connector = Play.Find<Connector>("ExitConnector");
        player.transform.position = new Vector3(0, -0.2f, 0);
        World.Run(0.2f);
        Assert.True(Alpha(end) > 0.9f);
        Play.Press("TakeCable");
        // Grabbing joins the end to the player and raises its mass to 15; release brings it back
        // to 10.
        Assert.Equal(player.GetComponent<Rigidbody2D>(), end.GetComponent<FixedJoint2D>().connectedBody);
        Assert.Equal(15, player.GetComponent<Rigidbody2D>().mass);
        Carry(player, new Vector3(3.3f, -2, 0));
        Assert.True(end.transform.position.x > 3);
        Assert.True(Alpha(connector) > 0.9f);
        Play.Press("TakeCable");
        Assert.True(connector.isConnected);
        Assert.False(end.canBeGrabed);
        // Plugging hands the end's joint back to its own section. After 1.5 s the end is static,
        // within 0.05 of attachPoint, and its Tip lies within 5° of connector.direction.
        Assert.Equal(end.connectSection, end.GetComponent<FixedJoint2D>().connectedBody);
        World.Run(1.5f);
        Assert.Equal(RigidbodyType2D.Static, end.GetComponent<Rigidbody2D>().bodyType);
        Assert.True((end.transform.position - connector.attachPoint.position).magnitude < 0.05f);
        Vector3 tip = World.Objects.First(o => o.name == "Tip" && o.transform.parent == end.transform).transform.position;
        Assert.True(Mathf.Abs(Vector2.SignedAngle(connector.direction, tip - end.transform.position)) < 5);
        // While connected, the connector is a trigger so drops pass, and the section meshes are
        // hidden.
        Assert.True(connector.GetComponent<BoxCollider2D>().isTrigger);
        Assert.All(Play.All<Joint>(), section => Assert.False(section.GetComponent<MeshRenderer>().enabled));
        // 0.7 below the plugged end is close enough to grab it again, which unplugs it.
        player.transform.position = end.transform.position + new Vector3(0, -0.7f, 0);
        World.Step();
        Play.Press("TakeCable");
        Assert.False(connector.isConnected);
        Assert.False(connector.GetComponent<BoxCollider2D>().isTrigger);
        Assert.True(Play.Playing("PipeDisconnect"));
    }

    [Fact]
    public void AnEndTurnedIntoLineHoldsItsAngleWhileItGlidesIn()
    {
        Play.Start("Body");
        TubeEnd end = Play.Find<TubeEnd>("TubeEnd");
        // A 10° tilt is applied before attaching. The rotation sampled at 0.3 s must still match
        // exactly at 0.9 s.
        end.transform.Rotate(new Vector3(0, 0, 10));
        end.AttachToConnector(Play.Find<Connector>("EntryConnector"));
        World.Run(0.3f);
        Vector3 turned = end.transform.rotation * Vector3.up;
        World.Run(0.6f);
        Assert.False(end.canBeGrabed);
        Assert.True(turned == end.transform.rotation * Vector3.up);
    }

    [Fact]
    public void EndReleasedAwayFromAFreeConnectorIsJustLetGo()
    {
        Player player = Join();
        TubeEnd end = Play.Find<TubeEnd>("TubeEnd(Clone)");
        Connector connector = Play.Find<Connector>("ExitConnector");
        // An occupied connector is not highlighted and takes no end. Release just drops it:
        // dynamic, own joint, mass 10, no connect sound.
        connector.isConnected = true;
        player.transform.position = new Vector3(0, -0.2f, 0);
        World.Step();
        Play.Press("TakeCable");
        Carry(player, new Vector3(3.3f, -2, 0));
        Assert.Equal(0, Alpha(connector));
        Play.Press("TakeCable");
        Assert.Equal(RigidbodyType2D.Dynamic, end.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(end.connectSection, end.GetComponent<FixedJoint2D>().connectedBody);
        Assert.Equal(10, player.GetComponent<Rigidbody2D>().mass);
        Assert.False(Play.Playing("PipeConnect"));
    }

    [Fact]
    public void PullingPastBreakForceTearsTheTubeDown()
    {
        Player player = Join();
        TubeEnd plugged = Play.Find<TubeEnd>("TubeEnd"), carried = Play.Find<TubeEnd>("TubeEnd(Clone)");
        Connector connector = Play.Find<Connector>("EntryConnector");
        plugged.AttachToConnector(connector);
        World.Run(1.5f);
        player.transform.position = carried.transform.position + new Vector3(0.5f, 0, 0);
        World.Step();
        Play.Press("TakeCable");
        // Pulling 6 units over 30 steps against a plugged tube exceeds its break force. The break
        // frees the connector, and within 2 s every section and end is gone.
        Assert.Contains("BREAK !", Play.Log(() => Carry(player, player.transform.position + new Vector3(6, 0, 0))));
        Assert.True(Play.Playing("TubeBreak"));
        Assert.False(connector.isConnected);
        Assert.False(connector.GetComponent<BoxCollider2D>().isTrigger);
        World.Run(2);
        Assert.Empty(Play.All<Joint>());
        Assert.Empty(Play.All<TubeEnd>());
    }

    [Fact]
    public void DropsSpawnConvertAlongTheChainsAndPassOnlyOpenConnectors()
    {
        Play.Start("Body");
        // 12 s of generation yields 60 drops, and dropCount tracks them exactly.
        World.Run(12);
        Drop[] batch = Play.All<Drop>();
        Assert.Equal(60, batch.Length);
        Assert.Equal(60, GameManager.Instance.dropCount);
        Assert.True(Play.Playing("DropPassThrough"));
        Drop[] drops = { Spawn(Drop.Type.water, 7), Spawn(Drop.Type.alcool, 7), Spawn(Drop.Type.food, 7), Spawn(Drop.Type.poop, 7) };
        // After 28 s water and alcool become urine, and food ends as poop on the Poop layer.
        // Nothing falls below -1 while the exit is closed.
        World.Run(28);
        Assert.Equal(64, Play.All<Drop>().Length);
        Assert.Equal(new[] { Drop.Type.urine, Drop.Type.urine, Drop.Type.poop, Drop.Type.poop }, drops.Select(d => d.type));
        Assert.Equal(LayerMask.NameToLayer("Poop"), drops[2].gameObject.layer);
        Assert.All(Play.All<Drop>(), d => Assert.True(d.transform.position.y > -1));
        // P turns every drop into urine; opening the exit drains them all within 1 s.
        Input.PressKey(KeyCode.P);
        World.Step();
        Assert.All(Play.All<Drop>(), d => Assert.Equal(Drop.Type.urine, d.type));
        Play.Find<Connector>("ExitConnector").Open();
        World.Run(1);
        Assert.Empty(Play.All<Drop>());
    }

    [Fact]
    public void DropSetTypeGivesEachTypeItsLayer()
    {
        Play.Start("Body");
        Drop drop = Spawn(Drop.Type.water, 0);
        // Layers follow Drop.Type order 0 to 6. An out-of-range type only logs, and a missing
        // layer (-1) is refused with an error, leaving Poop.
        string[] layers = { "H2O", "Urine", "Alcool", "Ethanol", "Food", "Digest", "Poop" };
        for (int i = 0; i < layers.Length; i++)
        {
            drop.SetType((Drop.Type)i);
            Assert.Equal(LayerMask.NameToLayer(layers[i]), drop.gameObject.layer);
        }
        Assert.Contains("No valid drop type selected", Play.Log(() => drop.SetType((Drop.Type)9)));
        Assert.Equal(-1, LayerMask.NameToLayer("Blood"));
        Assert.Contains("Error", Play.Log(() => drop.gameObject.layer = LayerMask.NameToLayer("Blood")));
        Assert.Equal(LayerMask.NameToLayer("Poop"), drop.gameObject.layer);
    }

    [Fact]
    public void CollectorScoresUrineAndDoublePoopAndRemovesEveryDrop()
    {
        Play.Start("Body");
        Text score = Play.Find<Text>("Score");
        // Score is cumulative: urine +10, poop +20, water nothing. Every drop is still removed,
        // and dropCount follows the live drops.
        foreach ((Drop.Type type, string shown) in new[] { (Drop.Type.urine, "10"), (Drop.Type.poop, "30"), (Drop.Type.water, "30") })
        {
            Drop drop = Spawn(type, -2.5f);
            World.Run(0.5f);
            Assert.False(drop);
            Assert.Equal(shown, score.text);
            Assert.Equal(Play.All<Drop>().Length, GameManager.Instance.dropCount);
        }
    }

    [Fact]
    public void AudioTestKeysPostTheirEvents()
    {
        Play.Start("Body");
        Input.PressKey(KeyCode.Alpha1);
        World.Step();
        Assert.True(Play.Playing("A"));
        Input.PressKey(KeyCode.Alpha2);
        World.Step();
        Assert.True(Play.All<AudioSource>().Count(s => s.isPlaying) >= 3);
        string log = Play.Log(() =>
        {
            // Key 3's event has an unassigned container: it logs, and only B plays.
            Input.PressKey(KeyCode.Alpha3);
            World.Step();
        });
        Assert.Contains("wasn't assigned a container", log);
        Assert.Equal(new[] { "B" }, Play.All<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
    }
}
