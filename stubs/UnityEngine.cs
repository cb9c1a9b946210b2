// Stand-in for the game engine's Vector3 (UnityEngine), which this server-side code can't load:
// only the members that CommonUtil uses.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static Vector3 zero => new Vector3();
    }
}
