/*
 * Drives a rising totem with a gadget riding 385 units above it. MoveUp raises its target
 * according to removed jewels, and Update climbs toward that target, pauses, then sinks back
 * toward -610. If the totem is at or above 125 once no delay remains, it reports a totem trophy
 * check, kills the gadget and falls to -610, where the gadget is recreated. A signal sprite's
 * alpha tracks how close the totem is to the 125 top. Nothing moves while isActive is false.
 */
using UnityEngine;

public class Tothem : MonoBehaviour {

    public TothemGadget gadget;
    public int movingUpSpeed = 30;
    public int movingDownSpeed = 15;
    public int fallingSpeed = 100;
    public float delayToMoveDown = 0.0f;
    public bool isActive = false;
    public GameObject tothemHead;
    public UISprite tothemSignal;

    private bool movingUp = false;
    private bool falling = false;
    private float target = 0.0f;
    private float addHeight = 0.0f;
    private int trophyTothemCounter;

    void OnDisable()
    {
    }

    void OnEnable()
    {
        movingUp = false;
        falling = false;
        target = 0.0f;
        // Every enable restarts the totem at the bottom, -610, places the gadget at its fixed
        // offset again and clears the top counter.
        transform.localPosition = new Vector3(transform.localPosition.x, -610.0f, transform.localPosition.z);
        gadget.transform.localPosition = transform.localPosition + new Vector3(0.0f, 385.0f, -2.0f);
        trophyTothemCounter = 0;
        // Chapters 1 and below have no totem, so the totem, its gadget and its head are all
        // switched off.
        if (MainGameController.Instance.currentChapter <= 1)
        {
            gameObject.SetActive(false);
            gadget.gameObject.SetActive(false);
            tothemHead.SetActive(false);
        }
        else
        {
            tothemSignal.color = new Color(tothemSignal.color.r, tothemSignal.color.g, tothemSignal.color.b, 0.0f);
            gadget.gameObject.SetActive(true);
            tothemHead.SetActive(true);
        }
    }

    void Update()
    {
        if (isActive)
        {
            if (falling)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, Mathf.MoveTowards(transform.localPosition.y, -610.0f, fallingSpeed * Time.deltaTime), transform.localPosition.z);
                gadget.transform.localPosition = transform.localPosition + new Vector3(0.0f, 385.0f, -2.0f);
                // Only reaching the bottom ends a fall; the gadget is then reactivated and
                // rebuilt.
                if (transform.localPosition.y <= -610.0f)
                {
                    falling = false;
                    target = 0.0f;
                    NGUITools.SetActive(gadget.gameObject, true);
                    gadget.CreateGadget();
                }
                UpdateSignal();
            }
            else
            {
                if (movingUp)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, Mathf.MoveTowards(transform.localPosition.y, target, movingUpSpeed * Time.deltaTime), transform.localPosition.z);
                    gadget.transform.localPosition = transform.localPosition + new Vector3(0.0f, 385.0f, -2.0f);
                    if (transform.localPosition.y >= target)
                    {
                        target = 0.0f;
                        movingUp = false;
                        // Reaching the target starts a 1.2 second pause before sinking.
                        delayToMoveDown = 1.2f;
                    }
                    UpdateSignal();
                }
                if (delayToMoveDown > 0.0f)
                {
                    delayToMoveDown -= Time.deltaTime;
                }
                else
                {
                    if (transform.localPosition.y >= 125.0f)
                    {
                        // Counts the tops reached since the last enable. The count travels with
                        // the TOTHEM requirement to the level controller's TrophyChecker.
                        trophyTothemCounter++;
                        GameObject.Find("LevelController").SendMessage("TrophyChecker", new TrophyCheck(TrophyCheck.Requesment.TOTHEM, trophyTothemCounter), SendMessageOptions.RequireReceiver);
                        falling = true;
                        movingUp = false;
                        NGUITools.SetActive(gadget.gameObject, false);
                        gadget.Die();
                    }
                    // Sinking runs only with no pending delay and no climb, so newly removed
                    // jewels interrupt it.
                    if (transform.localPosition.y > -610.0f && delayToMoveDown <= 0.0f && !movingUp)
                    {
                        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.MoveTowards(transform.localPosition.y, -610.0f, movingDownSpeed * Time.deltaTime), transform.localPosition.z);
                        gadget.transform.localPosition = transform.localPosition + new Vector3(0.0f, 385.0f, -2.0f);
                        UpdateSignal();
                    }
                }
            }
        }
    }

    private void UpdateSignal()
    {
        float distance = Vector2.Distance(transform.localPosition, new Vector2(transform.localPosition.x, 125.0f));
        // 735 is the span from -610 to 125, so alpha is 0 at the bottom, 1 at the top and 0.5 at
        // -242.5.
        tothemSignal.color = new Color(tothemSignal.color.r, tothemSignal.color.g, tothemSignal.color.b, Mathf.Abs((distance / 735.0f) - 1 ));
    }

    public void MoveUp(int removedJewels)
    {
        // Calls made during a fall are ignored.
        if (!falling)
        {
            // A target of 0 means no climb is pending, so the first call measures from the current
            // height. At -610, 10 jewels give a target of -560, and 4 more while climbing push it
            // to -540.
            if (target == 0.0f)
            {
                target = transform.localPosition.y + removedJewels * 5;
                movingUp = true;
            }
            else
            {
                target += removedJewels * 5;
                movingUp = true;
            }
        }
    }

}
