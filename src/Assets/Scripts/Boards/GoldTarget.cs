using UnityEngine;

// Where the gold of a gold cell flies to: GoldenCell sends it "Burst" when the gold arrives.
public class GoldTarget : MonoBehaviour
{
    void Burst()
    {
        particleSystem.Play();
    }
}
