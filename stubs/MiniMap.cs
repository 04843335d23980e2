// Stands in for the mini-map asset: items whose icon shows or hides, and the map and compass targets.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public bool iconShown = true;

    public void ShowItem()
    {
        iconShown = true;
    }

    public void HideItem()
    {
        iconShown = false;
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MMCompass : MonoBehaviour
{
    public Transform Target;
}
