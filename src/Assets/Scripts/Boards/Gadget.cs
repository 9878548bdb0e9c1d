/*
 * Drives a board piece whose gType picks its sprite, its UI sprite name and an index into sprites
 * and the level's bonus buttons. Start runs SelectedGadjet and then caches the LevelController.
 * Move sets a target whole units away and raises Board.CurrentlyMovingJewels once per movement.
 * LateUpdate slides the piece toward that target and lowers the counter on arrival. Die spawns a
 * GUI copy that flies to the matching bonus button, plays a sound and an effect, then destroys the
 * piece.
 */
using UnityEngine;

public class Gadget : MonoBehaviour
{
    public enum GType
    {
        AXE,
        TIME,
        BRUSH,
        TNT,
        ROCKET,
        COLOR_BOMB,
        SHUFLE,
        METHEOR_RAIN
    }

    /// <summary>
    /// Assigned as the UISprite spriteName of the flying copy that Die creates.
    /// </summary>
    private const string axe = "b_axe";
    private const string time = "b_time";
    private const string brush = "b_brush";
    private const string tnt = "b_tnt";
    private const string rocket = "b_rocket";
    private const string bomb = "b_bomb";
    private const string shuffle = "b_shuffle";
    private const string metheor = "b_metheor";

    public GType gType;
    public GameObject destroyingEffectPref;
    public Transform mainStar;
    /// <summary>
    /// Taken from the current position whenever Move starts a movement.
    /// </summary>
    private Vector2 startPosition;
    private Vector2 targetPosition;
    private bool falling;
    public int speed = 8;
    private bool moving;
    /// <summary>
    /// Ensures CurrentlyMovingJewels is raised once per movement, even if Move is called again
    /// before the piece arrives.
    /// </summary>
    private bool reportedMove;

    private LevelController lController;

    public GameObject hoverEffect;

    private string spriteName;
    private Vector2 targetPos;

    public Sprite[] sprites;
    /// <summary>
    /// Index 0 to 7 in GType order, used both for sprites and for lController.bonusesButtons in
    /// Die.
    /// </summary>
    private int gadget;
    
    // Use this for initialization
    void Start()
    {
        SelectedGadjet();

        // Die reads bonusesButtons through this reference, so Die only works after Start has run.
        lController = GameObject.Find("LevelController").GetComponent<LevelController>();
    }

    void LateUpdate()
    {
        if (moving)
        {
            // Keeps the current z so the arrival check below depends only on x and y.
            Vector3 target = new Vector3(targetPosition.x, targetPosition.y, transform.localPosition.z);
            // Each axis advances at most speed * deltaTime. For example, speed 8 at 60 fps gives
            // about 0.133 units per frame, so a one-slot move takes roughly 8 frames.
            transform.localPosition = new Vector3(Mathf.MoveTowards(transform.localPosition.x, targetPosition.x, speed * Time.deltaTime),
                                               Mathf.MoveTowards(transform.localPosition.y, targetPosition.y, speed * Time.deltaTime),
                                               transform.localPosition.z);
            if (transform.localPosition == target)
            {
                reportedMove = false;
                // The guard keeps the shared counter from going below zero.
                if (Board.CurrentlyMovingJewels > 0)
                {
                    Board.CurrentlyMovingJewels--;
                }
                moving = false;
            }
        }
    }

    /// <summary>
    /// Needs sprites to hold at least eight entries. Each case keeps the sprite, spriteName and
    /// gadget consistent with one another.
    /// </summary>
    public void SelectedGadjet()
    {
        switch (gType)
        {
            case GType.AXE:

                GetComponent<SpriteRenderer>().sprite = sprites[0];
                spriteName = axe;
                gadget = 0;
                break;
            case GType.TIME:

                GetComponent<SpriteRenderer>().sprite = sprites[1];
                spriteName = time;
                gadget = 1;
                break;
            case GType.BRUSH:

                GetComponent<SpriteRenderer>().sprite = sprites[2];
                spriteName = brush;
                gadget = 2;
                break;
            case GType.TNT:

                GetComponent<SpriteRenderer>().sprite = sprites[3];
                spriteName = tnt;
                gadget = 3;
                break;
            case GType.ROCKET:

                GetComponent<SpriteRenderer>().sprite = sprites[4];
                spriteName = rocket;
                gadget = 4;
                break;
            case GType.COLOR_BOMB:

                GetComponent<SpriteRenderer>().sprite = sprites[5];
                spriteName = bomb;
                gadget = 5;
                break;
            case GType.SHUFLE:

                GetComponent<SpriteRenderer>().sprite = sprites[6];
                spriteName = shuffle;
                gadget = 6;
                break;
            case GType.METHEOR_RAIN:

                GetComponent<SpriteRenderer>().sprite = sprites[7];
                spriteName = metheor;
                gadget = 7;
                break;
        }
    }

    /// <summary>
    /// Direction 1 moves +x, 2 moves -x, 3 moves +y and 4 moves -y, each by Slots units, and
    /// direction 0 does nothing. For example, Move(4, 2) from (3, 5) targets (3, 3).
    /// </summary>
    public void Move(int direction, int Slots)
    {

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
                // A downward move counts as falling only when the board is not in the SWAPPING
                // state.
                if (Board.theBoardState != Board.BState.SWAPPING)
                {
                    falling = true;
                }
            }

            transform.localPosition = new Vector3(startPosition.x, startPosition.y, transform.localPosition.z);
            moving = true;

            if (!reportedMove)
            {
                Board.CurrentlyMovingJewels++;
                reportedMove = true;
            }
        }
    }

    /// <summary>
    /// One-slot shortcut.
    /// </summary>
    public void Move(int dir)
    {
        Move(dir, 1);
    }

    public void Die()
    {
        // The flying copy heads to the local position of the bonus button matching this gadget's
        // index.
        targetPos = lController.bonusesButtons[gadget].transform.localPosition;

        // Converts the world position into the GUI panel's units by scaling it by 100, and places
        // it at z -2.
        Vector3 staringPos = new Vector3(transform.position.x * 100.0f, transform.position.y * 100.0f, -2);

        GameObject DestroyedG = Instantiate(Resources.Load("Prefabs/Match3/Sprite (DestroyedGadget)"), Vector2.zero, Quaternion.identity) as GameObject;
        DestroyedG.GetComponent<UISprite>().spriteName = spriteName;
        DestroyedG.transform.parent = GameObject.Find("Panel (GUIfront)").transform;
        // Sizes the UI copy to the pixel dimensions of this gadget's sprite texture.
        DestroyedG.transform.localScale = new Vector3(sprites[gadget].texture.width, sprites[gadget].texture.height, 1.0f);
        DestroyedG.transform.localPosition = staringPos;
        DestroyedG.SetActive(true);

        DestroyedG.GetComponent<DestroyedGadget>().MoveToButton(targetPos, gadget);

        MainGameController.Instance.soundController.PlayEffect(25, false);

        // Spawns the effect one unit closer along -z, so it draws in front of the piece.
        Instantiate(destroyingEffectPref, transform.position - new Vector3(0, 0, 1), transform.rotation);
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes the piece as soon as no camera renders it.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    public void Hover(bool active)
    {
        hoverEffect.SetActive(active);
    }
}
