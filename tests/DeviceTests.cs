using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DeviceTests : World
{
    [Fact]
    public void DirectorCastsItsBeamAndLightsWhatItHits()
    {
        SignalDirector director = Director();
        SignalTarget target = Target(10);
        director.Activate();

        Frames(3);

        // After three frames the beam stops at z 9, short of the target made by Target(10), and
        // lightBeams holds the director exactly once.
        Near(new Vector3(0, 0, 9), director.lineRend.GetPosition(1));
        Assert.Equal(new List<GameObject> { director.gameObject }, target.lightBeams);
    }

    [Fact]
    public void DirectorBeamReleasesWhatItLeavesAndStopsAtUntaggedObjects()
    {
        SignalDirector director = Director();
        SignalTarget far = Target(10);
        SignalTarget near = Target(5);
        director.Activate();
        Frames(1);
        Assert.True(near.DoesContainMe(director.gameObject));

        // Hiding the near target lets the director's next cast pass on to the far one, and the
        // near target drops the director within that same frame.
        near.gameObject.SetActive(false);
        Frames(1);
        Assert.False(near.DoesContainMe(director.gameObject));
        Assert.True(far.DoesContainMe(director.gameObject));

        far.gameObject.SetActive(false);
        Frames(1);
        // With nothing hit, the beam runs out to z 100.
        Near(new Vector3(0, 0, 100), director.lineRend.GetPosition(1));
        Assert.Empty(far.lightBeams);

        // An untagged object stops the beam, which ends at z 2, but is not lit.
        SignalTarget wall = Target(3, "Untagged");
        Frames(1);
        Near(new Vector3(0, 0, 2), director.lineRend.GetPosition(1));
        Assert.Empty(wall.lightBeams);

        // Once the director is deactivated, the beam end falls back to its origin on the next
        // frame.
        director.Deactivate();
        Frames(1);
        Near(Vector3.zero, director.lineRend.GetPosition(1));
    }

    [Fact]
    public void DirectorWithoutRayObjectSkipsTheBeam()
    {
        SignalDirector director = Director();
        // Without a ray object no beam is cast: after a frame its end is still at zero and the
        // target is unlit.
        director.rayCastObject = null;
        SignalTarget target = Target(10);
        director.Activate();

        Frames(1);

        Near(Vector3.zero, director.lineRend.GetPosition(1));
        Assert.Empty(target.lightBeams);
    }

    [Fact]
    public void DirectorLitByOthersTurnsOffWithTheLastAndReleasesItsTarget()
    {
        SignalDirector director = Director();
        SignalTarget target = Target(10);
        GameObject one = new GameObject("One"), two = new GameObject("Two");
        Frames(1);

        director.AddMe(one);
        director.AddMe(two);
        // This frame lets the now active director cast its beam onto the target before its sources
        // are taken away.
        Frames(1);
        director.RemoveMe(one);
        Assert.True(director.isObjectActive());
        Assert.True(target.DoesContainMe(director.gameObject));

        // Removing the last source turns the director off and empties the target's lightBeams
        // within the same call, with no frame in between.
        director.RemoveMe(two);

        Assert.False(director.isObjectActive());
        Assert.Empty(target.lightBeams);
    }

    [Fact]
    public void SplitterFansOutOnceAndDropsOnlyWithTheLastSource()
    {
        BeamSplitter splitter = Device<BeamSplitter>("Splitter");
        SignalTarget hidden = Target(20), shown = Target(30);
        // An inactive listed object is switched on by the splitter's activation, and each listed
        // object gets the splitter once even though two sources light it.
        hidden.gameObject.SetActive(false);
        splitter.rayCastObjects.AddRange(new[] { hidden.gameObject, shown.gameObject });
        GameObject one = new GameObject("One"), two = new GameObject("Two");
        Frames(1);

        splitter.AddMe(one);
        splitter.AddMe(two);
        Assert.True(splitter.isObjectActive());
        Assert.True(hidden.gameObject.activeSelf);
        Assert.Equal(new List<GameObject> { splitter.gameObject }, hidden.lightBeams);
        Assert.Equal(new List<GameObject> { splitter.gameObject }, shown.lightBeams);

        splitter.RemoveMe(one);
        Assert.True(shown.DoesContainMe(splitter.gameObject));
        splitter.RemoveMe(two);

        Assert.False(splitter.isObjectActive());
        Assert.Empty(hidden.lightBeams);
        Assert.Empty(shown.lightBeams);
    }

    [Fact]
    public void LabelIsCentredDetachedAndHidesAfterTheDeviceIsOffForAWhile()
    {
        BeamSplitter splitter = Device<BeamSplitter>("Splitter");
        splitter.transform.position = new Vector3(5, 0, 0);
        splitter.transform.eulerAngles = new Vector3(0, 90, 0);
        GameObject label = splitter.transform.Find("Canvas").gameObject;
        // The label's own offset and angle are discarded: three frames later it has no parent,
        // sits at the splitter's position and has zero angles.
        label.transform.localPosition = new Vector3(1, 2, 3);
        label.transform.eulerAngles = new Vector3(0, 45, 0);

        Frames(3);
        Assert.Null(label.transform.parent);
        Near(new Vector3(5, 0, 0), label.transform.position);
        Near(Vector3.zero, label.transform.eulerAngles);
        Assert.True(label.activeSelf);
        // The fourth frame with the splitter off hides the label.
        Frames(1);
        Assert.False(label.activeSelf);

        splitter.Activate();
        Frames(1);
        Assert.True(label.activeSelf);
        // Two frames off is too short to hide the label again, so after reactivation it stays
        // shown.
        splitter.Deactivate();
        Frames(2);
        splitter.Activate();
        Frames(5);
        Assert.True(label.activeSelf);
    }

    [Fact]
    public void DirectorUsesTheLabelSetByHandOverItsChild()
    {
        SignalDirector director = Director();
        GameObject child = Child(director.gameObject, "Canvas", typeof(RectTransform));
        // A label assigned by hand is the one that is hidden and shown; the child Canvas keeps its
        // parent and stays active.
        director.canvas = new GameObject("Label", typeof(RectTransform));

        Frames(4);

        Assert.False(director.canvas.activeSelf);
        Assert.True(child.activeSelf);
        Assert.NotNull(child.transform.parent);

        director.AddMe(child);
        Frames(1);
        Assert.True(director.canvas.activeSelf);
    }

    [Fact]
    public void PathShowsItsLinesAndLightsItsLinksWhileOn()
    {
        PredeterminedSignalPath path = Device<PredeterminedSignalPath>("Path");
        LineRenderer childLine = Child(path.gameObject, "Line").AddComponent<LineRenderer>();
        SignalTarget target = Target(10);
        path.gameObjectsToToggleActivation.Add(target.gameObject);
        GameObject one = new GameObject("One"), two = new GameObject("Two");
        // Before any source is added, one frame is enough to disable the child's line.
        Frames(1);
        Assert.False(childLine.enabled);

        path.AddMe(one);
        path.AddMe(two);
        Frames(3);
        Assert.True(path.GetComponent<LineRenderer>().enabled);
        Assert.True(childLine.enabled);
        Assert.Equal(new List<GameObject> { path.gameObject }, target.lightBeams);

        path.RemoveMe(one);
        Frames(1);
        // One remaining source keeps the path on and its link lit.
        Assert.True(target.DoesContainMe(path.gameObject));
        path.RemoveMe(two);
        Frames(1);

        Assert.False(childLine.enabled);
        Assert.Empty(target.lightBeams);
    }

    [Fact]
    public void TargetTurnsOnAfterTwoSecondsLit()
    {
        SignalTarget target = Target(10);
        target.AddMe(new GameObject("Beam"));

        // Frame 19 is still off and frame 20 turns the target on, so the two seconds of the name
        // are twenty of the helper's default frames.
        Frames(19);
        Assert.False(target.isObjectActive());
        Frames(1);

        Assert.True(target.isObjectActive());
    }

    [Fact]
    public void TargetGoesOffAtOnceOnlyWhenEveryBeamIsLost()
    {
        SignalTarget target = Target(10);
        GameObject one = new GameObject("One"), two = new GameObject("Two");
        target.AddMe(one);
        target.AddMe(two);
        Frames(20);
        target.RemoveMe(one);
        Assert.True(target.isObjectActive());

        target.RemoveMe(two);
        Assert.False(target.isObjectActive());

        target.AddMe(one);
        Frames(10);
        // Losing the beam and regaining it in the same frame restarts the count: the ten frames
        // already lit do not carry over, and twenty more are needed.
        target.RemoveMe(one);
        target.AddMe(one);
        Frames(19);
        Assert.False(target.isObjectActive());
        Frames(1);
        Assert.True(target.isObjectActive());
    }

    [Theory]
    [InlineData(typeof(SignalDirector))]
    [InlineData(typeof(BeamSplitter))]
    [InlineData(typeof(PredeterminedSignalPath))]
    public void BeamsBlendToTheNewMaterialInAboutTwoSeconds(System.Type type)
    {
        BaseUsableObject device = Device(type);
        LineRenderer[] lines = { device.GetComponent<LineRenderer>(), Child(device.gameObject, "Line").AddComponent<LineRenderer>() };
        device.materialToLerpTo = new Material { color = new Color(1, 1, 1) };
        foreach (LineRenderer line in lines)
        {
            line.material = new Material { color = new Color(0, 0, 0) };
        }
        Frames(1);

        device.LerpMaterial();
        // Half a second in, every line, the child's line included, is partway between black and
        // white.
        Frames(1, 0.5f);
        Assert.All(lines, line => Assert.InRange(line.material.color.r, 0.1f, 0.9f));
        Frames(4, 0.5f);

        // After 2.5 s in all, the blend ends by assigning materialToLerpTo itself to each line,
        // not a copy.
        Assert.All(lines, line => Assert.Same(device.materialToLerpTo, line.material));
    }

    [Fact]
    public void TargetKeepsItsMaterial()
    {
        SignalTarget target = Target(10);
        Material material = new Material();
        target.GetComponent<LineRenderer>().material = material;
        target.materialToLerpTo = new Material();

        target.LerpMaterial();
        // LerpMaterial leaves a target's line material untouched, even after 30 frames.
        Frames(30);

        Assert.Same(material, target.GetComponent<LineRenderer>().material);
    }

    [Theory]
    [InlineData(typeof(SignalDirector))]
    [InlineData(typeof(BeamSplitter))]
    [InlineData(typeof(PredeterminedSignalPath))]
    public void DevicesSwitchByHand(System.Type type)
    {
        IUsable device = Device(type);

        // Activate and Deactivate take effect at once, without a frame.
        device.Activate();
        Assert.True(device.isObjectActive());
        device.Deactivate();
        Assert.False(device.isObjectActive());
    }

    [Fact]
    public void TargetOnlyReportsAndThrowsForWhatItDoesNotOverride()
    {
        SignalTarget target = Target(10);

        Assert.False(target.isObjectActive());
        // A new target reports itself off, and calling Activate on it throws
        // NotImplementedException.
        Assert.Throws<System.NotImplementedException>(() => target.Activate());
    }
}
