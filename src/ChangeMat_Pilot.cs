/*
 * Each frame, puts _material1 in this object's first renderer material slot while _TouchCamera is
 * closer than dist, else _material0.
 */
using UnityEngine;

public class ChangeMat_Pilot : MonoBehaviour
{
    public GameObject _TouchCamera;
    public Material[] materials;
    public Material _material0;
    public Material _material1;
    public float dist;

    void Start()
    {
        // The array is cached once, so the other slots keep their material instances across
        // frames.
        materials = GetComponent<MeshRenderer>().materials;
    }

    void Update()
    {
        if (Vector3.Distance(this.gameObject.transform.position, _TouchCamera.transform.position) < dist)
        {
            materials[0] = _material1;
            // This write-back is needed because the materials getter returns a copy of the array.
            GetComponent<MeshRenderer>().materials = materials;
        }
        else
        {
            materials[0] = _material0;
            GetComponent<MeshRenderer>().materials = materials;
        }

    }
}
