using UnityEngine;

/// <summary>
/// Dots that show where the earth projectile will fly while it is aimed: dot i is where a body of
/// mass 1 launched with the given impulse is after (i+1) steps of dotSpacing seconds.
/// </summary>
public class Trajectory : MonoBehaviour
{
    public GameObject dotPrefab;
    public int dotsNumber;
    public float dotSpacing;

    // Empty until the first drag, since a shot can be released before its drag starts.
    private GameObject[] dots = new GameObject[0];

    public void prepareDots()
    {
        dots = new GameObject[dotsNumber];
        for (int i = 0; i < dotsNumber; i++)
        {
            dots[i] = Instantiate(dotPrefab, transform.position, Quaternion.identity);
            dots[i].transform.SetParent(transform);
        }
    }

    public void UpdateDots(Vector3 origin, Vector2 force)
    {
        for (int i = 0; i < dots.Length; i++)
        {
            float t = (i + 1) * dotSpacing;
            // origin + force·t + ½·gravity·t²
            dots[i].transform.position = (Vector2)origin + force * t + Physics2D.gravity * (0.5f * t * t);
        }
    }

    public void ShowDots()
    {
        foreach (GameObject dot in dots) dot.SetActive(true);
    }

    public void HideDots()
    {
        foreach (GameObject dot in dots) dot.SetActive(false);
    }

    /// <summary>Destroys the dots, so the next drag starts clean.</summary>
    public void ClearDots()
    {
        foreach (GameObject dot in dots) Destroy(dot);
    }
}
