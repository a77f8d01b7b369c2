// Stand-in of the Unity engine's built-in components for building and running the game scripts
// here: plain fields, as nothing renders.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float range;
        public float spotAngle;
        public float intensity;
    }

    public class LensFlare : Behaviour
    {
        public float brightness;
    }

    public class Animator : Behaviour
    {
    }

    public class ReflectionProbe : Behaviour
    {
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size;
    }
}
