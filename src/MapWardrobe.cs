/*
 * Pools map icons for monsters. A bundle whose transform is scaled to zero is free. GetBody takes
 * the first free bundle, sets its species icon and colours, positions it and scales it to one. One
 * overload places the icon at the space point and the other at a given start position. HideBody
 * moves the icon back to the space point and scales it to zero, which returns it to the pool.
 */
using UnityEngine;

public class MapWardrobe : MonoBehaviour
{
    [SerializeField] private MobMapBundle[]  arrayMobMapBundles;
    [SerializeField] private Transform spacePoint;
    public MobMapBundle GetBody(MonsterData monster, Color color)
    {
        foreach(MobMapBundle bundle in arrayMobMapBundles)
        {
            if(bundle.MobTransform.localScale == Vector3.zero)
            {
                FillBody(bundle, monster, color);
                MoveToSpace(bundle);
                ShowBody(bundle);
                return bundle;
            }
        }
        
        Debug.Log("Нет свободных тушек MobMap!");
        // Null means every bundle is in use.
        return null;
    }
    
    public MobMapBundle GetBody(MonsterData monster, Color color, Vector3 startPosition)
    {
        foreach (MobMapBundle bundle in arrayMobMapBundles)
        {
            if (bundle.MobTransform.localScale == Vector3.zero)
            {
                FillBody(bundle, monster, color);
                bundle.MobTransform.position = startPosition;
                ShowBody(bundle);
                return bundle;
            }
        }

        Debug.Log("Нет свободных тушек MobMap!");
        return null;
    }
    
    private void FillBody(MobMapBundle body, MonsterData monster, Color color)
    {
        body.MobIcon.sprite = MonsterCardRouter.Instance.SpritesCollection.Species[monster.SpeciesIndex];
        body.MobObod.color = color;
        body.MobBg.color = color;
    }
    
    public void ShowBody(MobMapBundle body)
    {
        body.MobTransform.localScale = Vector3.one;
    }

    public void HideBody(MobMapBundle body)
    {
        if (body == null)
            return;
        
        MoveToSpace(body);
        body.MobTransform.localScale = Vector3.zero;
    }
    
    private void MoveToSpace(MobMapBundle body)
    {
        // Without a space point the icon keeps its current position.
        if (body == null || spacePoint == null)
            return;

        body.MobTransform.position = spacePoint.position;
    }
}
