// Stand-in for the NGUI-style UI kit: UIGrid, which lays its children out in a row.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(i * cellWidth, 0f, child.localPosition.z);
            i++;
        }
    }
}
