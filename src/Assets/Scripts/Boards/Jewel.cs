/*
 * A board piece that draws itself, slides between grid slots and takes hits. It works both on the
 * main board and in puzzle mode, where Board.boardItemsMapPosition is null and PuzzleBoard
 * counters are used instead. Move sets a target and counts the jewel once in
 * CurrentlyMovingJewels; LateUpdate then steps it there each frame and either chains another
 * one-slot drop or releases the count. Die strips one ice layer per hit, and only a NORMAL jewel
 * is cleared, also hitting any golden cell under it.
 */
using UnityEngine;

public class Jewel : MonoBehaviour
{
    public enum JState
    {
        NORMAL,
        FROZEN1,
        FROZEN2
    }

    public JState state;
    public MeshRenderer jTexture;
    public SpriteRenderer effectTexture;
    public GameObject destroyingEffectPref;
    public GameObject breakingIcePref;
    public GameObject pickEffect;
    public bool showHint;
    private float pingPong;
    private bool moving;
    private bool showBonusSelection;
    private Vector2 targetPosition;
    private Vector2 startPosition;
    public int speed = 8;
    public Sprite[] eSprites;
    public HoverBlick hoverBlickEffect;
    public Transform hintEffect;
    /// <summary>
    /// True from the first Move until the jewel settles, so a chain of moves adds to
    /// CurrentlyMovingJewels only once.
    /// </summary>
    private bool reportedMove;
    private bool falling;

    // Use this for initialization
    void Start()
    {
        SetEffect();
    }

    void LateUpdate()
    {
        //bonus short animation
        if (showBonusSelection)
        {
            // PingPong of time*2 over 1.2 sweeps alpha from 0 to 1.2 and back about every 1.2
            // seconds; values above 1 draw as fully opaque.
            pingPong = Mathf.PingPong(Time.time * 2, 1.2f);
            jTexture.material.color = new Color(1f, 1f, 1f, pingPong);
        }
        else
        {
            // Restores full alpha once the bonus pulse stops, writing the material only when it
            // differs.
            if (jTexture.material.color.a != 1f)
            {
                jTexture.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        //hint animation
        if (showHint)
        {
            hintEffect.gameObject.SetActive(true);
            // Orbits the hint marker around the jewel at 800 degrees per second.
            hintEffect.RotateAround(transform.position, Vector3.forward, 800f * Time.deltaTime);
        }
        else
        {
            if (hintEffect.gameObject.activeSelf)
            {
                hintEffect.gameObject.SetActive(false);
            }
        }

        if (moving)
        {
            if (!jTexture.enabled)
            {
                jTexture.enabled = true;
            }

            Vector3 target = new Vector3(targetPosition.x, targetPosition.y, transform.localPosition.z);
            // X and Y are stepped separately at speed units per second with z kept, so the jewel
            // lands exactly on the target and the equality test below can succeed.
            transform.localPosition = new Vector3(Mathf.MoveTowards(transform.localPosition.x, targetPosition.x, speed * Time.deltaTime),
                                               Mathf.MoveTowards(transform.localPosition.y, targetPosition.y, speed * Time.deltaTime),
                                               transform.localPosition.z);
            if (transform.localPosition == target)
            {
                if (Board.boardItemsMapPosition != null)
                {
                    // Arrived, but if the map slot at the rounded position holds another object or
                    // none, this jewel is not in its final slot yet and falls one more slot down.
                    if (Board.boardItemsMapPosition[Board.jewels, Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y)] != gameObject)
                    {
                        // reportedMove is still set, so this chained move does not count the jewel
                        // again.
                        Move(4, 1);
                    }
                    else
                    {
                        reportedMove = false;
                        // The count is released only once the jewel sits in its own slot, and
                        // never goes below zero.
                        if (Board.boardItemsMapPosition != null && Board.CurrentlyMovingJewels > 0)
                        {
                            Board.CurrentlyMovingJewels--;
                        }
                        moving = false;
                    }
                }
                else
                {
                    //Puzzle    
                    reportedMove = false;
                    if (PuzzleBoard.CurrentlyMovingJewels > 0)
                    {
                        PuzzleBoard.CurrentlyMovingJewels--;
                    }
                    moving = false;
                }
            }
        }

    }

    public void CreateJewel(Sprite sprite)
    {
        jTexture.material.mainTexture = sprite.texture;
    }

    public void Move(int direction, int Slots)
    {

        // Direction 0 does nothing; 1 is +x, 2 is -x, 3 is +y and 4 is -y, each by Slots units of
        // local position. Any other value keeps the previous target but still starts moving.
        if (direction != 0)
        {
            startPosition = new Vector2(transform.localPosition.x, transform.localPosition.y);
            if (direction == 1)
            {
                targetPosition = new Vector2(transform.localPosition.x + Slots, transform.localPosition.y);
            }
            if (direction == 2)
            {
                targetPosition = new Vector2(transform.localPosition.x - Slots, transform.localPosition.y);
            }
            if (direction == 3)
            {
                targetPosition = new Vector2(transform.localPosition.x, transform.localPosition.y + Slots);
            }
            if (direction == 4)
            {
                targetPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - Slots);
            }

            transform.localPosition = new Vector3(startPosition.x, startPosition.y, transform.localPosition.z);
            moving = true;

            if (!reportedMove)
            {
                if (Board.boardItemsMapPosition != null)
                {
                    Board.CurrentlyMovingJewels++;
                }
                else
                {
                    //puzzle
                    PuzzleBoard.CurrentlyMovingJewels++;
                }
                reportedMove = true;
            }
            jTexture.material.color = new Color(1f, 1f, 1f);
        }
    }

