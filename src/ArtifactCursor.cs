/*
 * Tracks a dragged relic cursor by trigger contact: touching a "Character" collider records it in
 * _slot and sets ControlArtifact.isOnSlot, while a "Monster" collider passes the artifact info
 * panel to O.N or O.FF. _img must be set before enabling, since OnEnable copies its sprite.
 */
using UnityEngine;

public class ArtifactCursor : MonoBehaviour
{
    public static int _num;
    public static UI2DSprite _img;
    public static GameObject _slot;

    void OnEnable()
    {
        GetComponent<UI2DSprite>().sprite2D = _img.sprite2D;
        ControlArtifact.isOnSlot = false;
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Character")
        {
            // Leaving clears the flag but keeps _slot pointing at the last touched object.
            ControlArtifact.isOnSlot = false;
        }
        if (collision.tag == "Monster")
        {
            O.FF(Singleton.Instance.mngAngel.objArtifactInfo);
        }
    }
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Character")
        {
            _slot = collision.gameObject;
            ControlArtifact.isOnSlot = true;
        }
        if (collision.tag == "Monster")
        {
            O.N(Singleton.Instance.mngAngel.objArtifactInfo);
        }
    }
}
