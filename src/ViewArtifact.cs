/*
 * Each frame, shows on this object's UI2DSprite the Resources sprite named by an equipped number:
 * numEquip1 when the object is named "1", otherwise numEquip2. A zero number leaves the sprite
 * unchanged.
 */
using UnityEngine;

public class ViewArtifact : MonoBehaviour
{
    void Update()
    {
        if (gameObject.name == "1")
        {
            if (Singleton.Instance.numEquip1 != 0)
            {
                GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(string.Empty + Singleton.Instance.numEquip1);
            }
        }
        else
        {
            if (Singleton.Instance.numEquip2 != 0)
            {
                GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(string.Empty + Singleton.Instance.numEquip2);
            }
        }
    }
}
