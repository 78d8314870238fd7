using Cinemachine;
using UnityEngine;
using Xunit;

public class GameTests : World
{
    static GameObject Manager()
    {
        GameObject manager = new GameObject("GameManager");
        manager.AddComponent<CharacterManager>();
        manager.AddComponent<AudioSource>();
        manager.AddComponent<GameManager>();
        return manager;
    }

    [Fact]
    public void FirstManagerIsKeptAndLaterCopiesDestroyThemselves()
    {
        GameObject first = Manager();
        GameObject copy = Manager();
        Frames(1);

        Assert.Same(first.GetComponent<GameManager>(), GameManager.instance);
        Assert.Same(first.GetComponent<CharacterManager>(), GameManager.charMan);
        Assert.Equal("DontDestroyOnLoad", first.scene.name);
        Assert.False(first == null);
        Assert.True(copy == null);
    }

    [Fact]
    public void MusicPlaysFromTheFirstFrame()
    {
        AudioSource music = Manager().GetComponent<AudioSource>();
        Assert.False(music.isPlaying);

        Frames(1);

        Assert.True(music.isPlaying);
    }

    [Fact]
    public void EscapeQuitsOnlyInTheFrameItWentDown()
    {
        int quits = 0;
        Application.quitting += () => quits++;
        Manager();

        Frames(1);
        Assert.Equal(0, quits);
        Engine.PressKey("escape");
        // Pressed between frames, escape is down in the second frame only, so the two frames raise
        // quitting once.
        Frames(2);

        Assert.Equal(1, quits);
    }

    [Fact]
    public void CharacterChoiceIsReadThroughTheManager()
    {
        GameObject manager = Manager();
        // No frame has run yet, so charMan has been set during the AddComponent calls.
        Assert.Equal(CharacterManager.Characters.CharacterOne, GameManager.charMan.selectedCharacter);

        manager.GetComponent<CharacterManager>().selectedCharacter = CharacterManager.Characters.CharacterThree;

        Assert.Equal(CharacterManager.Characters.CharacterThree, GameManager.charMan.selectedCharacter);
    }

    [Fact]
    public void CameraKeepsTheTargetWidthInView()
    {
        GameObject camera = new GameObject("Camera");
        CinemachineVirtualCamera virtualCamera = camera.AddComponent<CinemachineVirtualCamera>();
        camera.AddComponent<ScalableCamera>().myVirtualCam = virtualCamera;
        // A ScalableCamera with no virtual camera set must not stop the frame.
        new GameObject("Unset").AddComponent<ScalableCamera>();

        Frames(1);
        // At 1920x1080 a size of 4.5 shows 2 × 4.5 × 16/9 = 16 units across; at 1024x768, 2 × 6 ×
        // 4/3 is again 16.
        Assert.Equal(4.5f, virtualCamera.m_Lens.OrthographicSize, 3);

        Screen.SetResolution(1024, 768, false);
        Frames(1);
        Assert.Equal(6.0f, virtualCamera.m_Lens.OrthographicSize, 3);
    }

    [Fact]
    public void CircleIsDrawnFromTwentyDegreesAndCloses()
    {
        GameObject circle = new GameObject("Circle");
        LineRenderer line = circle.AddComponent<LineRenderer>();
        CircleLineRenderer drawer = circle.AddComponent<CircleLineRenderer>();
        drawer.segments = 36;
        drawer.xradius = 3;
        drawer.yradius = 2;

        Frames(1);

        Assert.Equal(37, line.positionCount);
        Assert.False(line.useWorldSpace);
        for (int i = 0; i < 37; i++)
        {
            // Point i lies at 20 + 10i degrees, with x from the sine times the x radius and y from
            // the cosine times the y radius; point 36, at 380 degrees, repeats point 0.
            float angle = (20 + i * 10) * Mathf.Deg2Rad;
            Near(new Vector3(Mathf.Sin(angle) * 3, Mathf.Cos(angle) * 2, 0), line.GetPosition(i));
        }
        Near(line.GetPosition(0), line.GetPosition(36));
    }
}
