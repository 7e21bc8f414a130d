/*
 * Runs a countdown of about nine seconds by sliding a shared material's texture offset one cell
 * per second. When it ends it raises the static OnCounterFinish event, unless stopCountDown was
 * set during a wait.
 */
using UnityEngine;
using System.Collections;

public class ChargesCountdown : MonoBehaviour {

    public Material counterMat;
    private int mCurrentSeg;

    public static OnCounterFinishDelegate OnCounterFinish;

    public delegate void OnCounterFinishDelegate();

    public bool stopCountDown;

    void Start() {
        StartCoroutine(StartCountDown());
    }

    IEnumerator StartCountDown() {
        mCurrentSeg = 10;
        DecreaseCounter();

        var Wait = new WaitForSeconds(1f);

        // Starting from 9, eight one-second ticks bring the segment to 1, and one more second
        // passes before the event fires.
        while (mCurrentSeg > 1) {
            yield return Wait;
            if (stopCountDown) 
                yield break;
            DecreaseCounter();
        }
        yield return Wait;
        if (stopCountDown) 
            yield break;
        if (OnCounterFinish != null)
            OnCounterFinish();
    }

    public void DecreaseCounter() {
        mCurrentSeg--;
        if (mCurrentSeg < 1)
            mCurrentSeg = 1;
        // Offset moves in steps of about one ninth of the texture: segment 9 gives 0.889 and
        // segment 1 gives 0.
        counterMat.SetTextureOffset("_MainTex", new Vector2(0.111111f * (mCurrentSeg - 1), 0));
    }

}
