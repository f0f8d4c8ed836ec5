using UnityEngine;

public class RopeCheck : Plate
{
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Unlike Plate, this removes the whole rope object rather than releasing a joint.
    /// </summary>
    public override void DealMessage2()
    {
        Destroy(gameObject);
    }
}
