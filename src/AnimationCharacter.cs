/*
 * Caches the object's Animator in Awake; the static Idle and Run methods have empty bodies.
 */
using UnityEngine;

public class AnimationCharacter : MonoBehaviour
{
    private Animator animator;
    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    public static void Idle()
    {
    }
    public static void Run()
    {
    }
}
