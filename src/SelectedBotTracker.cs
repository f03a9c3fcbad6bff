/*
 * Follows the selected bot by parenting itself to the bot's pelvis. Each frame while attached, it
 * records its own position, with the height taken from the bot root, and its rotation in LastPos
 * and LastRotation. Reset detaches it under the K_SceneSpecifics object; the last recorded values
 * then stay as they were.
 */
using UnityEngine;

public class SelectedBotTracker : MonoBehaviour {

    public static SelectedBotTracker Get;
    public GameObject MyBot;
    GameObject Target;

    public Vector3 LastPos = Vector3.zero;
    public Quaternion LastRotation = Quaternion.Euler(Vector3.zero);

	void Awake () {
        Get = this;	
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (Target == null)
        {
            return;
        }
        LastPos = this.transform.position;
        // The height comes from the bot root plus 0.1, not from the pelvis this object sits on.
        LastPos.y = MyBot.transform.position.y + 0.1f;
        LastRotation = this.transform.rotation;
	}

    public void SetCurrentBot(GameObject currBot)
    {
        MyBot = currBot;
        // Requires a BotVisualsConfig on the bot; without one, GetComponent returns null and this
        // line throws.
        Target = MyBot.GetComponent<BotVisualsConfig>().FetchPelvis().gameObject;
        this.transform.parent = Target.transform;
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void Reset()
    {
        Target = null;

        // GameObject.Find returns null when no active object has that name, and .transform then
        // throws.
        this.transform.parent = GameObject.Find("K_SceneSpecifics").transform;
        this.transform.localPosition = Vector3.zero;
        this.transform.localRotation = Quaternion.Euler(Vector3.zero);

    }
}
