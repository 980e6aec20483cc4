// Stand-in of the game engine's serialization namespace (UnityEngine.Serialization): not the engine,
// only what a script's using needs to find.
namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
