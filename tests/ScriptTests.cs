/*
 * Checks example scripts against a simulated engine. Each test builds objects or makes calls,
 * advances simulated time with Engine.RunFrame or Engine.RunSeconds, and then asserts on the
 * resulting state. The three tests cover hue colours on a cube, music fades, and a door that moves
 * between two positions.
 */
using ProBuilder2.Common;
using ProBuilder2.Examples;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    public ScriptTests()
    {
        // xUnit builds a fresh instance for each test, so every test starts from a newly booted
        // host whose output is discarded.
        TestData.Boot(System.IO.TextWriter.Null);
        Engine.RunSeconds(0.2f);
    }

    [Fact]
    public void HueCubeGivesEachCornerItsHue()
    {
        new GameObject("Hue Cube").AddComponent<HueCube>();
        // The pb_Object is looked up only after one frame, so this relies on HueCube having
        // created the cube by then.
        Engine.RunFrame();
        pb_Object cube = Object.FindObjectOfType<pb_Object>();
        Color[] colors = cube.colors;

        // Hues 0, 45, ... 315 degrees at full saturation and value.
        float[] rgb = { 1, 0, 0, 1, .75f, 0, .5f, 1, 0, 0, 1, .25f, 0, 1, 1, 0, .25f, 1, .5f, 0, 1, 1, 0, .75f };
        Assert.Equal(8, cube.sharedIndices.Length);
        for (int i = 0; i < 8; i++)
        {
            // Every vertex in shared group i must carry hue i×45°. For example, i = 2 reads
            // rgb[6..8] = (.5, 1, 0), which is 90°.
            foreach (int vertex in cube.sharedIndices[i].array)
            {
                Assert.Equal(rgb[i * 3], colors[vertex].r, 3);
                Assert.Equal(rgb[i * 3 + 1], colors[vertex].g, 3);
                Assert.Equal(rgb[i * 3 + 2], colors[vertex].b, 3);
            }
        }
    }

    [Fact]
    public void MusicFadesInAndOut()
    {
        AudioClip theme = Example.Scenes.Clip("Theme", 60f);
        Audio.PlayMusic(theme, 1f);
        Assert.Same(theme, Audio.music.clip);
        Assert.True(Audio.music.loop);
        Engine.RunSeconds(0.5f);
        // Halfway through a one-second fade the volume sits between 0.2 and 0.5. By 1.1 seconds it
        // has settled at 0.7.
        Assert.InRange(Audio.music.volume, 0.2f, 0.5f);
        Engine.RunSeconds(0.6f);
        Assert.Equal(0.7f, Audio.music.volume, 3);

        Audio.StopMusic(1f);
        Engine.RunSeconds(0.5f);
        Assert.InRange(Audio.music.volume, 0.2f, 0.5f);
        Assert.True(Audio.music.isPlaying);
        Engine.RunSeconds(0.6f);
        Assert.False(Audio.music.isPlaying);

        Audio.PlayMusic(theme, 707f);
        Assert.False(Audio.music.loop);
        Assert.True(Audio.music.isPlaying);

        // Music played during a fade-out stops the fade-out.
        Audio.StopMusic(1f);
        Engine.RunSeconds(0.5f);
        // The fade-out would end during the next 0.6 seconds, so this checks that the music keeps
        // playing at full volume.
        Audio.PlayMusic(theme);
        Engine.RunSeconds(0.6f);
        Assert.True(Audio.music.isPlaying);
        Assert.Equal(0.7f, Audio.music.volume, 3);
    }

    [Fact]
    public void VectorLerpMovesThereAndBack()
    {
        GameObject door = new GameObject("Door");
        door.transform.position = new Vector3(1f, 0f, 0f);
        EnvironmentVectorLerp lerp = door.AddComponent<EnvironmentVectorLerp>();
        // The private fields are set by name, so renaming them breaks this test.
        Engine.SetField(lerp, "m_targetPosition", new Vector3(1f, 3f, 0f));
        Engine.SetField(lerp, "m_moveTime", 1f);

        door.SendMessage("OnPortTriggerable");
        Engine.RunSeconds(0.5f);
        Assert.InRange(door.transform.position.y, 1f, 2f);
        Engine.RunSeconds(0.6f);
        Assert.Equal(new Vector3(1f, 3f, 0f), door.transform.position);

        lerp.ToggleMoveOpposite();
        door.SendMessage("OnPortTriggerable");
        Engine.RunSeconds(1.1f);
        Assert.Equal(new Vector3(1f, 0f, 0f), door.transform.position);

        lerp.ToggleMoveOpposite();
        door.SendMessage("OnPortTriggerable");
        Engine.RunSeconds(0.5f);
        // Resetting mid-move must leave the door back at its starting position.
        lerp.ResetObject();
        Engine.RunSeconds(0.6f);
        Assert.Equal(new Vector3(1f, 0f, 0f), door.transform.position);
    }
}
