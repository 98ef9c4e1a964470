/*
 * Covers the scenery scripts in the simulated scene: billboards turning to the main camera, the
 * water trigger swapping its near and far renderers, GUI rescaling to the screen, a generated
 * ground grid with its collider, and the Fly and Tilt scripts. Fly and Tilt average the device
 * tilt and keep static state (bReady, reset, offsets), which the tests set after Begin and undo
 * where later tests could see it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest
{
    [Fact]
    public void BillboardFacesTheMainCamera()
    {
        MainCamera(0, 0, -10);
        GameObject sign = Make("Sign", 10, 0, 0);
        sign.AddComponent<Billboard>();
        Begin();
        Frame();
        // The sign at (10, 0, 0) looks back toward the camera at (0, 0, -10): (-10, 0, -10)
        // normalised is (-0.707, 0, -0.707).
        Near(new Vector3(-0.707f, 0, -0.707f), sign.transform.forward);
    }

    [Fact]
    public void WaterTriggerShowsNearOnEnterAndFarOnExit()
    {
        GameObject near = Make("Near"), far = Make("Far");
        near.AddComponent<MeshRenderer>();
        far.AddComponent<MeshRenderer>();
        GameObject trigger = Make("Trigger");
        ShowOnlyOneWaterObject water = trigger.AddComponent<ShowOnlyOneWaterObject>();
        water.nearWaterObject = near;
        water.farWaterObject = far;
        Begin();
        // After Start the far object shows and the near one is hidden.
        Assert.True(far.renderer.enabled && !near.renderer.enabled);
        trigger.SendMessage("OnTriggerEnter");
        Assert.True(near.renderer.enabled && !far.renderer.enabled);
        trigger.SendMessage("OnTriggerExit");
        Assert.True(far.renderer.enabled && !near.renderer.enabled);
    }

    [Fact]
    public void RescaleGuiScalesOffsetAndInsetToTheScreen()
    {
        // Twice the 960×640 that SceneTest sets, so every offset and inset value is expected to
        // double.
        Screen.width = 1920;
        Screen.height = 1280;
        GameObject hud = Make("Hud");
        GUIText text = hud.AddComponent<GUIText>();
        GUITexture texture = hud.AddComponent<GUITexture>();
        text.pixelOffset = new Vector2(100, 48);
        texture.pixelInset = new Rect(10, 24, 64, 96);
        hud.AddComponent<RescaleGUI>();
        Begin();
        Assert.Equal(200, text.pixelOffset.x, 3);
        Assert.Equal(96, text.pixelOffset.y, 3);
        Rect inset = texture.pixelInset;
        Assert.Equal(new[] { 20f, 48, 128, 192 }, new[] { inset.x, inset.y, inset.width, inset.height }.Select(v => (float)System.Math.Round(v, 3)));
    }

    [Fact]
    public void DynamicGridBuildsAnUpwardMeshAndSizesItsCollider()
    {
        GameObject ground = Make("Ground");
        BoxCollider box = ground.AddComponent<BoxCollider>();
        // Arguments 2 and 3 give a 3 × 4 grid of 12 vertices over a 4 × 6 area. The last vertex is
        // the far corner, with uv (1, 1), and 2 × 3 cells of two triangles make 36 indices.
        DynamicGrid.DynamicCreatePlane(2, 3, 4, 6, ground);
        Mesh mesh = ground.GetComponent<MeshFilter>().mesh;
        Assert.NotNull(ground.GetComponent<MeshRenderer>());
        Assert.Equal(12, mesh.vertices.Length);
        Assert.Equal(new Vector3(4, 0, 6), mesh.vertices[11]);
        Assert.Equal(new Vector2(1, 1), mesh.uv[11]);
        Assert.Equal(36, mesh.triangles.Length);
        for (int i = 0; i < 36; i += 3)
        {
            Vector3 a = mesh.vertices[mesh.triangles[i]], b = mesh.vertices[mesh.triangles[i + 1]], c = mesh.vertices[mesh.triangles[i + 2]];
            Vector3 ab = b - a, ac = c - a;
            // This is the y part of ab × ac, and it is positive for every triangle only if all of
            // them face upward.
            Assert.True(ab.z * ac.x - ab.x * ac.z > 0);
        }
        // The collider is centred on the grid at half its size, with the grid's zero height.
        Assert.Equal(new Vector3(2, 0, 3), box.center);
        Assert.Equal(new Vector3(4, 0, 6), box.size);
    }

    [Fact]
    public void FlyAveragesTheTilt()
    {
        MainCamera();
        Make("Fly").AddComponent<Fly>();
        Begin();
        Fly.bReady = true;
        Input.acceleration = new Vector3(0.3f, -0.6f, 0);
        Frame(30);
        // After 30 frames x is half of 0.3, and after 60 frames y reaches the full -0.6.
        Assert.Equal(0.15f, Fly.curAvg.x, 4);
        Frame(30);
        Assert.Equal(-0.6f, Fly.curAvg.y, 4);
    }

    [Fact]
    public void FlySetsUpWhenReadyAndRestoresThePoseAfter()
    {
        GameObject cam = MainCamera(0, 5, -10);
        GameObject fly = Make("Fly", 1, 2, 3);
        fly.transform.Rotate(0, 45, 0);
        fly.AddComponent<Fly>();
        Begin();
        Fly.bReady = true;
        Frame();
        // Once ready, the fly takes a fixed local position, rolls to 90°, and the camera moves to
        // (0, 0, -30).
        Assert.Equal(new Vector3(8.137f, -0.22f, -0.66f), fly.transform.localPosition);
        Near(new Vector3(0, 0, 90), fly.transform.eulerAngles);
        Assert.Equal(new Vector3(0, 0, -30), cam.transform.position);

        Fly.bReady = false;
        Frame();
        // Clearing bReady restores the position and the 45° yaw the fly had before.
        Assert.Equal(new Vector3(1, 2, 3), fly.transform.position);
        Near(new Vector3(0, 45, 0), fly.transform.eulerAngles);
    }

    Transform TiltedBoard()
    {
        GameObject board = Make("Board", 0, 1, 0);
        board.AddComponent<Tilt>().origin = Make("Origin").transform;
        Begin();
        // reset is static, so it is cleared here to let the averaged tilt turn the board.
        Tilt.reset = false;
        Input.acceleration = new Vector3(0.2f, 0, 0);
        Frame(20);
        return board.transform;
    }

    [Fact]
    public void TiltTurnsAboutTheOriginFromTheAveragedTilt()
    {
        Transform board = TiltedBoard();
        Near(Quaternion.Euler(95, 0, 0) * Vector3.forward, board.forward);
        // Turning (0, 1, 0) by 95° about x gives (0, cos 95°, sin 95°) ≈ (0, -0.087, 0.996).
        Near(new Vector3(0, -0.087f, 0.996f), board.position);
    }

    [Fact]
    public void TiltIgnoresJitterAppliesOffsetsAndResets()
    {
        Transform board = TiltedBoard();
        Vector3 settled = board.position;
        // A 0.01 change in tilt is expected to leave the board where it settled.
        Input.acceleration = new Vector3(0.21f, 0, 0);
        Frame();
        Assert.Equal(settled, board.position);

        // Shifts the board's point about the origin by (0, 0, 2), so the expected poses below
        // start from (0, 1, 2).
        Tilt.Translated(0, 0, 2);
        Input.acceleration = new Vector3(0.4f, 0, 0);
        Frame();
        Vector3 moved = board.position;
        Tilt.reset = true;
        Frame();
        Vector3 reset = board.position;
        // The offset is static and the SceneTest constructor does not clear it, so it is undone
        // before the asserts, which might fail.
        Tilt.Translated(0, 0, -2);
        // A tilt of 0.4 turns the offset point (0, 1, 2) by 95.2625° about x, and reset returns it
        // to (0, 1, 2) with no rotation.
        Near(Quaternion.Euler(95.2625f, 0, 0) * new Vector3(0, 1, 2), moved);
        Near(new Vector3(0, 1, 2), reset);
        Assert.Equal(Quaternion.identity, board.rotation);
    }
}
