/*
 * A board cell that takes up to two hits. A WOOD cell first breaks into a GOLD one, and a GOLD
 * cell then flies to the object tagged "target", bursts there and destroys itself. Die picks the
 * step by state and, for gold, starts Travel, which sets the isMoving flag that Update reads to
 * move and spin the star each frame.
 */
using UnityEngine;
using System.Collections;

public class GoldenCell : MonoBehaviour
{
    public enum GState
    {
        GOLD,
        WOOD
    }

    private const string tagTarget = "target";

    public GState state;
    private Transform target;
    private bool isMoving;
    private float travelSpeed = 3f;
    public float spinSpeed = 720f;
    public Sprite[] gSptirtes;
    public SpriteRenderer gTexture;
    public GameObject breakingWoodPref;
    public Transform mainStar;
    public Transform starBurst;
    public bool spin;

    void Update()
    {
        if (isMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, travelSpeed * Time.deltaTime);
            if (spin)
            {
                mainStar.transform.Rotate(0f, 0f, spinSpeed * Time.deltaTime);
            }
        }
    }

    public void Die(int x, int y)
    {
        switch (state)
        {
            case GState.GOLD:
                target = GameObject.FindWithTag(tagTarget).transform;
                transform.position -= new Vector3(0, 0, 1);
                // Speed is set to the distance, so MoveTowards covers it in about one second,
                // matching the 0.98 s wait in Travel. For example, a target 5 units away gives 5
                // units per second.
                travelSpeed = Vector3.Distance(transform.position, target.transform.position);
                spin = true;
                StartCoroutine(Travel());
                // Frees the board slot at once, so later clears no longer find this cell there.
                Board.boardItemsMapPosition[Board.goldenCells, x, y] = null;
                MainGameController.Instance.soundController.PlayEffect(4, false);
                transform.parent = transform.parent.parent;
                break;
            case GState.WOOD:
                Instantiate(breakingWoodPref, transform.position - new Vector3(0, 0, 1), transform.rotation);
                state = GState.GOLD;
                SetTexture();
                break;
        }
    }

    public void SetTexture()
    {
        switch (state)
        {
            case GState.GOLD:
                gTexture.sprite = gSptirtes[0];
                break;
            case GState.WOOD:
                gTexture.sprite = gSptirtes[1];
                break;
        }
    }

    IEnumerator Travel()
    {
        isMoving = true;
        mainStar.animation.Play();
        yield return new WaitForSeconds(0.98f);
        Instantiate(starBurst, transform.position, Quaternion.identity);
        target.SendMessage("Burst");
        isMoving = false;
        mainStar.particleSystem.enableEmission = false;
        mainStar.GetComponent<SpriteRenderer>().sprite = null;
        MainGameController.Instance.soundController.PlayEffect(5, false);
        // After the star is hidden, the object stays two more seconds before Destroy.
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
