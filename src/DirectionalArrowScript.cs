/*
 * Each frame, turns this object smoothly toward an active object tagged "direction" instead of
 * snapping to it.
 */
using UnityEngine;

public class DirectionalArrowScript : MonoBehaviour
{

    public Transform Target;
    public GameObject[] targets;
    public float damping;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        targets = GameObject.FindGameObjectsWithTag("direction");
    }

    void LateUpdate()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].gameObject.activeSelf)
            {
                // The last active entry in the array wins; if none is active, Target keeps its
                // previous value.
                Target = targets[i].transform;
            }
        }
            if (Target)
            {
                Quaternion rotation = Quaternion.LookRotation(Target.position - transform.position);
                // damping scales the blend: with damping 2 and a 0.02 s frame, the rotation covers
                // 4% of the remaining angle.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
    }
}
