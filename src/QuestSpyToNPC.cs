/*
 * Runs a tail-the-NPC quest. While RunningToPath moves the NPC, each frame measures the player's
 * distance, shows it on a slider and sorts it into a zone. Getting within about 2.24 units, or
 * staying in the close or far zone for timeZone seconds, makes the NPC attack and reports failure
 * to the scene's BaseQuest. Reaching the path's end point reports success. Start loads the slider
 * and message canvases from Resources and adds IsQuestCompleteThenDestroyGO to them and to this
 * NPC.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RunningToPath), typeof(AICharacter))]
public class QuestSpyToNPC : MonoBehaviour
{
    [SerializeField]
    public float _distanceFarAlert = 30;
    [SerializeField]
    public float _distanceCloseAlert = 10;
    [SerializeField]
    private float timeZone = 10;

    private AICharacter _aiCharacter;
    private RunningToPath _runningToPath;
    //ссылка на игрока
    private Transform _player;

    private const string _tagPlayer = "Player";
    private const string _msgVeryClose = "You are too close";
    private const string _msgVeryFar = "You are too far";
    private const string _msgNoticed = "You were seen";
    private const string _msLostTarget = "You have lost your target";
    private const string _prefabNameMessage = "CanvasTextMessage";
    private const string _canvasSliderPrefab = "CanvasSlider";
    private const string bottomMsg = "Spy_BottomMessage";

    private float lastTimeZone;
    private TypeDistance lastTypeDistance;

    private GameObject _goMessage;
    private Slider _slider;
    private Text _textMessage;

    private bool isWayteClose;

    #region default methods

    /// <summary>
    /// Registered in Start on RunningToPath's end-point event; reaching it reports success and
    /// disables this component so Update stops judging distance.
    /// </summary>
    void OnEndPoint(Transform point)
    {
        HideMessage();
        CompleteQuest(true);
        enabled = false;
    }


    private void Start()
    {
        _aiCharacter = GetComponent<AICharacter>();
        _runningToPath = GetComponent<RunningToPath>();
        _runningToPath.onEnterEndPoint.AddListener(OnEndPoint);

        // The slider's maximum is the far-alert distance, so a full bar means the player is at or
        // beyond the far boundary.
        _slider = Instantiate(Resources.Load<GameObject>(_canvasSliderPrefab)).GetComponentInChildren<Slider>();
        _slider.maxValue = _distanceFarAlert;
        _slider.transform.root.gameObject.AddComponent<IsQuestCompleteThenDestroyGO>();
        if (!GetComponent<IsQuestCompleteThenDestroyGO>())
        {
            gameObject.AddComponent<IsQuestCompleteThenDestroyGO>();
        }


        _goMessage = Instantiate(Resources.Load<GameObject>(_prefabNameMessage));
        _goMessage.AddComponent<IsQuestCompleteThenDestroyGO>();

        // _textMessage ends up as the last child Text whose object name equals bottomMsg; every
        // message is written there.
        Text[] messages = _goMessage.GetComponentsInChildren<Text>();

        foreach (Text message in messages)
        {
            if (message.gameObject.name == bottomMsg)
            {
                _textMessage = message;
            }
        }
    }

    /// <summary>
    /// Invoked three seconds after the player gets too close, so the attack and notice play before
    /// failure is reported.
    /// </summary>
    void FaileQuest()
    {
        enabled = false;
        HideMessage();
        CompleteQuest(false);
    }

    void Update()
    {
        // Once the very-close case fires, Update stops for good and the pending FaileQuest call
        // ends the quest.
        if (isWayteClose) return;

        if (transform == null)
        {
            CompleteQuest(false);
        }

        // The player is looked up by tag each frame until one exists; until then nothing is
        // judged.
        if (_player == null && GameObject.FindGameObjectWithTag(_tagPlayer) != null)
        {
            GameObject goPlayer = GameObject.FindGameObjectWithTag(_tagPlayer);
            if (goPlayer == null)
            {
                return;
            }

            _player = goPlayer.transform;
        }

        if (_player == null) return;

        if (_slider)
        {
            // The slider shows the real distance, while zones use squared distance.
            _slider.value = (_player.position - transform.position).magnitude;
        }

        TypeDistance currentType = GetTypeDistance(_player);

        // A zone change resets the dwell timer and hides the message, so ShowMessage can write new
        // text; it only writes while the message is hidden. Drifting far, then default, then far
        // again restarts the 10-second limit from 0.
        if (lastTypeDistance != currentType)
        {
            lastTypeDistance = currentType;
            lastTimeZone = 0;
            HideMessage();
            print(currentType.ToString());
        }
        else
        {
            lastTimeZone += Time.deltaTime;
        }

        switch (currentType)
        {
            case TypeDistance.VeryCloseDistance:
                isWayteClose = true;
                _runningToPath.enabled = false;
                _aiCharacter.Attack(_player);
                ShowMessage(2);
                // The TimerCloseQuest object inside the message canvas is hidden during the
                // noticed message.
                _goMessage.GetComponentInChildren<TimerCloseQuest>().gameObject.SetActive(false);
                Invoke("FaileQuest", 3);
                break;
            case TypeDistance.CloseDistance:
                // The close warning stays up until the player has spent timeZone seconds (10 by
                // default) in this zone; then the NPC attacks and the quest fails.
                if (lastTimeZone < timeZone)
                {
                    ShowMessage(0);
                }
                else
                {
                    enabled = false;
                    _runningToPath.enabled = false;
                    _aiCharacter.Attack(_player);
                    HideMessage();
                    ShowMessage(2);
                    CompleteQuest(false);
                    return;
                }
                break;
            case TypeDistance.DefaultDistance:
                break;
            case TypeDistance.FarDistance:
                // The far zone works the same way but ends with the lost-target message.
                if (lastTimeZone < timeZone)
                {
                    ShowMessage(1);
                }
                else
                {
                    enabled = false;
                    _runningToPath.enabled = false;
                    _aiCharacter.Attack(_player);
                    HideMessage();
                    ShowMessage(3);
                    CompleteQuest(false);
                    enabled = false;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Compares squared distances in order: under 5 (about 2.24 units) is very close. With defaults
    /// 10 and 30, a distance of 8 is close and 20 is default. At exactly 10, 100 is not below 100,
    /// so default; exactly 30 is also default; 31 is far.
    /// </summary>
    TypeDistance GetTypeDistance(Transform target)
    {
        if ((transform.position - target.position).sqrMagnitude < 5)
        {
            return TypeDistance.VeryCloseDistance;
        }
        if ((transform.position - target.position).sqrMagnitude < _distanceCloseAlert * _distanceCloseAlert)
        {
            return TypeDistance.CloseDistance;
        }
        if ((transform.position - target.position).sqrMagnitude > _distanceFarAlert * _distanceFarAlert)
        {
            return TypeDistance.FarDistance;
        }
        return TypeDistance.DefaultDistance;
    }

    void HideMessage()
    {
        _goMessage.SetActive(false);
    }

    /// <summary>
    /// Indices map as 0 close, 1 far, 2 seen and 3 lost target, and the text is passed through
    /// XLocalization.Get. A message already visible is left as is, so calls every frame don't
    /// rewrite it.
    /// </summary>
    void ShowMessage(int typeMessage)
    {
        if (!_goMessage.activeSelf)
        {
            string msg = string.Empty;
            switch (typeMessage)
            {
                case 0:
                    msg = _msgVeryClose;
                    break;
                case 1:
                    msg = _msgVeryFar;
                    break;
                case 2:
                    msg = _msgNoticed;
                    break;
                case 3:
                    msg = _msLostTarget;
                    break;
            }
            _textMessage.text = XLocalization.Get(msg);
            _goMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Reports the outcome to the first BaseQuest found in the scene; if there is none, nothing is
    /// reported.
    /// </summary>
    void CompleteQuest(bool state)
    {
        BaseQuest baseQuest = FindObjectOfType<BaseQuest>();
        if (baseQuest)
        {
            baseQuest.Completed(state);
        }
    }

    #endregion

    enum TypeDistance
    {
        FarDistance,
        CloseDistance,
        VeryCloseDistance,
        DefaultDistance
    }
}
