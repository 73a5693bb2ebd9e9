/*
 * A homing rocket fired by the machine in iGameObject. At Start it picks a target among
 * GameController's machines, keeping only those seen by a raycast from the shooter and lying
 * inside a forward cone. After a 0.1 s delay, Update turns it to face that target every frame. On
 * hitting anything other than its shooter, it spawns an effect and deals armour-based,
 * distance-scaled damage to every other machine within DamageDistance. It then destroys itself and
 * plays a 3D sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public float Speed;
    Rigidbody _rig;
    public int damage_0;
    public int damage_1;
    public int damage_2;
    public int damage_3;
    public int Damage;
    GameObject[] Bots;
    Transform Target;
    Transform startPos;
    public float MinDistance;
    public float DamageDistance;
    float mDistance;
    float dDistance;
    float timerStart;
    public GameObject hitRocketEffect;
    public AudioClip[] _damageSound;
    public AudioClip[] _startSound;
    public GameObject iGameObject;
    float angle;
    private Transform targ;
    float speedRocket;
    private bool rocetLerped;
    float dist = 10000f;
    float dis = 1000f;

    private void Awake()
    {
        _rig = this.GetComponent<Rigidbody>();
        // The public distances are copied once here, so changing them after Awake has no effect on
        // this rocket.
        mDistance = MinDistance;
        dDistance = DamageDistance;
        timerStart = 0.1f;
        startPos = transform;
    }

    private void Start()
    {
        // The first pick measures the other one of the first two machines: machine 1 if the
        // shooter is machine 0, otherwise machine 0. At least two machines must exist. That
        // machine's distance and angle are stored even when it fails the visibility or cone test,
        // and they become the bar later candidates must beat.
        if (iGameObject == GameController.Instance.allMachines[0].gameObject)
        {
            dis = Vector3.Distance(gameObject.transform.position, GameController.Instance.allMachines[1].gameObject.transform.position);
            var targetDir = (GameController.Instance.allMachines[1].gameObject.transform.position - gameObject.transform.position).normalized;
            // Both vectors are unit length, so the dot product is the cosine of the angle off the
            // nose. The 0.3 threshold is a cone of about 72.5° to each side.
            angle = Vector3.Dot(targetDir, gameObject.transform.forward);

            if (GetVisibleCar(GameController.Instance.allMachines[1].gameObject.transform) && angle > 0.3f)
            {
                targ = GameController.Instance.allMachines[1].gameObject.transform;
            }
        }
        else
        {
            dis = Vector3.Distance(gameObject.transform.position, GameController.Instance.allMachines[0].gameObject.transform.position);
            var targetDir = (GameController.Instance.allMachines[0].gameObject.transform.position - gameObject.transform.position).normalized;
            angle = Vector3.Dot(targetDir, gameObject.transform.forward);

            if (GetVisibleCar(GameController.Instance.allMachines[0].gameObject.transform) && angle > 0.3f)
            {
                targ = GameController.Instance.allMachines[0].gameObject.transform;
            }
        }

        // The first visible machine within the cone (dot > 0.3) is picked; a later one replaces the
        // pick only if it is also nearer and more head-on.
        for (int i = 0; i < GameController.Instance.allMachines.Count; i++)
        {
            if (iGameObject != GameController.Instance.allMachines[i].gameObject)
            {
                var targetDir = (GameController.Instance.allMachines[i].gameObject.transform.position - gameObject.transform.position).normalized;
                float newAngle = Vector3.Dot(targetDir, gameObject.transform.forward);
                float newDis = Vector3.Distance(gameObject.transform.position, GameController.Instance.allMachines[i].gameObject.transform.position);
                // && binds tighter than ||, so this reads (!targ || (newDis < dis && newAngle >
                // angle)), and both the visibility check and the cone check still apply. The
                // seeded machine never replaces itself because both comparisons are strict.
                if ((!targ || newDis < dis && newAngle > angle) && GetVisibleCar(GameController.Instance.allMachines[i].gameObject.transform) && newAngle > 0.3f)
                {
                    dis = newDis;
                    angle = newAngle;
                    targ = GameController.Instance.allMachines[i].gameObject.transform;
                }
            }

        }



        // Target can stay null, and then Update never turns the rocket.
        Target = targ;
        if (iGameObject.tag == "Player")
        {
            // Only rockets fired by the player play a launch sound.
            SoundPlayer.Instance.Play(_startSound[UnityEngine.Random.Range(0, _startSound.Length)],1);
        }
        // speedRocket is taken from the forward (z) component of the ConstantForce's relative
        // force, so that component must exist on the rocket.
        speedRocket = GetComponent<ConstantForce>().relativeForce.z;
    }
    /// <summary>
    /// The ray starts at the shooter, not at the rocket. The result is true when the first collider
    /// hit is tagged Player or Bot, and that collider need not be targCar itself.
    /// </summary>
    bool GetVisibleCar(Transform targCar)
    {
        RaycastHit hit;
        bool targetReached = false;
        if (Physics.Raycast(iGameObject.transform.position, targCar.position - iGameObject.transform.position, out hit))
        {
            if (hit.collider.tag == "Player" || hit.collider.tag == "Bot")
            {
                targetReached = true;
            }
        }
        return targetReached;
    }
    private void Update()
    {
        // Steering waits 0.1 s after Awake, so the rocket first leaves along its launch direction.
        if (timerStart > 0)
        {
            timerStart -= Time.deltaTime;
        }
        else
        {
            if (Target)
                this.transform.LookAt(Target);
        }




    }

    IEnumerator LerpRocket(Transform target)
    {
        rocetLerped = true;

        var startRootation = transform.rotation;
        var t = 0f;

        while (true)
        {
            var dist = Vector3.Distance(target.position, transform.position);
            var speedLerp = (1 - dist / speedRocket);
            var look = Quaternion.LookRotation(target.localPosition - transform.position);
            t += speedLerp;
            transform.rotation = Quaternion.Lerp(startRootation, look, speedLerp);
            yield return null;
        }

    }

    /// <summary>
    /// Hits on the firing machine are ignored. Destroy takes effect at the end of the frame, so the
    /// sound call after it still runs and the contact point is still valid.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject != iGameObject)
        {
            GameObject hitEffect = Instantiate(hitRocketEffect, col.contacts[0].point, Quaternion.identity);
            // The effect object removes itself after 3 seconds.
            Destroy(hitEffect, 3.0f);
            Explode();
            Destroy(this.gameObject);
            SoundPlayer.Instance.Play3D(_damageSound[UnityEngine.Random.Range(0, _damageSound.Length)], col.contacts[0].point, 0.75f, 0.75f);
        }
    }

    /// <summary>
    /// Each machine except the shooter is checked. If it lies closer than dDistance, base damage is
    /// chosen by its armour tier and scaled by the linear falloff. The (int) cast truncates, so 7 ×
    /// 0.6 = 4.2 becomes 4. An armour type outside the four listed leaves Damage at its previous
    /// value.
    /// </summary>
    void Explode()
    {
        var cars = GameController.Instance.allMachines;
        for (int i = 0; i < cars.Count; i++)
        {
            MachineParametrs targetCar = cars[i];
            if (targetCar.gameObject != iGameObject)
            {
                // The shooter's MachineParametrs and the rocket icon are passed to Weakening
                // together with the damage.
                var shooter = iGameObject.GetComponent<MachineParametrs>();
                // Falloff is linear: with a DamageDistance of 5 and a distance of 2, damage is
                // scaled by (5 − 2)/5 = 0.6.
                float targetDistance = (transform.localPosition - targetCar.transform.position).magnitude;
                if (targetDistance < dDistance)
                {
                    if (targetCar._armor.armT == ArmorType.none)
                    {
                        Damage = damage_0;
                    }
                    else if (targetCar._armor.armT == ArmorType.armor_low)
                    {
                        Damage = damage_1;
                    }
                    else if (targetCar._armor.armT == ArmorType.armor_mid)
                    {
                        Damage = damage_2;
                    }
                    else if (targetCar._armor.armT == ArmorType.armor_high)
                    {
                        Damage = damage_3;
                    }
                    targetCar.Weakening((int)(Damage * ((dDistance - targetDistance) / dDistance)), shooter, GameController.Instance.rocketIcon);
                }
            }
        }
    }

    /// <summary>
    /// Clearing velocity and sleeping the body stops the rigidbody from keeping any motion while
    /// the rocket is disabled.
    /// </summary>
    private void OnDisable()
    {
        _rig.velocity = Vector3.zero;
        _rig.Sleep();
    }
}
