using System.Collections;
using Xunit;

// the scene and the frame count are static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WaitForTests
{
    [Fact]
    public void FramesYieldsCountTimesAndNoneForZeroOrLess()
    {
        Assert.Equal(3, count(WaitFor.Frames(3)));
        Assert.Equal(0, count(WaitFor.Frames(0)));
        Assert.Equal(0, count(WaitFor.Frames(-2)));
    }

    private static int count(IEnumerator frames)
    {
        int n = 0;
        while (frames.MoveNext())
        {
            n++;
        }
        return n;
    }
}
