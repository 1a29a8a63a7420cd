// Stand-in for UnityEngine.UI.Extensions.HorizontalScrollSnap (Unity UI Extensions library, not
// available here): a paged horizontal scroller, reduced to its page numbers.
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        /// <summary>The page shown at Start.</summary>
        public int StartingScreen;

        public int CurrentPage { get; private set; }

        void Start() { CurrentPage = StartingScreen; }
    }
}
