/*
 * Builds a bridge in Awake by spawning randomly chosen chunk prefabs in a row between this object
 * and otherEnd, making them children of this object, and setting up two sagging rope lines. After
 * that it passes wet, dry and fire events down to every child with BroadcastMessage. Each chunk is
 * introduced to the bridge with LearnBoss, and a burnable chunk sends IsOnFire back up to this
 * parent when it catches.
 */
using UnityEngine;

public class Bridge_Script : MonoBehaviour
{

    public GameObject otherEnd;
    int distanceToOtherEnd;

    public GameObject[] bridgeChunk;
    GameObject tempChunk;

    public LineRenderer lineA;
    public LineRenderer lineB;
    public Vector3 ropeStart;
    public Vector3 ropeEnd;
    public float ropeSag;
    Vector3 ropeSagVector;
    public float frontRopeZ;
    public float backRopeZ;
    // Use this for initialization
    void Awake()
    {

        // The local x of otherEnd is floored to whole units, and one is subtracted so the chunks
        // fill only the gap between the ends. For example, a local x of 5.7 floors to 5, which
        // gives 4 chunks at offsets 1 to 4.
        distanceToOtherEnd = Mathf.FloorToInt(otherEnd.transform.localPosition.x) - 1;

        for (int howManyBridgeChunks = 0; howManyBridgeChunks < distanceToOtherEnd; howManyBridgeChunks++)
        {
            // Random.Range with int arguments never returns the upper bound, so the index stays
            // inside bridgeChunk. Each chunk sits one unit further along x than the one before it.
            tempChunk = Instantiate(bridgeChunk[Mathf.FloorToInt(Random.Range(0, bridgeChunk.Length))], new Vector3(transform.position.x + howManyBridgeChunks + 1, transform.position.y, transform.position.z), Quaternion.identity) as GameObject;
            tempChunk.SendMessage("LearnBoss", this.gameObject);
            tempChunk.transform.parent = this.gameObject.transform;
        }
        //Sort out ropes

        ropeEnd.z = frontRopeZ;
        ropeStart.z = frontRopeZ;
        lineA.SetPosition(0, ropeStart);
        ropeEnd.x += distanceToOtherEnd;
        lineA.SetPosition(2, ropeEnd);
        // The middle rope point sits halfway between the two ends in x, and ropeSag is used as its
        // y value directly. For example, a start x of 0 and an end x of 4 put the sag point at x
        // 2.
        ropeSagVector.x = (ropeStart.x + ropeEnd.x) / 2;
        ropeSagVector.y = ropeSag;
        ropeSagVector.z = frontRopeZ;
        lineA.SetPosition(1, ropeSagVector);
        // The back rope reuses the same x and y values and only swaps z to backRopeZ.
        ropeEnd.z = backRopeZ;
        ropeStart.z = backRopeZ;
        lineB.SetPosition(0, ropeStart);
        lineB.SetPosition(2, ropeEnd);
        ropeSagVector.z = backRopeZ;
        lineB.SetPosition(1, ropeSagVector);
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// BroadcastMessage reaches this object and all of its descendants, so every chunk turns wet,
    /// shows water particles and has its fire put out.
    /// </summary>
    void IsWet()
    {
        //Tell my bridge chunk children to be wet
        gameObject.BroadcastMessage("GetWet");
        gameObject.BroadcastMessage("TurnWaterParticlesOn");

        //Extinguish fire
        gameObject.BroadcastMessage("TurnOffFire");
    }

    void IsDry()
    {
        gameObject.BroadcastMessage("TurnWaterParticlesOff");
        gameObject.BroadcastMessage("GetDry");
    }

    void IsOnFire()
    {
        // Burnable_Object_Script.SetOnFire only reports IsOnFire on its change from unlit to lit.
        // Chunks that are already burning therefore ignore this broadcast, and the messages do not
        // bounce back and forth.
        gameObject.BroadcastMessage("SetOnFire", gameObject);
    }

}
