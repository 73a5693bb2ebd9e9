/*
 * Fills one kill-feed row with the killer's name, the victim's name and the weapon icon, then
 * destroys the row after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class KilledPanel : MonoBehaviour
{
    public Text killerNickName;
    public Text deadNickName;
    public Image iconKill;

    public void OutputKilled(string killedName, string deadName, Sprite icon) {
        killerNickName.text = killedName;
        deadNickName.text = deadName;
        iconKill.sprite = icon;
        Destroy(this.gameObject, 3f);
    }
}
