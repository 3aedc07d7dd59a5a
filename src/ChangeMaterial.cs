/*
 * Each frame, compares the distance to _TouchCamera with dist. Near, it shows _material1 in the
 * first material slot and hides the JointAccesaries object. Farther away, it restores _material0
 * and shows that object again.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    public GameObject _TouchCamera;
    public Material[] materials;
    public Material _material0;
    public Material _material1;
    public float dist;
    GameObject jointAccesaries;

    void Start()
    {
        materials = GetComponent<MeshRenderer>().materials;
        // GameObject.Find only finds active objects, so JointAccesaries must be active when Start
        // runs.
        jointAccesaries = GameObject.Find("JointAccesaries");
    }

    void Update()
    {
        if (Vector3.Distance(this.gameObject.transform.position, _TouchCamera.transform.position) < dist)
        {
            materials[0] = _material1;
            // The array is assigned back because the getter hands out a copy of the array.
            GetComponent<MeshRenderer>().materials = materials;
            jointAccesaries.SetActive(false);
        }
        else
        {
            materials[0] = _material0;
            GetComponent<MeshRenderer>().materials = materials;
            jointAccesaries.SetActive(true);
        }

    }
}
