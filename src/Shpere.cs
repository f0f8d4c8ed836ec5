/*
 * A SuperObject that, on message 100, stops listening to cks, relays its positive MesArray entries
 * through cks.OnJointMes, spawns its particle prefab at its position 10 units lower on z, and
 * destroys itself. Message 1 limits its rigidbody to XY movement and Z rotation. Message 2 sets
 * its FixedJoint break force and torque to zero, so any load breaks the joint.
 */
using UnityEngine;

public class Shpere : SuperObject
{
    public GameObject particle;

	void Update () {
	}

    public override void DealMessage100(Vector3 pos)
    {
        cks.JointMes -= JointMessage;
        for (int i = 0; i < 5; ++i)
        {
            if (MesArray[i] > 0)
            {
                cks.OnJointMes(gameObject, MesArray[i], Vector3.zero);
            }
        }
        GameObject partic = Instantiate(particle) as GameObject;
        partic.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 10);
        
        DestroyObject(gameObject);
    }

    public override void DealMessage1()
    {
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

    }

    public override void DealMessage2()
    {
        FixedJoint fi = (FixedJoint)GetComponent(typeof(FixedJoint));

        fi.breakForce = 0;
        fi.breakTorque = 0;
    }
}
