using UnityEngine;

/// <summary>
/// An opened loot box: its prize model eases toward the hat display.
/// </summary>
public class LootBox : MonoBehaviour
{
    public Transform model;

    public void UpdateModelPos(Transform l, Transform r, float speed)
    {
        if (model == null) return;
        Vector3 target = (l.position + r.position) / 2;
        model.position = Vector3.Lerp(model.position, target, speed * Time.deltaTime);
    }
}
