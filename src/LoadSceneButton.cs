/*
 * When clicked, this button asks the shared scene loader to load the scene chosen in the
 * inspector.
 */
using Game;
using UnityEngine;

public class LoadSceneButton : BaseAnimation
{
    public SceneName sceneName;

    protected override void Action()
    {
        Game.Singleton<UICommon>.Instance.SceneLoader.LoadScene(sceneName, true);
    }
}
