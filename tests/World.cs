using UnityEngine;
using Xunit;

// The stand-in's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a fresh world, and builds objects as the game's scenes would hold them.
/// </summary>
public abstract class World
{
    protected World()
    {
        Engine.Reset();
        GameManager.instance = null;
        GameManager.charMan = null;
    }

    protected static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(deltaTime);
        }
    }

    protected static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    protected static T Device<T>(string name, string tag = "Untagged") where T : BaseUsableObject, new()
    {
        GameObject device = new GameObject(name) { tag = tag };
        device.AddComponent<LineRenderer>();
        if (typeof(T) == typeof(BeamSplitter))
        {
            Child(device, "Canvas", typeof(RectTransform));
        }
        return device.AddComponent<T>();
    }

    protected static BaseUsableObject Device(System.Type type)
    {
        return type == typeof(SignalDirector) ? Device<SignalDirector>("Device") : type == typeof(BeamSplitter) ? Device<BeamSplitter>("Device") : Device<PredeterminedSignalPath>("Device");
    }

    /// <summary>
    /// A target with a box of size 2 at the given distance ahead of a director at the origin.
    /// </summary>
    protected static SignalTarget Target(float z, string tag = "Triggerable")
    {
        SignalTarget target = Device<SignalTarget>("Target", tag);
        target.transform.position = new Vector3(0, 0, z);
        target.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        return target;
    }

    protected static SignalDirector Director()
    {
        SignalDirector director = Device<SignalDirector>("Director");
        director.lineRend = director.GetComponent<LineRenderer>();
        director.rayCastObject = Child(director.gameObject, "Ray");
        return director;
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }
}
