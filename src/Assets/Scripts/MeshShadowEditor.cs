using UnityEngine;
using UnityEngine.Rendering;

public class MeshShadowEditor : MonoBehaviour
{
    public bool callManually;
    public bool editReceivingShadows;
    public bool editCastingShadows;
    public bool receiveShadows;
    public bool castShadows;

    private void Start()
    {
        if (!callManually)
        {
            EditRenderers();
        }
    }

    public void EditRenderers()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (editReceivingShadows)
            {
                renderers[i].receiveShadows = receiveShadows;
            }

            if (editCastingShadows)
            {
                renderers[i].shadowCastingMode = castShadows ? ShadowCastingMode.On : ShadowCastingMode.Off;
            }
        }
    }
}
