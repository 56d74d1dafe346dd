// Stand-in for UnityEngine (CoreModule): LayerMask and the game's fixed layer table.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] _names = BuildNames();

        public int value;

        /// <summary>
        /// The names are a fixed table here; in Unity they come from the project's tag and layer
        /// settings.
        /// </summary>
        private static string[] BuildNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Ground";
            names[9] = "Enemy";
            names[10] = "Player";
            names[11] = "Environment";
            names[12] = "Collider";
            names[13] = "EnemyThroughEnemy";
            names[14] = "Untouchable";
            names[15] = "WalkableGround";
            names[16] = "RoomBorder";
            names[17] = "DangerZone";
            names[18] = "Obstacle";
            names[19] = "Waypoint";
            return names;
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(_names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? _names[layer] ?? "" : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }
}
