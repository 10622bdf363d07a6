/*
 * Gives this object a random material from a set while the TRANSManager on the object named
 * "Manager" has globalTrans set, and restores the material captured in Start when it is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class State : MonoBehaviour
{
    public float points;
    public bool trans,normal;

    [SerializeField] Material[] transMaterial;
    [SerializeField] Material normalMaterial;

    /// <summary>
    /// Latches so one random pick lasts the whole globalTrans period instead of changing every
    /// frame.
    /// </summary>
    bool materialChanged;

    // Start is called before the first frame update
    void Start()
    {
        normalMaterial = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans && !materialChanged)
        {
            materialChanged = true;
            changeMaterials();
        }
        if (!GameObject.Find("Manager").GetComponent<TRANSManager>().globalTrans)
        {
            materialChanged = false;
            retablishMaterials();
        }
    }

    public void changeMaterials()
    {
        // The integer overload excludes the upper bound, so the index stays within the array.
        int index = Random.Range(0, transMaterial.Length);
        GetComponent<MeshRenderer>().material = transMaterial[index];
    }

    public void retablishMaterials()
    {
        GetComponent<MeshRenderer>().material = normalMaterial;
    }
}
