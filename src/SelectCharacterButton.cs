/*
 * Scene-loading button with two image fields; Start only runs the base setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterButton : LoadSceneButton
{
    public Image player;
    public Image flyer;

    public override void Start()
    {
        base.Start();
    }
}
