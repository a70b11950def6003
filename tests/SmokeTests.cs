using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void Builds()
    {
        Engine.Reset();
        GameObject go = new GameObject("x");
        Assert.True(go.activeInHierarchy);
    }
}