    public void Move(int dir)
    {
        Move(dir, 1);
    }

    public void Die(int x, int y, string method = "")
    {
        pickEffect.SetActive(false);
        switch (state)
        {
            case JState.NORMAL:
                if (Board.boardItemsMapPosition != null)
                {
                    // Jewels cleared while refilling the board do not break the golden cell
                    // beneath them.
                    if (method != "PopulateWithNewJewels")
                    {
                        if (Board.boardItemsMapPosition[Board.goldenCells, x, y] != null)
                        {
                            Board.boardItemsMapPosition[Board.goldenCells, x, y].GetComponent<GoldenCell>().Die(x, y);
                        }
                    }
                }
                Instantiate(destroyingEffectPref, transform.position - new Vector3(0, 0, 1), transform.rotation);
                MainGameController.Instance.soundController.PlayEffect(0, false);
                if (Board.boardItemsMapPosition != null)
                {
                    // A jewel destroyed mid-move gives back its share of the moving count, so the
                    // board does not keep waiting for it.
                    if (reportedMove && Board.CurrentlyMovingJewels > 0)
                    {
                        Board.CurrentlyMovingJewels--;
                    }
                    Destroy(gameObject);
                }
                else
                {
                    //PUZZLE
                    PuzzleBoard.jewelsLeft--;
                    // In puzzle mode the jewel is not destroyed; after jewelsLeft is lowered it is
                    // lifted 20 units up.
                    transform.localPosition += Vector3.up * 20f;
                }
                break;

            case JState.FROZEN1: //inner defenders life
                // This is the last ice layer: children named "dummy" are removed and the jewel
                // turns NORMAL, so the next hit clears it.
                foreach (Transform child in transform)
                {
                    if (child.name == "dummy")
                    {
                        Destroy(child.gameObject);
                    }
                }
                Instantiate(breakingIcePref, transform.position - new Vector3(0, 0, 1), transform.rotation);
                state = JState.NORMAL;
                MainGameController.Instance.soundController.PlayEffect(2, false);
                SetEffect();
                break;

            case JState.FROZEN2: //outer defenders life

                // The outer layer only drops to FROZEN1, so a FROZEN2 jewel needs three hits to
                // clear.
                state = JState.FROZEN1;
                Instantiate(breakingIcePref, transform.position - new Vector3(0, 0, 1), transform.rotation);
                MainGameController.Instance.soundController.PlayEffect(2, false);
                SetEffect();
                break;
        }
    }

    public void SetEffect()
    {
        switch (state)
        {
            case JState.NORMAL:
                // eSprites[0] is the inner-layer overlay and eSprites[1] the outer one; NORMAL
                // shows none.
                effectTexture.sprite = null;
                break;

            case JState.FROZEN1: //inner defenders life
                effectTexture.sprite = eSprites[0];
                break;

            case JState.FROZEN2: //outer defenders life
                effectTexture.sprite = eSprites[1];
                break;
        }
    }

    public void Hover(bool active)
    {
        // Starts the glint only when it is not already running and the jewel is unfrozen; passing
        // false never stops it here.
        if (!hoverBlickEffect.isActive)
        {
            if (active)
            {
                if (state == JState.NORMAL)
                {
                    hoverBlickEffect.isActive = true;
                }
            }
        }
    }

    public void BonusSelection(bool active)
    {
        if (Board.theBoardState != Board.BState.GAMEOVER)
        {
            pickEffect.SetActive(active);
        }
    }

    public void Pick(bool active)
    {
        // Picking is ignored after GAMEOVER and for frozen jewels; otherwise it toggles the pick
        // marker and the TiledAnimation together.
        if (Board.theBoardState != Board.BState.GAMEOVER)
        {
            if (state == JState.NORMAL)
            {
                pickEffect.SetActive(active);
                MainGameController.Instance.soundController.PlayEffect(1, false);

                GetComponent<TiledAnimation>().isActive = active;
            }
        }
    }
}
