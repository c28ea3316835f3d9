/*
 * Tests that drive the example program through the same text commands its host reads (press, hold,
 * release, mouse, scroll, step) and then inspect the scene, components and console log. xUnit
 * makes a new instance for each test, so the constructor gives every test a fresh log and a
 * rebuilt scene. Place turns a cell into the pointer position of the starting camera, Part picks
 * the newest placed part, and AssertAt checks positions. Some tests then switch to the grid scene
 * with BuildScene(true) or edit templates and scene objects directly before running commands.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The jobs of shared/JOBS.md, then the rules they rest on, each on the example's own scene with typed input.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Console output is redirected here, so tests can look for the program's printed messages.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        Console.SetOut(log);
        Program.BuildScene(false);
    }

    /// <summary>
    /// Commands run strictly in order, each through Program.Run, so a press lands before the next
    /// step.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    /// <summary>
    /// Selects the part of key 1..6 and clicks at cell (x, y), as the starting camera sees it.
    /// </summary>
    static void Place(int key, float x, float y) => Run("press Alpha" + key, $"mouse {130 + 60 * x} {30 + 60 * y}", "press Mouse0");

    /// <summary>
    /// The last placed part of that name; ghosts have no body.
    /// </summary>
    static GameObject Part(string name) => Host.scene.Last(g => g.name == name + "(Clone)" && g.GetComponent<Rigidbody2D>() != null);

    /// <summary>
    /// Compares x and y to two decimal places and ignores z, so float drift from physics steps
    /// still passes.
    /// </summary>
    static void AssertAt(GameObject g, float x, float y)
    {
        Assert.Equal(x, g.transform.position.x, 2);
        Assert.Equal(y, g.transform.position.y, 2);
    }

    [Fact]
    public void ChosenPartIsPlacedTurnedUnderTheParent()
    {
        Run("press R");
        Place(2, 2, 2);
        // Splitting into 3 pieces means the selection text was logged exactly twice.
        Assert.Equal(3, log.ToString().Split("Selected block type: Spike").Length);
        GameObject spike = Part("Spike");
        AssertAt(spike, 2, 2);
        // 0.7071 is sin(45°): Turn halves the angle, so one press of R gives a 90-degree turn
        // about z.
        Assert.Equal(0.7071f, spike.transform.rotation.z, 3);
        Assert.Same(Object.FindObjectsOfType<BlockSelect>()[0].blockParent, spike.transform.parent);
    }

    [Fact]
    public void GhostFollowsThePointerAndIsReplaced()
    {
        // Pixel (310, 150) is cell ((310 − 130) / 60, (150 − 30) / 60) = (3, 2) under the starting
        // camera.
        Run("step 1", "mouse 310 150", "step 1");
        BlockVisualising preview = Object.FindObjectsOfType<BlockVisualising>()[0];
        GameObject ghost = preview.newBlock;
        AssertAt(ghost, 3, 2);
        Run("press Alpha3", "press R");
        Assert.DoesNotContain(ghost, Host.scene);
        Assert.Equal("Drill(Clone)", preview.newBlock.name);
        Assert.Equal(0.7071f, preview.newBlock.transform.rotation.z, 3);
        // Only one clone remains, so the old ghost was removed rather than kept alongside the new
        // one.
        Assert.Single(Host.scene, g => g.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void GridPlaceSnapsToTheNearestCell()
    {
        Program.BuildScene(true);
        // Pixel (268, 138) is cell (2.3, 1.8), which snaps to the nearest cell (2, 2).
        Run("mouse 268 138", "press Mouse0");
        AssertAt(Part("Block"), 2, 2);
    }

    [Fact]
    public void GridIsDrawnAndHidden()
    {
        Run("step 1");
        GameObject grid = Host.scene.Single(g => g.name == "Grid");
        Mesh mesh = grid.GetComponent<MeshFilter>().mesh;
        // 88 vertices and 132 indices are 22 quads of 4 vertices and 6 indices each.
        Assert.Equal(88, mesh.vertices.Length);
        Assert.Equal(132, mesh.triangles.Length);
        Assert.Equal(-0.55f, mesh.vertices[0].x, 3);
        MeshRenderer renderer = grid.GetComponent<MeshRenderer>();
        Assert.Equal("Sprites/Default", renderer.material.shader.name);
        Assert.Equal(Color.gray, renderer.material.color);
        Run("press H");
        Assert.False(renderer.enabled);
        Run("press H");
        Assert.True(renderer.enabled);
    }

    [Fact]
    public void CameraZoomsAboutThePointerAndDrags()
    {
        Camera camera = Camera.main;
        // Zooming in about the pointer moves the camera as well as shrinking its size to 3.
        Run("mouse 370 570", "scroll 1");
        Assert.Equal(3f, camera.orthographicSize);
        AssertAt(camera.gameObject, 4.3f, 6.3f);
        // At size 3 the view spans 6 units over 600 pixels, so dragging 300 pixels left with the
        // right button moves the camera 3 units right.
        Run("mouse 400 300", "hold Mouse1", "step 1", "mouse 100 300", "step 1");
        AssertAt(camera.gameObject, 7.3f, 6.3f);
    }

    [Fact]
    public void NewPartSnapsAndIsGluedToItsNeighbour()
    {
        Place(1, 2, 2);
        // (3.3, 1.8) snaps to (3, 2), one cell right of the first block.
        Place(1, 3.3f, 1.8f);
        Run("step 1");
        GameObject first = Host.scene.First(g => g.name == "Block(Clone)"), second = Part("Block");
        AssertAt(second, 3, 2);
        FixedJoint2D joint = second.GetComponent<FixedJoint2D>();
        Assert.Same(first.GetComponent<Rigidbody2D>(), joint.connectedBody);
        // (1, 0) is the new block's place relative to the first block, one cell along x.
        Assert.Equal(new Vector2(1, 0), joint.connectedAnchor);
        Assert.False(joint.autoConfigureConnectedAnchor);
        Assert.Equal((1f, 1000000f, 0f), (joint.dampingRatio, joint.frequency, joint.breakForce));
        // Only the newer part carries the joint; the block it glues to gets none.
        Assert.Null(first.GetComponent<FixedJoint2D>());
    }

    [Fact]
    public void PartsFallOnSpaceAndAreClearedOnD()
    {
        Place(1, 2, 2);
        // Parts hold still until Space is pressed, even across several frames.
        Run("step 5");
        GameObject block = Part("Block");
        AssertAt(block, 2, 2);
        Run("press Space", "step 5");
        Assert.True(block.transform.position.y < 2);
        Run("press D");
        Assert.DoesNotContain(block, Host.scene);
    }

    [Fact]
    public void SpikesDrillsAndClicksDestroyBlocks()
    {
        // Set on the template, so every later clone copies this value through Instantiate.
        Object.FindObjectsOfType<BlockSelect>()[0].blockPrefabs[0].GetComponent<BlockDamaging>().DamageFromSpike = 50;
        Place(1, 6, 6);
        GameObject clicked = Part("Block");
        Run("press Q");
        // A single press leaves destroy mode off; the click below works only while Q is held.
        Assert.False(clicked.GetComponent<BlockDamaging>().isDestroyMode);
        Run("hold Q", "press Mouse0", "release Q");
        Assert.DoesNotContain(clicked, Host.scene);
        Place(1, 2, 2);
        BlockDamaging drilled = Part("Block").GetComponent<BlockDamaging>();
        Place(2, 3, 2);
        Place(3, 2, 3);
        Place(1, 6, 9);
        GameObject spiked = Part("Block");
        // The block at (6, 9) sits between two spikes, at (5, 9) and (7, 9).
        Place(2, 5, 9);
        Place(2, 7, 9);
        Run("press Space", "step 1");
        Assert.DoesNotContain(spiked, Host.scene);
        // The drill placed above the block at (2, 2) is its only touching drill and has taken one
        // hit point in the first frame.
        Assert.Equal((1, 49), (drilled.DrillTouchingCount, drilled.blockHp));
        // 49 more frames leave the block alive, and the next one removes it.
        Run("step 49");
        Assert.Contains(drilled.gameObject, Host.scene);
        Run("step 1");
        Assert.DoesNotContain(drilled.gameObject, Host.scene);
    }

    [Fact]
    public void RocketThrottlePushesAndTurns()
    {
        Place(5, 5, 5);
        Run("step 1");
        GameObject rocket = Part("Rocket");
        ParticleSystem particles = rocket.GetComponent<ParticleSystem>();
        AudioSource sound = rocket.GetComponent<AudioSource>();
        Assert.Equal(50f, particles.emission.rateOverTime, 3);
        Run("hold LeftShift", "step 5", "release LeftShift");
        // Five frames of Shift raise the emission rate from 50 to 70, 4 per frame.
        Assert.Equal(70f, particles.emission.rateOverTime, 2);
        Assert.Equal(0.56f, sound.volume, 3);
        Assert.Equal(1.15f, sound.pitch, 3);
        Rigidbody2D body = rocket.GetComponent<Rigidbody2D>();
        Run("press Space", "step 10");
        // Ten steps of 0.02 s with a net upward acceleration of 7 − 9.81 give a velocity of about
        // −0.56.
        Assert.Equal(10 * 0.02f * (7f - 9.81f), body.velocity.y, 2);
        Run("hold RightArrow", "step 10");
        // Holding the right arrow turns the rocket clockwise (negative z) and pushes it right.
        Assert.True(rocket.transform.rotation.z < 0 && body.velocity.x > 0);
    }

    [Fact]
    public void WheelDrivesFromTheNearestBody()
    {
        Place(1, 2, 2);
        Rigidbody2D nearest = Part("Block").GetComponent<Rigidbody2D>();
        Place(1, 7, 7);
        Place(4, 3, 2);
        Run("step 1");
        WheelJoint2D joint = Part("Wheel").GetComponent<WheelJoint2D>();
        // The block at (2, 2) is one cell from the wheel at (3, 2); the block at (7, 7) is farther
        // away.
        Assert.Same(nearest, joint.connectedBody);
        Assert.True(joint.useMotor);
        Assert.Equal((-500f, 2000f), (joint.motor.motorSpeed, joint.motor.maxMotorTorque));
        Run("press I");
        Assert.Equal(500f, joint.motor.motorSpeed);
    }

    /// <summary>
    /// A bomb and a block dropped from the top row onto the ground, two cells apart.
    /// </summary>
    static GameObject DropBomb()
    {
        // Row 9 is the top row; the bomb and the block are two cells apart.
        Place(6, 2, 9);
        GameObject bomb = Part("Bomb");
        Place(1, 4, 9);
        // 70 steps are 1.4 seconds of frame time, long enough for both parts to land.
        Run("press Space", "step 70");
        return bomb;
    }

    [Fact]
    public void BombExplodesOnAHardHit()
    {
        GameObject bomb = DropBomb();
        Assert.DoesNotContain(bomb, Host.scene);
        Assert.Single(Host.scene, g => g.name == "Explosion(Clone)");
        // The block beside the bomb is pushed right by the blast.
        Assert.Equal(10f, Part("Block").GetComponent<Rigidbody2D>().velocity.x, 3);
    }

    [Fact]
    public void EffectPassesAfterItsDelay()
    {
        DropBomb();
        GameObject effect = Host.scene.Single(g => g.name == "Explosion(Clone)");
        // The effect outlives 40 more frames and is gone within 15 after that, which bounds its
        // destroy delay.
        Run("step 40");
        Assert.Contains(effect, Host.scene);
        Run("step 15");
        Assert.DoesNotContain(effect, Host.scene);
    }

    [Fact]
    public void ClickOutsideTheFieldOrGridPlacesNothing()
    {
        // Pixel x 790 lies outside the field under the starting camera; in the grid scene pixel x
        // 730 lies outside the grid.
        Run("mouse 790 300", "press Mouse0", "step 1");
        Assert.Contains("Cannot place block: outside of all fields.", log.ToString());
        Assert.DoesNotContain(Host.scene, g => g.GetComponent<Rigidbody2D>() != null);
        Program.BuildScene(true);
        Run("mouse 730 300", "press Mouse0", "step 1");
        Assert.DoesNotContain(Host.scene, g => g.GetComponent<Rigidbody2D>() != null);
    }

    [Fact]
    public void ThrottleStaysWithinItsRange()
    {
        Place(5, 5, 5);
        ParticleSystem particles = Part("Rocket").GetComponent<ParticleSystem>();
        Run("hold LeftShift", "step 50", "release LeftShift");
        Assert.Equal(100f, particles.emission.rateOverTime, 3);
        Run("hold LeftControl", "step 50");
        Assert.Equal(10f, particles.emission.rateOverTime, 3);
    }

    [Fact]
    public void CameraStaysWithinZoomAndBounds()
    {
        Camera camera = Camera.main;
        // Zoom is held between sizes 2 and 10 however far the wheel turns.
        Run("scroll 100");
        Assert.Equal(2f, camera.orthographicSize);
        Run("scroll -100");
        Assert.Equal(10f, camera.orthographicSize);
        Run("mouse 0 0", "hold Mouse1", "step 1", "mouse 800 600", "step 1");
        // At size 10 with a 4:3 view the half-width is 13.33, so the camera stops where the left
        // edge meets x = −10, at x ≈ 3.33; the bottom edge meets y = −10, so y is 0.
        AssertAt(camera.gameObject, -10 + 10 * 4 / 3f, 0);
        camera.GetComponent<CameraController>().maxZoom = 20;
        // With maxZoom raised past the bounds, zooming out leaves the camera at (5, 5).
        Run("release Mouse1", "scroll -100");
        AssertAt(camera.gameObject, 5, 5);
    }

    [Fact]
    public void GlueGoesOnlyToBlockTaggedSideNeighboursOnTheLayer()
    {
        // A plain object tagged Block but with no body and on the default layer.
        GameObject crate = new GameObject("Crate") { tag = "Block" };
        crate.AddComponent<BoxCollider2D>();
        crate.transform.position = new Vector3(3, 4, 0);
        Place(1, 2, 2);
        Place(2, 4, 3);
        // The block at (3, 3) has the crate above it, a spike to its right and a block only
        // diagonally below, so none of them gets glued.
        Place(1, 3, 3);
        Run("step 1");
        Assert.Null(Part("Block").GetComponent<FixedJoint2D>());
    }

    [Fact]
    public void NeighbourNotYetFixedConnectsInTurn()
    {
        GameObject prefab = Object.FindObjectsOfType<BlockSelect>()[0].blockPrefabs[0];
        GameObject a = Object.Instantiate(prefab, new Vector3(2, 2, 0), Quaternion.identity);
        GameObject b = Object.Instantiate(prefab, new Vector3(3, 2, 0), Quaternion.identity);
        // Host calls only enabled behaviours, so b's connector never runs.
        b.GetComponent<BlockConnector>().enabled = false;
        Run("step 1");
        Assert.Same(b.GetComponent<Rigidbody2D>(), a.GetComponent<FixedJoint2D>().connectedBody);
        // b still gets a joint to a, created without b's connector running.
        Assert.Same(a.GetComponent<Rigidbody2D>(), b.GetComponent<FixedJoint2D>().connectedBody);
    }

    [Fact]
    public void SoftHitDoesNotExplodeTheBomb()
    {
        // Row 0 sits just above the ground, so the bomb lands after a short fall.
        Place(6, 2, 0);
        GameObject bomb = Part("Bomb");
        Run("press Space", "step 5");
        Assert.Contains(bomb, Host.scene);
        Assert.DoesNotContain(Host.scene, g => g.name == "Explosion(Clone)");
    }

    [Fact]
    public void WheelWithoutItsJointLogsAnErrorAndAttachesToNothing()
    {
        Place(1, 2, 2);
        // This wheel's object has only its transform and the control, with no WheelJoint2D.
        new GameObject("Loose wheel").AddComponent<WheelControl>();
        Run("step 1");
        Assert.Contains("Error: WheelJoint2D отсутствует на объекте!", log.ToString());
        // The error is logged and the second text never appears in the log.
        Assert.DoesNotContain("Колесо прикреплено", log.ToString());
    }
}
