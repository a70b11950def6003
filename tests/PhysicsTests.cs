using Example;
using UnityEngine;
using Xunit;

// Trigger volumes the player walks through, with the player as a CharacterController tagged "Player".
public class PhysicsTests
{
    private CharacterController m_player;

    public PhysicsTests()
    {
        Engine.Reset();
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0f, 1f, 0f);
        m_player = player.AddComponent<CharacterController>();
    }

    private static GameObject Volume(string name, float z)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(0f, 1f, z);
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    private void WalkTo(float z)
    {
        m_player.Move(new Vector3(0f, 0f, z - m_player.transform.position.z));
        Engine.RunFrames(2);
    }

    [Fact]
    public void PlatformParentingCarriesThePlayerWhileOnIt()
    {
        GameObject platform = Volume("Platform", 5f);
        platform.AddComponent<PlatformParenting>();

        WalkTo(5f);
        Assert.Same(platform.transform, m_player.transform.parent);
        WalkTo(10f);
        Assert.Null(m_player.transform.parent);
    }

    [Fact]
    public void PlayerTriggerableRaisesThePlatformOnce()
    {
        GameObject target = new GameObject("Lift");
        Platform lift = target.AddComponent<Platform>();
        Engine.SetField(lift, "m_targetHeight", 3f);
        Engine.SetField(lift, "m_raiseTime", 1f);
        GameObject trigger = Volume("Trigger", 5f);
        Engine.SetField(trigger.AddComponent<PlayerTriggerable>(), "m_targetObject", target);

        WalkTo(5f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(3f, target.transform.position.y, 3);

        target.transform.position = Vector3.zero;
        WalkTo(0f);
        WalkTo(5f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(0f, target.transform.position.y, 3);
    }

    [Fact]
    public void PlaySoundTriggerPlaysOnceThenGoes()
    {
        GameObject trigger = Volume("Sound", 5f);
        trigger.AddComponent<AudioSource>().clip = Scenes.Clip("sting", 1f);
        trigger.AddComponent<PlaySoundTrigger>();
        int plays = 0;
        Engine.soundStarted += delegate { plays++; };

        WalkTo(5f);
        Assert.Equal(1, plays);
        Assert.True(trigger != null);
        Engine.RunSeconds(1.5f);
        Assert.True(trigger == null);
    }
}
