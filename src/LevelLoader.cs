/*
 * Streams the track as a chain of environment segments held in four slots. Slots 0 and 1 are
 * straight pieces that take turns being behind and ahead of the player; slots 2 and 3 hold the
 * right and left branches built after a corner piece. Each run of PlayerEnterEnvironment recycles
 * the segment left behind and builds the next one anchored to the current one, changing the
 * environment group on tutorial length, subway transitions or distance. CornerTurnTo re-centres
 * the world on the chosen branch, and the next entry promotes that branch to slot 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelLoader : MonoBehaviour
{
	public static LevelLoader Instance; 
    public   Transform player;
    public   Transform Ground;
    public Transform StartScreen;
    public Material[] CurvedMaterials;

    /// <summary>
    /// Distance, in KMSCounter units, that must pass after the last group change before another is
    /// made.
    /// </summary>
    public int MilleageForGroupChange = 1500;
    private int LastChangeMilleage = 0;

    //El Controlador del Level en si
    public   ObstacleManager  OManager;
    public   EnvManager EnvironmentAdmin;

    //Testing
    public LevelTesting testing;

    private GameObject[] m_EnvInstances;
    private int m_PlayerEnvIndex;
    /// <summary>
    /// True while slots 2 and 3 hold corner branches and the next entry must resolve the turn.
    /// </summary>
    private bool m_AfterCornerFlag;
    /// <summary>
    /// Slot of the branch taken at the last corner: 2 for right, 3 for left.
    /// </summary>
    private int m_TurnIndex;

    /// <summary>
    /// Segments built since the last group change; the tutorial compares it with its group's nEnv.
    /// </summary>
    private int EnvInstantiatedCounter;

    void Awake()
    {
        // create the instance
        if( Instance != null && Instance.GetInstanceID() != GetInstanceID() )
        {
            // Destroy runs at end of frame, so this duplicate returns here and leaves Instance
            // as it is.
            Destroy( this.gameObject );
            return;
        }

        Instance = this;

        //Curving testing
        if (testing.UseCurveControls)
        {
            StartCoroutine(CurveWorldTest());
        }

        if (testing.StartOnTutorial)
        {
          GameController.Instance.GPlayData.TurnOnTutorial();
        }
        else if (testing.resetNRuns)
        {
            GameController.Instance.GPlayData.ResetNRuns();
        }

        EnvironmentAdmin.Init();

        //Entornos
        m_EnvInstances = new GameObject[4];


        // The obstacle tables are created before any segment is built below.
        OManager.Initialize();

        //Ambiente
        InstancesInit();
        LastChangeMilleage = 0;
    }

    public void InstancesInit()
    {
        // The first segment has no anchor and the second is chained to it, so the player starts in
        // slot 0 with slot 1 ahead. The last argument is the same flag later passed as
        // ChangedGroup.
        m_EnvInstances[0] = EnvironmentAdmin.InstantiateEnvironment(ERotType.center,null,true);
        m_EnvInstances[1] = EnvironmentAdmin.InstantiateEnvironment(ERotType.center, m_EnvInstances[0].transform,false);
        m_PlayerEnvIndex = 0;
        m_AfterCornerFlag = false;

        StartScreen.gameObject.active = true;
        EnvInstantiatedCounter = 2;
    }

    void OnApplicationQuit()
    {
        Instance = null;
        m_EnvInstances = null;
        OManager = null;
        EnvironmentAdmin = null;
    }

    public IEnumerator PlayerEnterEnvironment(bool TScene)
    {
        // A restored run builds nothing until 50 units past the saved mileage, and a new run
        // nothing until 50 units in total.
        if (GameController.Instance.NeedToRestoreDataToInGame() && 
            KMSCounter.GetKMS() - GameController.Instance.mInGameData.mKms < 50        
            ) yield break;

        if (KMSCounter.GetKMS() < 50) yield break;//when new game, skip the environment instantiation

        if (!m_AfterCornerFlag)
        {
            // Steps between slots 0 and 1. From index 1, prevE is 1 and the index wraps to 0 with
            // needSwap set.
            int prevE = m_PlayerEnvIndex;
            m_PlayerEnvIndex++;
            bool needSwap = false;
            if (m_PlayerEnvIndex == 2)
            {
                m_PlayerEnvIndex = 0;
                needSwap = true;
            }

            EnvironmentAdmin.StartCoroutine(EnvironmentAdmin.RecycleEnvironment(m_EnvInstances[prevE]));
            if (EnvironmentAdmin.NeedToFreeMemory())
            {
                EnvironmentAdmin.StartCoroutine(EnvironmentAdmin.FreeMemory());
            }

            if (!TScene)
            {
                //Change GROUP AND CHECK READYNESS
                bool ChangedGroup = false;
                if (EnvironmentAdmin.IsOnTutorial())
                {
                    // In the tutorial, the group changes only once nEnv segments of it have been
                    // built.
                    if (EnvInstantiatedCounter == EnvironmentAdmin.TutorialGroup.nEnv)
                    {
                        ChangedGroup = ChangeEnvironmentGroup(false);
                    }
                }
                else
                {
                    if (FlatMorphCar.Instance.IsInState(CarStateType.entering_subway))
                    { 
                        ChangedGroup = ChangeEnvironmentGroup(true); 
                    }
                    else if (FlatMorphCar.Instance.IsInState(CarStateType.exiting_subway))
                    {
                        ChangedGroup = ChangeEnvironmentGroup(false);
                    }
                    else
                    {
                        // Example: with the default 1500, a last change at 1500 and a current 3001
                        // give 1501 > 1500, so the group changes and keeps the current subway
                        // state.
                        int currKms = Mathf.FloorToInt(KMSCounter.GetKMS());
                        if (currKms - LastChangeMilleage > MilleageForGroupChange)
                        {
                            ChangedGroup = ChangeEnvironmentGroup(FlatMorphCar.Instance.physics.IsOnSubway());
                        }
                    }
                }

                if (ChangedGroup)
                {
                    // The new segment must come from the new group, so this polls every 0.1 s
                    // until the group is ready.
                    while (!EnvironmentAdmin.IsGroupReady()) { yield return new WaitForSeconds(0.1f); }
                }

                m_EnvInstances[prevE] = EnvironmentAdmin.InstantiateEnvironment(ERotType.center,m_EnvInstances[m_PlayerEnvIndex].transform,ChangedGroup);
                EnvInstantiatedCounter++;
                if (needSwap)
                {
                    StartCoroutine(SwapEnvToOrigin());
                }
            }
            else
            {
                // TScene marks a corner piece: this slot is left empty and both branches are built
                // from the current segment instead.
                m_EnvInstances[prevE] = null;
                StartCoroutine(InstantiateCornerEnvs());
                m_AfterCornerFlag = true;
            }
        }
        else
        {
            GameObject cornerEnv = m_EnvInstances[m_PlayerEnvIndex];
            GameObject branchNotTaken = m_EnvInstances[m_TurnIndex == 3 ? 2 : 3];

            yield return EnvironmentAdmin.StartCoroutine(EnvironmentAdmin.RecycleEnvironment(cornerEnv));
            yield return EnvironmentAdmin.StartCoroutine(EnvironmentAdmin.RecycleEnvironment(branchNotTaken));


            // The taken branch becomes the player's segment in slot 0, and the straight cycle
            // restarts from there.
            m_EnvInstances[0] = m_EnvInstances[m_TurnIndex];
            m_PlayerEnvIndex = 0;

            if (!TScene)
            {
                //Change GROUP AND CHECK READYNESS
                bool ChangedGroup = false;
                int currKms = Mathf.FloorToInt(KMSCounter.GetKMS());
                if (FlatMorphCar.Instance.IsInState(CarStateType.entering_subway))
                {
                    ChangedGroup = ChangeEnvironmentGroup(true);
                }
                else if (currKms - LastChangeMilleage > MilleageForGroupChange)
                {
                    ChangedGroup = ChangeEnvironmentGroup(FlatMorphCar.Instance.physics.IsOnSubway());
                }

                if (ChangedGroup)
                {
                    while (!EnvironmentAdmin.IsGroupReady()) { yield return new WaitForSeconds(0.1f); }
                }
                m_EnvInstances[1] = EnvironmentAdmin.InstantiateEnvironment(ERotType.center, m_EnvInstances[0].transform,ChangedGroup);
                m_EnvInstances[2] = null;
                m_EnvInstances[3] = null;
                m_AfterCornerFlag = false;
                EnvInstantiatedCounter++;
            }
            else
            {
                // A corner right after a corner: slot 1 is emptied and new branches are built from
                // slot 0.
                m_EnvInstances[1] = null;
                StartCoroutine(InstantiateCornerEnvs());
                m_AfterCornerFlag = true;
            }
        }
    }

    public bool ChangeEnvironmentGroup(bool ToSubways)
    {
        // The mileage mark and counter are reset even when ChangeEGroup returns false, so the next
        // distance check waits a full MilleageForGroupChange again.
        bool changedGroup = EnvironmentAdmin.ChangeEGroup(ToSubways);
        LastChangeMilleage = Mathf.FloorToInt(KMSCounter.GetKMS());
        EnvInstantiatedCounter = 0;
        return changedGroup;
    }
    private IEnumerator InstantiateCornerEnvs()
    {
        // Right goes to slot 2 and left to slot 3, matching m_TurnIndex in CornerTurnTo. The left
        // branch follows one second later, and the counter grows by 2.
        m_EnvInstances[2] = EnvironmentAdmin.InstantiateEnvironment(ERotType.right,m_EnvInstances[m_PlayerEnvIndex].transform,false);
        yield return new WaitForSeconds(1f);
        m_EnvInstances[3] = EnvironmentAdmin.InstantiateEnvironment(ERotType.left,m_EnvInstances[m_PlayerEnvIndex].transform,false);
        EnvInstantiatedCounter += 2;
    }

    private IEnumerator SwapEnvToOrigin()
    {
        Transform curr = m_EnvInstances[m_PlayerEnvIndex].transform;

        // Player and camera are parented to the current segment, so moving it carries them along.
        player.parent = curr;
        Camera.main.transform.parent = player;

        yield return new WaitForFixedUpdate();

            curr.position = Vector3.zero;
            // Joins the next segment at the current one's center anchor. This runs only after the
            // index wrapped to 0, so the next slot is 1.
            m_EnvInstances[m_PlayerEnvIndex + 1].transform.position = curr.Find("AnchorPoints/center").position;

        player.parent = null;
        Camera.main.transform.parent = null;
    }

    public void CornerTurnTo(TurnType ttype)
    {
        Transform MainAnchor = m_EnvInstances[m_PlayerEnvIndex].transform.FindChild("AnchorPoints");
        Transform NextAnchor = MainAnchor.FindChild(ttype.ToString());
        // The anchor for the turn, found by the TurnType name, is lifted to the loader so the
        // current segment and both branches can hang from it.
        NextAnchor.parent = transform; //recentering
        m_EnvInstances[m_PlayerEnvIndex].transform.parent = NextAnchor;
        m_EnvInstances[2].transform.parent = NextAnchor;
        m_EnvInstances[3].transform.parent = NextAnchor;

        // Zeroing the anchor's pose moves and turns all three segments with it, bringing that
        // anchor point to the origin with no rotation.
        NextAnchor.rotation = Quaternion.identity;
        NextAnchor.position = Vector3.zero;

        m_TurnIndex = ttype == TurnType.left ? 3 : 2;

        // The segments are then detached with their new world poses, and only the taken branch
        // stays under the loader.
        m_EnvInstances[m_PlayerEnvIndex].transform.parent = null;
        m_EnvInstances[m_TurnIndex == 3 ? 2 : 3].transform.parent = null;
        m_EnvInstances[m_TurnIndex].transform.parent = transform;

        NextAnchor.parent = MainAnchor;
    }

    public Transform Get_TriggersObjectOfCurrentLevel()
    {

       return m_EnvInstances[m_PlayerEnvIndex].transform.FindChild("Triggers");
    }

    //Only used for testing
    private IEnumerator CurveWorldTest()
    {
        Vector4 Offset = Vector4.zero;
        while (true)
        {
            Offset.x = testing.CurveXOffset;
            Offset.y = testing.CurveYOffset;

            foreach (Material M in CurvedMaterials)
            {
                M.SetVector("_QOffset", Offset);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator CurveWorldAnimation(CurveAttributes props)
    {
        // Skipped while the test controls drive the curve, so the two do not overwrite each other.
        if (testing.UseCurveControls) yield break;


        if (CurvedMaterials.Length == 0)
        {
            Debug.Log("CurveWorldAnimation: Curved Materials is EMPTY!"); yield break;
        }

        // The start is read from the first material only; z and w are kept, and only x and y move
        // toward the target.
        Vector4 StartOffset = CurvedMaterials[0].GetVector("_QOffset");
        Vector4 DestinyOffset = StartOffset; 
        DestinyOffset.x = props.cDestinyLimit.x;
        DestinyOffset.y = props.cDestinyLimit.y;

        float cTime = props.cTime;
        const float dTime = 0.025f;
        // With 0.025 s steps, a cTime of 0.5 gives 20 iterations, with t growing by 0.05 each.
        float nIterations = cTime / dTime;
        float tStep = 1f / nIterations;
        float t = 0;
        while (t <= 1)
        {
            foreach (Material M in CurvedMaterials)
            {
                Vector4 Offset = ((1 - t) * StartOffset) + (t * DestinyOffset);
                M.SetVector("_QOffset", Offset);
            }
            yield return new WaitForSeconds(dTime);
            t += tStep;
        }
        // The steps may stop short of 1, so the destination is set once the loop ends.
        foreach (Material M in CurvedMaterials) M.SetVector("_QOffset", DestinyOffset);
    }





    public void GroundToSubway()
    {
        Ground.position = new Vector3(0, -20.4f, 0);
        // Only the move to the subway notifies the car physics; GroundToNormal just moves the
        // ground.
        FlatMorphCar.Instance.physics.EnterSubway();
    }

    public void GroundToNormal()
    {
        Ground.position = new Vector3(0, -9.8f, 0);
    }
}
