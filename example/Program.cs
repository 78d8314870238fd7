// The start: does the engine's part for one small level of the game's real classes, running it
// frame by frame in real time through the stand-in until Escape quits.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Cinemachine;
using UnityEngine;

// quit is set by the quitting handler and ends the frame loop; escapeLine is set by the input
// reader task and cleared once the main loop has pressed the key.
bool quit = false, escapeLine = false;
Application.quitting += () =>
{
    Console.WriteLine($"{Time.time:F1} s: Escape pressed, the game quits");
    quit = true;
};

GameObject manager = new GameObject("GameManager");
manager.AddComponent<CharacterManager>();
AudioSource music = manager.AddComponent<AudioSource>();
manager.AddComponent<GameManager>();

GameObject camera = new GameObject("Camera");
CinemachineVirtualCamera virtualCamera = camera.AddComponent<CinemachineVirtualCamera>();
// myVirtualCam is set after Awake has run but before the first frame, by the end of which the lens
// is sized (4.5 at the default 1920x1080).
camera.AddComponent<ScalableCamera>().myVirtualCam = virtualCamera;

GameObject circle = new GameObject("Circle");
LineRenderer circleLine = circle.AddComponent<LineRenderer>();
CircleLineRenderer circleDrawer = circle.AddComponent<CircleLineRenderer>();
// 36 segments give 37 points, the last closing the loop back onto the first.
circleDrawer.segments = 36;
circleDrawer.xradius = 2;
circleDrawer.yradius = 2;

// The puzzle: the director's beam hits the splitter, which lights the path, which lights the target.
GameObject target = new GameObject("Target");
SignalTarget signalTarget = target.AddComponent<SignalTarget>();

GameObject path = new GameObject("Path");
LineRenderer pathLine = new GameObject("PathLine").AddComponent<LineRenderer>();
pathLine.transform.SetParent(path.transform, false);
PredeterminedSignalPath signalPath = path.AddComponent<PredeterminedSignalPath>();
signalPath.gameObjectsToToggleActivation.Add(target);

GameObject splitter = new GameObject("Splitter") { tag = "Triggerable" };
// With the default unit box, the collider spans z 5.5 to 6.5, so a ray along +z from the origin
// enters it at z 5.5.
splitter.transform.position = new Vector3(0, 0, 6);
splitter.AddComponent<BoxCollider>();
new GameObject("Canvas", typeof(RectTransform)).transform.SetParent(splitter.transform, false);
BeamSplitter beamSplitter = splitter.AddComponent<BeamSplitter>();
beamSplitter.rayCastObjects.Add(path);

GameObject director = new GameObject("Director");
new GameObject("Canvas", typeof(RectTransform)).transform.SetParent(director.transform, false);
SignalDirector signalDirector = director.AddComponent<SignalDirector>();
signalDirector.lineRend = director.AddComponent<LineRenderer>();
signalDirector.rayCastObject = new GameObject("Ray");
signalDirector.rayCastObject.transform.SetParent(director.transform, false);
signalDirector.Activate();

// With standard input redirected, a line that reads "escape" stands for the key.
if (Console.IsInputRedirected)
{
    _ = Task.Run(() =>
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            escapeLine |= line.Trim() == "escape";
        }
    });
}

Engine.Frame(1 / 60f);
Console.WriteLine($"Character {GameManager.charMan.selectedCharacter}, music playing {music.isPlaying}, camera size {virtualCamera.m_Lens.OrthographicSize}, circle points {circleLine.positionCount}");

Stopwatch clock = Stopwatch.StartNew();
double last = 0, nextReport = 0.5;
while (!quit)
{
    Thread.Sleep(1000 / 60);
    // Console.KeyAvailable throws when input is redirected, so the redirect test has to come
    // first.
    if (escapeLine || !Console.IsInputRedirected && Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape)
    {
        escapeLine = false;
        // The press becomes a key that is down during the next Frame only.
        Engine.PressKey("escape");
    }
    double now = clock.Elapsed.TotalSeconds;
    // The real elapsed time is the frame length, so Time.time and WaitForSeconds follow the wall
    // clock.
    Engine.Frame((float)(now - last));
    last = now;
    if (Time.time >= nextReport)
    {
        // Reports fall at 0.5, 1.5, 2.5 s and so on, one per second.
        nextReport++;
        Console.WriteLine($"{Time.time:F1} s: beam {signalDirector.lineRend.GetPosition(1).z:F1}, splitter on {beamSplitter.isObjectActive()} (label shown {beamSplitter.canvas.activeSelf}), path lines shown {pathLine.enabled}, target on {signalTarget.isObjectActive()}");
    }
}
