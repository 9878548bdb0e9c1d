/*
 * Flies a gadget icon toward a target point. On arrival it credits that bonus to the level
 * controller and destroys itself.
 */
using UnityEngine;

public class DestroyedGadget : MonoBehaviour {

    private Vector3 startPos;
    private Vector3 targetPos;
    private bool move = false;
    private LevelController lController;
    private int gadget;

	// Use this for initialization
	void Start () {
        // The lookup is by object name, so an object named LevelController must exist when this
        // starts.
        lController = GameObject.Find("LevelController").GetComponent<LevelController>();
	}
	
	// Update is called once per frame
	void Update () {
        if (move)
        {
            // Moves 800 local units per second, about 13 units per frame at 60 frames per second.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, Time.deltaTime*800.0f);
            if (Vector3.Distance(transform.localPosition, targetPos) < 3.0f)
            {
                lController.AddBonus(gadget);
                Destroy(gameObject);
            }
        }
	}

    public void MoveToButton(Vector3 target, int gadget)
    {
        targetPos = target;
        startPos = transform.localPosition;
        move = true;
        this.gadget = gadget;
    }
}
