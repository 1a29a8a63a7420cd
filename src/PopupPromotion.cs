/*
 * Promotes another game. When url is set, Awake downloads a JSON list and keeps only the entries
 * that pass removeExcluded. One of them is picked at random, and its landscape or portrait image
 * is downloaded according to screenType. The popup is shown only once that image loads. Yes hides
 * the popup and opens the store page for the chosen game's Android id, and No just hides it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// Adds an enable flag to the wrapped list. JsonUtility leaves the flag false when the JSON lacks
/// it, and parseJson then returns null.
/// </summary>
public class PromoJson : JsonWrapper<GamePromo>
{
    public bool enable;
}
public class PopupPromotion : Game.DotweenPopup
{
    public const string PRODUCT_ID_IOS = "";
    public ScreenType screenType;
    [Header("UI")]
    [SerializeField]
    Image m_ImagePromo;
    [SerializeField]
    Button m_YesButton;
    [SerializeField]
    Button m_NoButton;
    const string IOSLinkStore = "itms-apps://itunes.apple.com/app/id";
    const string AndroidLinkStore = "market://details?id=";
    /// <summary>
    /// Set by randomGame; OnClickedYes reads its Android id.
    /// </summary>
    GamePromo m_CurrentGame = null;
    public string url = string.Empty;
    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        m_YesButton.onClick.AddListener(OnClickedYes);
        m_NoButton.onClick.AddListener(() => Hide());
        // With an empty url no promotion is loaded, and this code never shows the popup.
        if(!string.IsNullOrEmpty(url))
        {
            StartCoroutine(loadJson());
        }
    }

    IEnumerator loadJson()
    {
        var www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            var json = www.text;
            Debug.Log("Long" + www.text);
            randomGame(json);
        }
        else
        {
            Debug.Log("-------------Cannot connect to server");
        }
    }
    protected void OnClickedYes()
    {
        Hide();
        string url = AndroidLinkStore + m_CurrentGame.android_id;
        Application.OpenURL(url);
    }

    List<GamePromo> parseJson(string json)
    {
        PromoJson load = JsonUtility.FromJson<PromoJson>(json);
        if (!load.enable)
        {
            return null;
        }
        var list = load.Data;
        if (list != null)
        {
            removeExcluded(ref list);
            return list;
        }
        return null;
    }

    void removeExcluded(ref List<GamePromo> list)
    {
        var length = list.Count;
        // Walking backwards keeps RemoveAt from shifting entries that are not yet checked.
        for (int i = length - 1; i >= 0; i--)
        {
            var game = list[i];
            // An entry is dropped when it is this app itself, has an empty ios_id, or fails
            // IsAndroidAvailable.
            bool isExcluded = game.android_id.Equals(Application.identifier) ||
                game.ios_id.Equals(string.Empty);
            isExcluded = isExcluded || !game.IsAndroidAvailable();
            if (isExcluded)
            {
                list.RemoveAt(i);
                continue;
            }
        }
    }

    void randomGame(string json)
    {
        List<GamePromo> listGame = parseJson(json);
        if (listGame != null && listGame.Count > 0)
        {
            // The int overload of Random.Range excludes its maximum, so with 4 games the index is
            // 0 to 3.
            int index = UnityEngine.Random.Range(0, listGame.Count);
            m_CurrentGame = listGame[index];
            loadGame(m_CurrentGame);
        }
    }

    IEnumerator loadImage(string imageURL, Action<Sprite> onCompleted)
    {
        var www = new WWW(imageURL);
        yield return www;
        if (www.error == null)
        {
            Texture2D tex = www.texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            onCompleted(sp);
        }
        else
        {
            // A failed image passes null, and loadGame then skips showing the popup.
            onCompleted(null);
        }
    }

    void loadGame(GamePromo game)
    {
        var imageLink = screenType == ScreenType.Landscape ? game.image_landscape : game.image_portrait;
        StartCoroutine(loadImage(imageLink, (Sprite sprite) =>
        {
            Debug.Log("Sprite: " + (sprite != null));
            if (sprite != null)
            {
                m_ImagePromo.sprite = sprite;
                Show();
            }
        }));
    }
}
