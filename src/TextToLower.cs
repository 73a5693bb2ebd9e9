using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts its label in upper case once LocalizeUIText has translated it.
/// </summary>
public class TextToLower : MonoBehaviour
{
    public void ToUpperText()
    {
        Text text = GetComponent<Text>();
        text.text = text.text.ToUpper();
    }
}
