/*
 * Places a map marker on this object at startup. It uses the legend controller's Home mark when
 * available; otherwise it spawns the generic map-mark prefab at camera height above the object and
 * tints it magenta.
 */
using UnityEngine;

public class Home : MonoBehaviour
{
    private void Start()
    {
        CreateMapMark();
    }

    private void CreateMapMark()
    {
        if(MapLegendController.Instance != null && MapController.Instance != null)
        {
            MapLegendController.Instance.CreateMapMark(LegendPointType.Home, transform, MapController.Instance.cameraHeight - 5f);
        }
        else if (MapController.Instance != null)
        {
            GameObject prefab = GamePrefabs.Instance.mapMark;
            GameObject go = Instantiate(prefab, transform.position.XZ(MapController.Instance.cameraHeight), prefab.transform.rotation);
            // Parenting keeps the marker attached to the home if it moves.
            go.transform.SetParent(transform);
            Renderer renderer = go.GetComponentInChildren<Renderer>();
            Material mat = renderer.material;
            mat.color = Color.magenta;
        }
    }
}
