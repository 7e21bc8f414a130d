/*
 * Drives the camera through a rig of anchor transforms. currentLockObject eases toward whichever
 * anchor ChangeToFollow selects, and the camera follows currentLockObject. LateUpdate runs the
 * standard follow while mStandardFollow is true, and it always eases the far clip plane toward
 * mTargetCameraFar. The turn coroutines move the camera themselves. FinishTurnAnimation stops
 * TurnFollowAnimation by name, runs FinishTurnFollowAnimation for half a second, then restores the
 * standard follow.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour
{
    public Transform LockObject;
    public Transform LockObjectDown;
    public Transform LockObjectNear;
    public Transform LockObjectFar;
    public Transform LockObjectHigh;
    public Transform LockObjectRight;
    public Transform LockObjectLeft;

    /// <summary>
    /// The moving anchor that blends between the lock targets. The camera follows this transform,
    /// not the targets.
    /// </summary>
    public Transform currentLockObject;

    private CamFollowType mFollowType;
    private Transform mCurrentLockObjectTarget;
    /// <summary>
    /// Blend rate per second, multiplied by deltaTime. For example, 10 at 60 fps gives t ≈ 0.17 per
    /// frame.
    /// </summary>
    private float mTransitionTime;
    private float mCamLerpTime;
    private float mTargetCameraFar;

    private bool mStandardFollow;

    public Transform BananaGUIWorldPos;

    public float CameraRailFollowFactor = 0.6f;
    public float speedOfFarAnimation = 30f;
	
    private void Awake() {
        // Starts exactly at the normal anchor, so there is no blend on the first frame.
        currentLockObject.localPosition = LockObject.localPosition;
        currentLockObject.localRotation = LockObject.localRotation;
        mCurrentLockObjectTarget = LockObject;
        mFollowType = CamFollowType.Normal;
        mTransitionTime = 10;
        mCamLerpTime = 2;
        mTargetCameraFar = 160;
        mStandardFollow = true;
    }

    private void LateUpdate() {
        if (mStandardFollow) StandardCameraFollow();
		
        UpdateCameraFar();
    }

    private void StandardCameraFollow() {
        // Outside the Near view, x is scaled toward world x = 0. For example, anchor x = 5 with
        // factor 0.6 puts the camera at x = 3.
        Vector3 newPos = new Vector3(
            currentLockObject.position.x * ((mFollowType == CamFollowType.Near) ? 1 : CameraRailFollowFactor),
            currentLockObject.position.y,
            currentLockObject.position.z
        );
        // mCamLerpTime is 2, and Vector3.Lerp clamps t to 1, so the camera lands on newPos every
        // frame instead of easing.
        transform.position = Vector3.Lerp(transform.position, newPos, mCamLerpTime);
        // Looks at a point with the camera's x and the lock parent's y and z, pushed 10 units
        // along Cross(up, left). With the parent upright, that is (0,0,1), so the push is 10 units
        // along +z.
        iTween.LookUpdate(gameObject, (new Vector3(transform.position.x, LockObject.parent.position.y, LockObject.parent.position.z)) + Vector3.Cross(LockObject.parent.up, Vector3.left) * 10, mCamLerpTime);
        UpdateCurrentLockObject();
    }

    private IEnumerator TurnFollowAnimation(TurnType t) {
        // A left turn maps to the left view and anything else to the right; starting from the
        // camera's pose avoids a jump.
        ChangeToFollow((t == TurnType.left) ? CamFollowType.left : CamFollowType.right, 10, true);
        // Loops until stopped by name. Position eases at 2·dt and rotation more slowly at 0.9·dt,
        // each fixed step.
        while (true) {
            yield return new WaitForFixedUpdate();
            transform.position = Vector3.Lerp(transform.position, currentLockObject.position, 2 * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, currentLockObject.rotation, 0.9f * Time.deltaTime);
            UpdateCurrentLockObject();
        }
    }

    private IEnumerator FinishTurnFollowAnimation() {
        while (true) {
            yield return new WaitForFixedUpdate();
            Vector3 newPos = new Vector3(
                currentLockObject.position.x * ((mFollowType == CamFollowType.Near) ? 1 : CameraRailFollowFactor),
                currentLockObject.position.y,
                currentLockObject.position.z
            );
            transform.position = Vector3.Lerp(transform.position, newPos, mCamLerpTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, currentLockObject.rotation, mCamLerpTime);
            UpdateCurrentLockObject();
        }
    }

    private void UpdateCurrentLockObject() {
        // When mTransitionTime·dt reaches 1 (for example, tTime 10 with dt ≥ 0.1), the anchor
        // snaps straight to the target.
        currentLockObject.localPosition = Vector3.Lerp(currentLockObject.localPosition, mCurrentLockObjectTarget.localPosition, mTransitionTime * Time.deltaTime);
        currentLockObject.localRotation = Quaternion.Lerp(currentLockObject.localRotation, mCurrentLockObjectTarget.localRotation, mTransitionTime * Time.deltaTime);
    }

    private void UpdateCurrentLockObjectPosition() {
        currentLockObject.localPosition = Vector3.Lerp(currentLockObject.localPosition, mCurrentLockObjectTarget.localPosition, mTransitionTime * Time.deltaTime);
    }

    private void UpdateCameraFar() {
        // Eases the far clip toward its target. At 60 fps, 30·0.0167 closes half the gap each
        // frame.
        camera.far = Mathf.Lerp(camera.far, mTargetCameraFar, speedOfFarAnimation * Time.deltaTime);
    }

    public void SetCameraTargetFar(float newfarTarget) {
        mTargetCameraFar = newfarTarget;
    }

    /// <summary>
    /// A value not listed in the switch keeps the previous target, but still updates mFollowType
    /// and mTransitionTime.
    /// </summary>
    public void ChangeToFollow(CamFollowType toType, float tTime = 10, bool StartFromCamPos = false) {
        mFollowType = toType;
        mTransitionTime = tTime;
        switch (toType) {
            case(CamFollowType.Normal): mCurrentLockObjectTarget = LockObject; break;
            case(CamFollowType.Below): mCurrentLockObjectTarget = LockObjectDown; break;
            case (CamFollowType.Near): mCurrentLockObjectTarget = LockObjectNear; break;
            case (CamFollowType.Far): mCurrentLockObjectTarget = LockObjectFar; break;
            case (CamFollowType.High): mCurrentLockObjectTarget = LockObjectHigh; break;
            case (CamFollowType.right): mCurrentLockObjectTarget = LockObjectRight; break;
            case (CamFollowType.left): mCurrentLockObjectTarget = LockObjectLeft; break;
        }
        // Copying the camera pose into the anchor makes the blend start where the camera already
        // is, so there is no jump.
        if (StartFromCamPos) {
            currentLockObject.position = transform.position;
            currentLockObject.rotation = transform.rotation;
        }
    }

    public Transform GetPlayer() {
        return LockObject.root;
    }

    public void SetStandardFollow(bool b) {
        mStandardFollow = b;
    }

    public IEnumerator FinishTurnAnimation() {
        // The string overload only stops coroutines that were started with their name as a string.
        StopCoroutine("TurnFollowAnimation");
        ChangeToFollow(CamFollowType.Normal, 10, true);
        StartCoroutine("FinishTurnFollowAnimation");
        // Both coroutines write the camera for these 0.5 s. Standard follow then resumes, and the
        // finishing coroutine is stopped.
        yield return new WaitForSeconds(0.5f);
        SetStandardFollow(true);
        StopCoroutine("FinishTurnFollowAnimation");
    }
}
