// Stand-in for the post-processing stack: only the chromatic aberration switch of a camera's profile.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile = new PostProcessingProfile();
    }

    public class PostProcessingProfile
    {
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
    }

    public class ChromaticAberrationModel
    {
        public bool enabled;
    }
}
