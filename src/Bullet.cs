using UnityEngine;

/// <summary>
/// Machine-gun bullet on the bullet prefab's first child. A hit on a vehicle other than the shooter
/// deals damage by the target's armour, as a rocket does, with a hit sound; any hit other than the
/// shooter removes the bullet.
/// </summary>
public class Bullet : MonoBehaviour
{
    public int damage_0;
    public int damage_1;
    public int damage_2;
    public int damage_3;
    public GameObject iGameObject;

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject == iGameObject)
        {
            return;
        }
        MachineParametrs target = col.gameObject.GetComponent<MachineParametrs>();
        if (target != null)
        {
            int[] damage = { damage_0, damage_1, damage_2, damage_3 };
            AudioClip[] sounds = target._armor.armT == ArmorType.none ? GameController.Instance.noArmor : GameController.Instance.yesArmor;
            SoundPlayer.Instance.Play(sounds[Random.Range(0, sounds.Length)], 1f);
            target.Weakening(damage[(int)target._armor.armT], iGameObject.GetComponent<MachineParametrs>(), GameController.Instance.bulletIcon);
        }
        Destroy(transform.root.gameObject);
    }
}
