/*
 * Test script: pressing F launches this object along a ballistic arc toward a dart target, and
 * pressing R puts it back. Start records the pose of shootTrans, this object's offset from it, and
 * the forward distance to the target. CaculateVelocity picks a launch velocity so the path rises
 * wantHeight + heightOffset, falls heightOffset and covers that distance in t1 + t2 seconds.
 * FixedUpdate then moves and spins shootTrans and keeps this object at its recorded offset.
 */
using DG.Tweening; 
using RALTADEX.Common.Utility;
using RALTADEX.Darts.GameLogic.Battle;
using UnityEngine; 

public class ShootTest : MonoBehaviour
{

    public DartTarget dartTarget;

    public Transform shootTrans;


    public float wantHeight = 1;
    public float heightOffset = 1;
    public float horizonOffset = 0.1f;

    public float gravity = -10;

    public float fixedDeltaTime = 0.02f;


    float distance;
    float t1;
    float t2;
    float timer;
    Vector3 velocity = Vector3.zero;
    Vector3 initVelocity = Vector3.zero;

    bool shoot = false;


    public float rotateSpeed = 60f;
    public float spinSpeed = 30f;

    float rotAngleX;
    float rotAngleZ;
    float initRotAngleX;
    float initRotAngleZ;

    Vector3 shootTransPos;
    Quaternion shootTransRot;
    Vector3 relativePos;
    Quaternion relativeRot;

    Vector3 initPos;
    Quaternion initRot;

    Vector3 shootTransInitPos;
    Quaternion shootTransInitRot;


    void Awake()
    {
        initPos = transform.position;
        initRot = transform.rotation;
    }


    void Start()
    {
        shootTransInitPos = shootTrans.position;
        shootTransInitRot = shootTrans.rotation;
        shootTransPos = shootTransInitPos;
        shootTransRot = shootTransInitRot;

        rotAngleX = initRotAngleX = shootTrans.rotation.eulerAngles.x;
        rotAngleZ = initRotAngleZ = shootTrans.rotation.eulerAngles.z;

        relativePos = transform.position - shootTrans.position;
        relativeRot = transform.rotation * Quaternion.Inverse(shootTrans.rotation);
        // Distance measured along the target's shooting direction; it becomes the forward travel
        // of the arc.
        distance = Util.GetDirectionDistance(dartTarget.DartTrans.position, shootTrans.position, dartTarget.ShootForwardDirection);
        // This sets the global physics step for the whole scene, not just this object.
        Time.fixedDeltaTime = fixedDeltaTime;
    }



    void CaculateVelocity()
    {
        // With gravity -10, heightOffset 1 and wantHeight 1, the results are t2 = √0.2 ≈ 0.447 s,
        // t1 = √0.4 ≈ 0.632 s and vy = √40 ≈ 6.32. The apex is at 2, reached after t1, and after
        // t2 more the object is 1 above the start.
        t2 = Mathf.Sqrt(2 * -heightOffset / gravity);
        t1 = Mathf.Sqrt(2 * (wantHeight + heightOffset) / -gravity);

        initVelocity.y = Mathf.Sqrt(-2 * gravity * (wantHeight + heightOffset));
        // Horizontal speeds are chosen to finish exactly at t1 + t2; for example, distance 3 gives
        // about 3 / 1.079 ≈ 2.78.
        initVelocity.z = distance / (t1 + t2);
        initVelocity.x = horizonOffset / (t1 + t2);

        velocity = initVelocity;

        Debug.Log("t1: " + t1 + " t2: " + t2 + " velocity: " + velocity);
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            Shoot();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetState();
        }
    }

    void FixedUpdate()
    {
        if (shoot)
        {
            timer += Time.fixedDeltaTime;
            // Velocity is updated before position, so the stepped path differs slightly from the
            // exact curve.
            velocity += Vector3.up * gravity * Time.fixedDeltaTime;
            shootTransPos += velocity * Time.fixedDeltaTime;

            rotAngleX += rotateSpeed * Time.fixedDeltaTime;
            rotAngleZ += spinSpeed * Time.fixedDeltaTime;
            shootTransRot = Quaternion.Euler(rotAngleX, shootTransInitRot.eulerAngles.y, rotAngleZ);

            // The starting offset is rotated by how far shootTrans has turned from its initial
            // rotation, so this object orbits the moving pivot.
            transform.position = shootTransPos + shootTransRot * Quaternion.Inverse(shootTransInitRot) * relativePos;
            transform.rotation = shootTransRot * relativeRot;

            // Because the check is strict, one more step can run after exactly t1 + t2.
            if (timer > t1 + t2)
            {
                shoot = false;
            }
        }
    }




    void Shoot()
    {
        CaculateVelocity();

        timer = 0;
        shoot = true;
    }

    void ResetState()
    {
        transform.position = initPos;
        transform.rotation = initRot;

        shootTransPos = shootTransInitPos;
        shootTransRot = shootTransInitRot;

        rotAngleX = initRotAngleX;
        rotAngleZ = initRotAngleZ;

        shoot = false;
        timer = 0;
        // This restores the velocity of the last shot, or zero if nothing has been shot yet.
        velocity = initVelocity;
    }

    void OnDrawGizmos()
    {
        if (dartTarget != null)
        {
            Gizmos.color = Color.red;

            // Draws where the arc should end, wantHeight above the start, and a line up to the
            // apex heightOffset higher.
            Vector3 center = shootTransInitPos - dartTarget.transform.forward * distance + Vector3.up * wantHeight - dartTarget.transform.right * horizonOffset;

            Gizmos.DrawSphere(center, 0.025f);

            Gizmos.color = Color.yellow;

            Gizmos.DrawLine(center, center + Vector3.up * heightOffset);
        }
    }
}
