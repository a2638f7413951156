/*
 * Exercises the path marker, the thrower's line, the CPU-load toggle and speed modifiers through
 * the engine host. Scene tests build objects with Make, step frames through EngineHost and then
 * read component state. Modificator is checked as a plain object with no scene.
 */
using UnityEngine;
using Xunit;

public class PathAndDebugTests : GameTest
{
    [Fact]
    public void J28_PathArrowPointsAtTheGroundBelowTheAimAndTrajectoryFallsUnderGravity()
    {
        ShowPath path = null;
        Make("Ground", go =>
        {
            go.tag = "Ground";
            go.transform.position = new Vector3(0, -0.5f, 0);
            // The 1-unit-tall box is centred at y = -0.5, so its top face lies at y = 0, the
            // height of both expected path points.
            go.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        });
        Make("Path", go =>
        {
            go.AddComponent<MeshFilter>();
            path = go.AddComponent<ShowPath>();
            path.aim = Make("Aim", aim =>
            {
                aim.transform.position = new Vector3(3, 2, 4);
                aim.transform.rotation = Quaternion.Euler(-90, 0, 0);
            });
        });
        // The LineRenderer is read after only one frame, so Trajectory must have filled its 20
        // points by then.
        Trajectory trajectory = Make("Thrower", go => go.AddComponent<Trajectory>().power = 10).GetComponent<Trajectory>();
        EngineHost.Frame();
        LineRenderer line = trajectory.GetComponent<LineRenderer>();

        // Vertex 2 of the generated mesh is read as the arrow tip, and it must agree with
        // myPoint().
        Vector3 tip = path.GetComponent<MeshFilter>().mesh.vertices[2];
        Assert.Equal(new Vector3(3, 0, 4), tip);
        Assert.Equal(new Vector3(3, 0, 4), path.myPoint());
        Assert.Equal(20, line.positionCount);
        Assert.Equal(3.8f, line.GetPosition(19).z, 3);
        Assert.Equal(-0.7456f, line.GetPosition(19).y, 3);
    }

    [Fact]
    public void J32_SlowDownButtonStartsTheLoadAndFpsIsCounted()
    {
        SlowDownCPU cpu = Make("Cpu", go => go.AddComponent<SlowDownCPU>()).GetComponent<SlowDownCPU>();
        EngineHost.Frame();
        // Screen y grows upward, so this puts the click 50 pixels in from the left and from the
        // top edge, in the upper-left corner.
        EngineHost.MousePosition = new Vector3(50, Screen.height - 50, 0);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(0, false);
        // Running 0.6 s gives the counter time to settle, and 60 is then expected within one
        // decimal.
        EngineHost.Run(0.6f);

        Assert.True(cpu.work);
        Assert.Equal(60f, cpu.fps, 1);
    }

    [Fact]
    public void J32_ModificatorAddsOrMultipliesAndIsNeutralWhenOff()
    {
        Modificator add = new Modificator(Modificator.Type.Speed, Modificator.Action.Add, 2, 1);
        Modificator times = new Modificator(Modificator.Type.Speed, Modificator.Action.Multiply, 3, 1);
        // Add gives 5 + 2 = 7 and Multiply gives 5 * 3 = 15.
        Assert.Equal(new[] { 7f, 15f }, new[] { add.Apply(5), times.Apply(5) });
        add.enabled = false;
        times.enabled = false;
        // Once disabled, both return their input unchanged. A lifeTime of 1, the constructor's
        // last argument, is expected back even after 9 is assigned.
        times.lifeTime = 9;
        Assert.Equal(new[] { 5f, 5f, 1f }, new[] { add.Apply(5), times.Apply(5), times.lifeTime });
    }
}
