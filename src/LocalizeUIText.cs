/*
 * Hides a UI Text when the object wakes, then, once Localizator is initialized, replaces the text
 * with its localized form, shows it again and removes this component so the translation runs only
 * once. Start, Update and ForceUpdate all lead into MakeLocalized. When playing in the editor, an
 * uninitialized Localizator is forced to initialize instead of waiting.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeUIText : MonoBehaviour {
    private Text text;

    private void Awake() {
        if (!text) {
            text = GetComponent<Text>();
            if (text) {
                // Hidden so the untranslated text is not visible before localization.
                text.enabled = false;
            }
        }

        if (!text) {
            // With no Text there is nothing to localize, so the component removes itself.
            Destroy(this);
        }
    }

    private void Start() {
        if (Localizator.isInited) {
            MakeLocalized();
        }
    }

    public void ForceUpdate() {
        MakeLocalized();
    }

    void Update() {
        // Retries every frame until Localizator is ready. The Destroy in MakeLocalized ends this
        // polling.
        if (text) {
            MakeLocalized();
        }
    }

    void MakeLocalized() {
        if (Application.isPlaying) {
            if (Localizator.isInited) {
                if (!text) {
                    text = GetComponent<Text>();
                }

                // The current text serves as the lookup input, so it must be replaced only once.
                text.text = Localizator.Localize(text.text);
                text.enabled = true;
                // Unity defers destruction to the end of the frame, so the lines below still run.
                Destroy(this);
                if(gameObject.GetComponent<TextToLower>() != null)
                    gameObject.GetComponent<TextToLower>().ToUpperText();
            } else if (Application.isEditor) {
                if (!text) {
                    text = GetComponent<Text>();
                }

                Localizator.ForceInit ();
                text.text = Localizator.Localize(text.text);
                text.enabled = true;
                Destroy(this);
                if(gameObject.GetComponent<TextToLower>() != null)
                    gameObject.GetComponent<TextToLower>().ToUpperText();
            }
        }
    }
}
