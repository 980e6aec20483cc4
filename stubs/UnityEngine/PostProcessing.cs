// Stand-in of the post-processing stack (UnityEngine.PostProcessing): not the stack, a plain
// replacement that lets the game's scripts run. Nothing is rendered.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour { }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
