/*
 * Holds an array of Bag_Grid_Linshi grids in a public serialized field.
 */
using UnityEngine;

public class Bag_LinshiParent : MonoBehaviour
{
    public Bag_Grid_Linshi[] linshiChild;
}
