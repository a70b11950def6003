// The third level, built by the same level builder as R1L1 and R1L2 (see LevelScenes.cs for the
// room's coordinates). It teaches bouncing and ends the game with the credits.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The third level, in Region4 (guided waypoints on): walking in, the drone shoots
        /// a waypoint onto the white surface on the left wall; port 1 stands behind a wall in the
        /// front left corner, reached by bouncing a waypoint off the left wall (from the first
        /// trigger, turn 45 degrees left and fire). Port 2, on the right wall, is straight ahead
        /// facing +x from (0, 1, 20); docking there rolls the credits.</summary>
        static LevelLayout R1L3()
        {
            LevelLayout level = new LevelLayout();
            level.name = "R1L3";
            level.region = LevelManager.Region.Region4;
            level.scriptables = typeof(R1L3Scriptables);
            level.nextLevel = string.Empty;
            level.ammo = 3;
            level.playerSpawn = new Vector3(0f, 1f, 1f);
            level.drone = new Vector3(-6f, 1.6f, 8f);
            level.droneActive = true;
            level.exitX = 17f;
            level.walls = new[] { new Box(-14f, 0f, 22f, -12f, 6f, 30f) };
            level.surfaces = new[] { new Box(-20f, 0.5f, 12f, -19.8f, 3.5f, 16f) };
            level.zones = new[]
            {
                new Zone(new Vector3(-17f, 1.6f, 29f), new Vector3(-11f, 1.6f, 30f), Vector3.back),
                new Zone(new Vector3(19f, 1.6f, 20f), new Vector3(20f, 1.6f, 26f), Vector3.left)
            };
            level.triggers = new[]
            {
                new TutorialSpot(new Box(-3f, 0f, 3f, 3f, 3f, 5f), "Plain walls bounce Waypoints. Bounce one off the left wall into the port behind the wall, then press *Launch*.", false),
                new TutorialSpot(new Box(-3f, 0f, 7f, 3f, 3f, 9f), string.Empty, false),
                new TutorialSpot(new Box(-3f, 0f, 11f, 3f, 3f, 13f), "Out of Waypoints? Press *Return* to take them back.", false),
                new TutorialSpot(new Box(-3f, 0f, 2f, 3f, 3f, 2.9f), "Hold *Preview* to see where a Waypoint will go.", true)
            };
            return level;
        }
    }
}
