using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class SceneLoader : MonoBehaviour
    {
        /// <summary>
        /// With showLoading the scene loads once the loading popup is shown, which then hides.
        /// </summary>
        public void LoadScene(SceneName name, bool showLoading)
        {
            if (!showLoading)
            {
                SceneManager.LoadScene(name.ToString());
                return;
            }
            var loading = Singleton<UICommon>.Instance.Loading;
            loading.Show(() =>
            {
                SceneManager.LoadScene(name.ToString());
                loading.Hide();
            });
        }
    }
}
