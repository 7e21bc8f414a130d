/*
 * One-time pop-up that takes a number through the on-screen number pad. On Continue it turns
 * Everyplay on for 13 or more and off below that, records that the pop-up was shown and removes
 * itself.
 */
using UnityEngine;

public class PupEdadControl : MonoBehaviour {

    public TextMesh Edad;
    private TouchScreenKeyboard mKeyboard;
    private bool mIsKBOpen;

    private int mEdad;

    void Awake()
    {
        // An answered pop-up is not shown again.
        if (GameController.Instance.GPlayData.HasShownEdadPopUp())
            Destroy(this.gameObject);
    }
    
    // Update is called once per frame
    void Update()
    {
        // The keyboard's text is shown as it is typed and taken as the age once it is done.
        if (mIsKBOpen)
        {
            Edad.text = mKeyboard.text;
            if (mKeyboard.done)
            {
                mIsKBOpen = false;
                // TryParse leaves 0 for text that is not a whole number, and 0 keeps Continue from
                // closing the pop-up.
                int.TryParse(mKeyboard.text, out mEdad);
            }
        }

        // Mouse button 0 is read as the tap here.
        if (Input.GetMouseButtonDown(0))
        {
            ProcessGUITouch(Input.mousePosition);
        }
        
    }

    void ProcessGUITouch(Vector2 userPos)
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(userPos.ToV3()), out hit, Camera.main.far))
        {
            switch (hit.transform.name)
            {
                case "Edad":
                    OpenKeyBoard();
                    break;
                case "Continue":
                    CloseEdadPopUp();
                    break;
            }
        }
    }

    void OpenKeyBoard()
    {
        // Only one keyboard is open at a time, and it opens with the current label text.
        if (!mIsKBOpen)
        {
            mKeyboard = TouchScreenKeyboard.Open(Edad.text, TouchScreenKeyboardType.NumberPad);
            mIsKBOpen = true;
        }
    }

    void CloseEdadPopUp()
    {
        // 0 means nothing valid has been entered yet, so the tap is ignored.
        if (mEdad == 0) return;

        // For example, 12 sets Everyplay inactive and 13 sets it active.
        if (mEdad >= 13)
        {
            GameController.Instance.GPlayData.SetEveryPlayToActive();
        }
        else
        {
            GameController.Instance.GPlayData.SetEveryPlayToInactive();
        }

        GameController.Instance.GPlayData.SetShownEdadPopUp();
        Destroy(this.gameObject);
    }
}
