/*
 * Shows queued pop-ups one at a time: each one slides down 110 units, stays for four seconds,
 * slides back up, and then the next queued entry starts. A single TweenPosition handles both
 * directions. OnEnable registers two finish callbacks on it, and animationType decides which one
 * acts. popUpQueue and playerList are consumed together from the front, and Animating stays true
 * from ShowPopUp until the closing slide ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpControl : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 EndPos;

    private TweenPosition tween;

    public bool Animating;

    private string animationType;

    public List<string> popUpQueue;

    public List<string> playerList;

    public UILabel label;

    public void Click()
    {
        DebugSettings.DebugLog("PopUpClick");
    }

    private void Start()
    {
        this.popUpQueue = new List<string>();
        this.playerList = new List<string>();
    }

    private void OnDisable()
    {
        this.Animating = false;
    }

    private void OnEnable()
    {
        this.startPos = base.gameObject.transform.localPosition;
        // The end point is the current position moved down 110 on y; for example, a start of (0,
        // 200, 0) gives an end of (0, 90, 0).
        this.EndPos = new Vector3(base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y - 110f, base.gameObject.transform.localPosition.z);
        this.tween = base.GetComponent<TweenPosition>();
        this.tween.AddOnFinished(new EventDelegate.Callback(this.OpenTweenComplete));
        this.tween.AddOnFinished(new EventDelegate.Callback(this.CloseTweenComplete));
    }

    public IEnumerator PausePopUp(float time)
    {
        yield return new WaitForSeconds(time);
        this.ClosePopUp();
    }

    private void OpenTweenComplete()
    {
        if (this.animationType == "Opening")
        {
            Debug.Log("Open");
            base.StartCoroutine(this.PausePopUp(4f));
        }
    }

    private void CloseTweenComplete()
    {
        if (this.animationType == "Closing")
        {
            Debug.Log("Closed");
            // Both lists drop their front entry together, so every queued pop-up needs a matching
            // playerList entry; RemoveAt(0) on an empty list throws.
            this.popUpQueue.RemoveAt(0);
            this.playerList.RemoveAt(0);
            this.Animating = false;
            if (this.popUpQueue.Count > 0)
            {
                this.ShowPopUp();
            }
        }
    }

    private void ShowPopUp()
    {
        this.animationType = "Opening";
        this.tween.from = this.startPos;
        this.tween.to = this.EndPos;
        this.Animating = true;
        // The label text changes only for an "end" entry; any other entry keeps whatever text is
        // already shown.
        if (this.popUpQueue[0] == "end")
        {
            this.label.text = "A match you are playing ended.   View?";
        }
        this.tween.PlayForward();
    }

    private void ClosePopUp()
    {
        this.animationType = "Closing";
        this.tween.PlayReverse();
    }
}
