/*
 * xUnit tests that run the two scenes built in Program through Engine frames, with a local HTTP
 * listener serving the route and scan texts. Each test starts its server with Serve and disposes
 * it with using, boots scene 0 and runs one frame so the scene's scripts start, then clicks,
 * presses keys, moves the mouse or waits. The tests check positions, line endpoints, colours and
 * the paths requested. Frames are the only clock: Engine.Run turns seconds into 0.02-second
 * frames, and input set on the static Input lasts one frame.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share the engine's static state and the port.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Every path asked of the current server, in order; each Serve clears it, so Assert.Single on
    /// it shows a path was fetched exactly once in that test.
    /// </summary>
    static readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

    // The robot server on 127.0.0.1:8080, serving each test's own texts; any other path is a 404.
    static HttpListener Serve(params (string path, string text)[] files)
    {
        requests.Clear();
        var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:8080/");
        server.Start();
        // Answers one request at a time until the listener is closed by the test's using.
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await server.GetContextAsync();
                var path = context.Request.Url.AbsolutePath;
                requests.Enqueue(path);
                var file = files.FirstOrDefault(f => f.path == path);
                // A path with no entry gives the default tuple, whose null text means 404; an
                // entry with empty text is still served with status 200.
                if (file.text == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(file.text));
                }
                context.Response.Close();
            }
        });
        return server;
    }

    static void Boot()
    {
        // Scenes.Info is static and outlives each test, so the clicked index is reset first; the
        // Frame then starts scene 0's scripts.
        Scenes.Info.buttonClicked = 0;
        Engine.Boot(Scenes.Route, Scenes.Scan);
        Engine.Frame();
    }

    // Clicks the first marker: a frame loads scene 1, the next starts it.
    static void OpenScan()
    {
        Engine.Click(Named("buttonPrefab(Clone)")[0]);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Matches whole names: the template is buttonPrefab, its instances buttonPrefab(Clone).
    /// </summary>
    static List<GameObject> Named(string name) => Engine.Objects.Where(o => o.name == name).ToList();

    /// <summary>
    /// Every line in the loaded scene, as two-decimal endpoint pairs in scene order.
    /// </summary>
    static List<string> Lines() => Engine.Objects.Select(o => o.GetComponent<LineRenderer>()).Where(l => l != null)
        .Select(l => $"{l.GetPosition(0)} -> {l.GetPosition(1)}").ToList();

    /// <summary>
    /// The key counts for this one frame only, since Frame clears Input at its end.
    /// </summary>
    static void Press(HashSet<string> keys, string key)
    {
        keys.Add(key);
        Engine.Frame();
    }

    static void Mouse(float x, float y)
    {
        Input.axes["Mouse X"] = x;
        Input.axes["Mouse Y"] = y;
        Engine.Frame();
    }

    [Fact]
    public void RouteDrawsTheMovesAndPlacesNumberedMarkers()
    {
        using var server = Serve(("/RR", "F2|R90|F3|S|B1|L90|Q5|F4|S"));
        Boot();

        // F2 leaves the origin undrawn; R90 turns local X to minus Y; L90 turns it back.
        Assert.Equal(new[]
        {
            "(-2.00, 0.00, 0.00) -> (-2.00, 3.00, 0.00)",
            "(-2.00, 3.00, 0.00) -> (-2.00, 2.00, 0.00)",
            "(-2.00, 2.00, 0.00) -> (-6.00, 2.00, 0.00)",
        }, Lines());
        var markers = Named("buttonPrefab(Clone)");
        // Markers sit where the moves stood at each S and are numbered from 1 in that order.
        Assert.Equal(new[] { "(-2.00, 3.00, 0.00)", "(-6.00, 2.00, 0.00)" }, markers.Select(m => m.transform.position.ToString()));
        Assert.Equal(new[] { 1, 2 }, markers.Select(m => m.GetComponent<button>().buttonNum));
    }

    [Theory]
    [InlineData("F1|F2|F1x|F3|S", 1)]
    [InlineData(null, 0)]
    public void RouteStopsAtANumberThatIsNoIntegerAndDrawsNothingWithoutServer(string route, int lines)
    {
        // With no route no listener runs, so the fetch cannot connect; using accepts the null and
        // disposes nothing.
        using var server = route == null ? null : Serve(("/RR", route));
        Boot();

        Assert.Equal(lines, Lines().Count);
        Assert.Empty(Named("buttonPrefab(Clone)"));
    }

    [Fact]
    public void ClickOnAMarkerLoadsItsScanAndTheTemplateDoesNothing()
    {
        using var server = Serve(("/RR", "S|S"));
        Boot();

        // The template sits in the scene, but clicking it loads nothing: after a frame the route
        // is still there.
        Engine.Click(Named("buttonPrefab")[0]);
        Engine.Frame();
        Assert.NotEmpty(Named("route"));
        // Index 1 is the second marker, numbered 2; its click sets the shared index and the frame
        // loads scene 1 at its end.
        Engine.Click(Named("buttonPrefab(Clone)")[1]);
        Engine.Frame();
        Assert.Equal(2, Scenes.Info.buttonClicked);
        Assert.NotEmpty(Named("scanner"));
    }

    [Fact]
    public void ScanSpawnsColouredDotsLinkedByLinesOnce()
    {
        using var server = Serve(("/RR", "S"), ("/RS/1", "300,1,600|100"));
        Boot();
        OpenScan();
        // 0.5 seconds runs 25 frames, after which requests must still hold /RS/1 only once.
        Engine.Run(0.5f);

        // The scanner tilts up 1 degree a reading; 1 counts 0 and is dropped; the second row looks back
        // and down, and is raised to y 0.
        var dots = GameObject.FindGameObjectsWithTag("DOT");
        Assert.Equal(new[] { "(0.00, 0.00, 300.00)", "(0.00, 20.94, 599.63)", "(-1.75, 0.00, -99.85)" },
            dots.Select(d => d.transform.position.ToString()));
        Assert.Equal(new[] { duplicator.GetRGB(300), duplicator.GetRGB(600), duplicator.GetRGB(100) },
            dots.Select(d => d.GetComponent<Renderer>().material.color));
        // Only the raised dot links, to its row and to the previous dot: both reach the first one.
        Assert.Equal(new[] { "(0.00, 20.94, 599.63) -> (0.00, 0.00, 300.00)", "(0.00, 20.94, 599.63) -> (0.00, 0.00, 300.00)" }, Lines());
        Assert.Single(requests, "/RS/1");
    }

    [Fact]
    public void MissingScanEndsWithNoDotsAndIsNotFetchedAgain()
    {
        using var server = Serve(("/RR", "S"));
        Boot();
        OpenScan();
        Engine.Run(0.5f);

        Assert.Empty(GameObject.FindGameObjectsWithTag("DOT"));
        // The 404 is not fetched again during the 25 frames.
        Assert.Single(requests, "/RS/1");
    }

    [Theory]
    [InlineData(100, 1, 100 / 255f, 0)]
    [InlineData(300, 210 / 255f, 1, 0)]
    [InlineData(600, 0, 1, 90 / 255f)]
    [InlineData(750, 0, 1, 240 / 255f)]
    [InlineData(900, 0, 120 / 255f, 1)]
    [InlineData(1100, 0, 0, 1)]
    public void GetRGBFollowsTheRamp(float distance, float red, float green, float blue)
    {
        // Assert.Equal uses the Color's field-by-field Equals with no tolerance, so the expected
        // values are built with the same float division by 255f.
        Assert.Equal(new Color(red, green, blue), duplicator.GetRGB(distance));
    }

    [Theory]
    [InlineData(true, "(0.10, 0.00, 0.00)")]
    [InlineData(false, "(0.00, 0.10, 0.00)")]
    public void FlyingCameraPushesUntilAKeyUpAndSpaceGoesBack(bool threeDimention, string push)
    {
        using var server = Serve(("/RR", "S"));
        Boot();
        OpenScan();
        var camera = Named("Main Camera")[0];
        camera.GetComponent<cameraScript>().ThreeDimention = threeDimention;
        var body = camera.GetComponent<Rigidbody>();

        // A yaw of 90 degrees turns forward to X; without ThreeDimention the mouse does nothing and W
        // pushes up.
        Mouse(18, 0);
        Press(Input.keysDown, "w");
        Assert.Equal(push, body.velocity.ToString());
        Engine.Run(1);
        Press(Input.keysUp, "w");
        // After the key up, a second of frames leaves the position unchanged, while the push had
        // moved it from the start.
        var stopped = camera.transform.position;
        Engine.Run(1);
        Assert.Equal(stopped, camera.transform.position);
        Assert.NotEqual(new Vector3(0, 5, -20), stopped);
        // The frame that sees space also applies the pending load at its end, so the route object
        // is back at once.
        Press(Input.keysDown, "space");
        Assert.NotEmpty(Named("route"));
    }

    [Theory]
    [InlineData(0, 100, 85)]
    [InlineData(0, -100, -85)]
    [InlineData(1, 100, 175)]
    public void PitchStopsAtItsClamp(int scene, float push, double pitch)
    {
        using var server = Serve(("/RR", "S"));
        Boot();
        if (scene == 1)
        {
            OpenScan();
        }

        // Sensitivity 5: far past the clamp, then back 5 degrees.
        Mouse(0, push);
        Mouse(0, -Math.Sign(push));
        // For 175 the expected forward.y is sin 175°, about 0.087, the same as for 5°; for 85 it
        // is about 0.996; the check is to 3 decimals.
        Assert.Equal(Math.Sin(pitch * Math.PI / 180), Named("Main Camera")[0].transform.forward.y, 3);
    }

    [Fact]
    public void MouseXModeTurnsTheYawAlone()
    {
        using var server = Serve(("/RR", "S"));
        Boot();
        var camera = Named("Main Camera")[0];
        // Set after Boot's frame has already started camRot.
        camera.GetComponent<camRot>().axes = camRot.RotationAxes.MouseX;

        Mouse(10, 10);
        // Only the yaw turns: the X angle stays 0 though Mouse Y was 10.
        Assert.Equal("(0.00, 50.00, 0.00)", camera.transform.localEulerAngles.ToString());
    }

    [Fact]
    public void LineSpawnedAfterTheStartGoesDissaperAfterLater()
    {
        using var server = Serve(("/RR", "F1|F1"));
        Boot();
        // 6 seconds is 300 frames, after which one line is still drawn.
        Engine.Run(6);
        Assert.Single(Lines());

        // LoadScene only sets the pending index: the first Frame rebuilds scene 0 at its end, the
        // second starts it.
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
        // 4.8 seconds is 240 frames with the line still there; 0.3 more, 15 frames, and it is
        // gone.
        Engine.Run(4.8f);
        Assert.Single(Lines());
        Engine.Run(0.3f);
        Assert.Empty(Lines());
    }
}
