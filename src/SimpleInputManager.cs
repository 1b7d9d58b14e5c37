/*
 * Tracks whether a press that counts for gameplay is in progress, for other code that polls
 * IsTapping. Start looks up the GameManager, the GUI camera and the pause button position once.
 * Update sets the flag on a mouse-button press far enough from the pause button while IsPosing is
 * false, and clears it on release.
 */
using UnityEngine;

public class SimpleInputManager : MonoBehaviour
{

    GameManager gameManager;
    Camera guiCamera;
    Vector3 touchStartPos;
    bool isTapping;
    private Vector2 pauseBtnPos;//ポーズボタン


    // Use this for initialization
    void Start()
    {
        // Objects named "GameManager" and "GuiCamera" must be active when Start runs. Otherwise
        // Find returns null and GetComponent throws.
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        guiCamera = GameObject.Find("GuiCamera").GetComponent<Camera>();
        // The pause button position is read only once, so later moves of the button are not seen.
        pauseBtnPos = FindObjectOfType<PauseButton>().GetPauseBtnPos();
        Debug.Log("pauseBtnPos:" + pauseBtnPos);
        isTapping = false;
    }

    // Update is called once per frame
    void Update()
    {
        //物体に触れたときの判定
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            touchStartPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
            Vector2 touchPoint = guiCamera.ScreenToWorldPoint(touchStartPos);//タッチした点のガメラでの位置
            // The distance is in GUI camera world units. For example, with the button at (300,500)
            // and a touch at (330,540), the distance is exactly 50, which still counts as a tap.
            float touch2pauseBtnD = Vector2.Distance(touchPoint, pauseBtnPos);//タッチした点からポーズボタンまでの距離

            bool isPosing = gameManager.IsPosing();//ポーズしているかどうか

            if (touch2pauseBtnD >= 50.0f && !isPosing)//ポーズ中かポーズボタンから一定距離内のとき無視
            {
                isTapping = true;
            }
        }
        //物体を触ったままでいることの判定
        if (Input.GetKey(KeyCode.Mouse0))
        {
        }
        //物体から指が離れたときの判定
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // Release clears the flag wherever the press began. A press that was ignored leaves
            // the flag false throughout.
            isTapping = false;
        }

    }

    public bool IsTapping()
    {
        return isTapping;
    }
}
