using UnityEngine;

public class LayerEditor : MonoBehaviour
{
    public bool callManually;
    public int layerNo;

    private void Start()
    {
        if (!callManually)
        {
            EditLayers();
        }
    }

    public void EditLayers()
    {
        SetLayer(transform);
    }

    private void SetLayer(Transform target)
    {
        target.gameObject.layer = layerNo;
        for (int i = 0; i < target.childCount; i++)
        {
            SetLayer(target.GetChild(i));
        }
    }
}
