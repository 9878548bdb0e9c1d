/*
 * Picks a random gadget kind for an on-screen sprite and, when the gadget dies, sends a copy
 * flying to the matching bonus button. OnEnable caches the UISprite and rolls a new gadget each
 * time the object is enabled. CreateGadget sets the sprite name, gType and the gadget index. Die
 * later uses that index to look up the target in lController.bonusesButtons and hands it to the
 * spawned DestroyedGadget.
 */
using UnityEngine;

public class TothemGadget : MonoBehaviour {

    public enum TGadgetType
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
    /// Sprite names given to the UISprite, one for each gadget kind.
    /// </summary>
    private const string axe = "b_axe";
    private const string time = "b_time";
    private const string brush = "b_brush";
    private const string tnt = "b_tnt";
    private const string rocket = "b_rocket";
    private const string bomb = "b_bomb";
    private const string shuffle = "b_shuffle";
    private const string metheor = "b_metheor";

    public TGadgetType gType;
    public LevelController lController;
    public GameObject destroyedGadgetPref;

    private UISprite texture;
    /// <summary>
    /// Index into lController.bonusesButtons, from 0 for AXE up to 7 for METHEOR_RAIN, in the same
    /// order as the enum.
    /// </summary>
    private int gadget;
    private Vector2 targetPos;
    private Vector2 startPos;

    void OnEnable()
    {
        texture = GetComponent<UISprite>();
        CreateGadget();
    }

    public void CreateGadget()
    {
        // The upper bound is exclusive, so g runs from 2 to currentChapter; chapter 4 allows AXE,
        // TIME or BRUSH. A g above 9 matches no case and leaves the sprite and gType unchanged.
        int g = Random.Range(2, MainGameController.Instance.currentChapter + 1);
        switch (g)
        {
            case 2:
                {
                    texture.spriteName = axe;
                    gType = TGadgetType.AXE;
                    break;
                }
            case 3:
                {
                    texture.spriteName = time;
                    gType = TGadgetType.TIME;
                    break;
                }
            case 4:
                {
                    texture.spriteName = brush;
                    gType = TGadgetType.BRUSH;
                    break;
                }
            case 5:
                {
                    texture.spriteName = tnt;
                    gType = TGadgetType.TNT;
                    break;
                }
            case 6:
                {
                    texture.spriteName = rocket;
                    gType = TGadgetType.ROCKET;
                    break;
                }
            case 7:
                {
                    texture.spriteName = bomb;
                    gType = TGadgetType.COLOR_BOMB;
                    break;
                }
            case 8:
                {
                    texture.spriteName = shuffle;
                    gType = TGadgetType.SHUFLE;
                    break;
                }
            case 9:
                {
                    texture.spriteName = metheor;
                    gType = TGadgetType.METHEOR_RAIN;
                    break;
                }
        }
        // Shifts g down by two, so g = 5 (TNT) gives index 3.
        gadget = g - 2;
    }

    /// <summary>
    /// Spawns a copy under the same parent with this gadget's scale, x and y, and z fixed at -2.
    /// The copy gets the current sprite and starts moving toward the button for gadget, then effect
    /// 25 plays. This object itself is not deactivated here.
    /// </summary>
    public void Die()
    {
        targetPos = lController.bonusesButtons[gadget].transform.localPosition;
        GameObject destroyedGadget = Instantiate(destroyedGadgetPref, Vector2.zero, Quaternion.identity) as GameObject;
        destroyedGadget.transform.parent = transform.parent;
        destroyedGadget.transform.localScale = transform.localScale;
        destroyedGadget.transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, -2.0f);
        destroyedGadget.GetComponent<UISprite>().spriteName = texture.spriteName;
        destroyedGadget.SetActive(true);
        destroyedGadget.GetComponent<DestroyedGadget>().MoveToButton(targetPos, gadget); 
        MainGameController.Instance.soundController.PlayEffect(25, false);
    }

}
