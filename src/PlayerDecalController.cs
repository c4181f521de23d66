/*
 * Spawns a ground footprint decal under the left or right foot; both public entry points share one
 * helper that flattens height and attaches AutoDestruction.
 */
using UnityEngine;

public class PlayerDecalController : MonoBehaviour
{
    public GameObject FootDecal;
    public Transform LeftFoot;
    public Transform RightFoot;

    public void GenerateLeftFoot()
    {
        GenerateFoot(true);
    }

    public void GenerateRightFoot()
    {
        GenerateFoot(false);
    }

    void GenerateFoot(bool isLeft)
    {
        GameObject foot = Instantiate(FootDecal) as GameObject;
        Vector3 pos = isLeft ? this.LeftFoot.position : this.RightFoot.position;
        // Sets height to zero so the decal sits at ground level, not at the lifted foot.
        pos.y = 0;
        foot.transform.position = pos;
        foot.AddComponent<AutoDestruction>();
    }
}
