// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the project's layer table.
// The table holds the engine's built-in layers and the user layers the game's code names
// (NameToLayer("Hero"), the ObjectLayer physics and trigger layers).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            s_Names[8] = "Hero";
            s_Names[9] = "PhysicsScene";
            s_Names[10] = "PhysicsMetal";
            s_Names[11] = "PhysicsWater";
            s_Names[12] = "MissionTrigger";
        }

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? (s_Names[layer] ?? "") : "";
        }
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (s_Names[i] == layerName) return i;
            return -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }
}
