using UnityEngine;
using Xunit;

public class JobTests
{
    [Theory]
    [InlineData(100, 1, 100 / 255f, 0)]
    [InlineData(300, 210 / 255f, 1, 0)]
    [InlineData(600, 0, 1, 90 / 255f)]
    [InlineData(800, 0, 190 / 255f, 1)]
    [InlineData(1000, 0, 0, 1)]
    public void GetRGBFollowsTheRamp(float distance, float red, float green, float blue)
    {
        Assert.Equal(new Color(red, green, blue), duplicator.GetRGB(distance));
    }
}
