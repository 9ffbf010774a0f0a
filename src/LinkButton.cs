/*
 * Turns a child Text named Text into a clickable link. At Start it lays an underline copy over the
 * text and adds a Button that opens m_url.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LinkButton: MonoBehaviour {
    private Text linkText;
    public string m_url;

    private void Awake()
    {
        linkText = transform.Find("Text").GetComponent<Text>();
    }

    private void Start()
    {
        CreateLink(linkText, onButtonClick);
    }

    public void CreateLink(Text text, UnityAction onClickBtn) {
        if (text == null) {
            return;
        }

        // Instantiate clones the whole Text object, which is then made a child stretched over the
        // original and refilled with underscores.
        Text underline = GameObject.Instantiate(text);
        underline.name = "Underline";
        underline.transform.SetParent(text.transform);

        RectTransform rect = underline.rectTransform;
        underline.transform.localScale = Vector3.one;
        rect.anchoredPosition3D = Vector3.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.anchorMin = Vector2.zero;

        underline.text = "_";
        float width = underline.preferredWidth;
        // The underscore count matches the text width. For example, text 100 wide and an
        // underscore 10 wide gives 10, built by the loop from one to ten characters; a count of 0
        // or 1 leaves a single underscore.
        int count = (int) Mathf.Round(text.preferredWidth / width);
        for (int i = 1; i < count; i++) {
            underline.text = underline.text + "_";
        }

        text.gameObject.AddComponent<Button>().onClick.AddListener(onClickBtn);
    }

    private void onButtonClick() {
        // An empty or unset m_url makes the click do nothing.
        if (string.IsNullOrEmpty(m_url)) {
            return;
        }

        Application.OpenURL(m_url);
    }
}
