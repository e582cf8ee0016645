/*
 * Steps through an NPC dialog on mouse clicks: each click advances one line, reaching the last
 * line shows the Yes button, and a click after Yes is pressed fires OnDialogEnded and hides the
 * dialog. A short delay after every text change or Yes press keeps one click from triggering two
 * steps. Entries at index 1 and 2 are format strings filled with the current follower and cat
 * death counts.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GARTADOR
{
    public class DialogController : MonoBehaviour
    {
        [SerializeField] private List<string> npcDialogList;
        [SerializeField] private TextMeshProUGUI npcText;
        [SerializeField] private TextMeshProUGUI infoText;
        [SerializeField] private Button yesButton;
        [SerializeField] private TextMeshProUGUI yesText;

        public System.Action OnDialogEnded;

        private int _currentNpcDialogIndex;
        private const float ClickDelay = 0.35f;
        private float _currentTime;
        private bool _hasPressedYes;
        
        private bool CanClick => _currentTime >= ClickDelay;

        private void Start()
        {
            Reset();
            yesButton.onClick.AddListener(OnYesPressed);
        }

        public void Reset()
        {
            SetNPCText(0);
            infoText.text = "[Click to continue...]";
            yesButton.gameObject.SetActive(false);
            yesText.gameObject.SetActive(false);
            _hasPressedYes = false;
            _currentNpcDialogIndex = 0;
        }
        
        private void Update()
        {
            if (Input.GetMouseButtonUp(0) && CanClick)
            {
                OnClick();
            }

            // The timer advances after the click check, so a click in the same frame as a reset is
            // rejected.
            _currentTime += Time.deltaTime;
        }
        
        private void OnClick()
        {
            // Clicks before the last line advance; on the last line they do nothing until Yes has
            // been pressed.
            if(_currentNpcDialogIndex<npcDialogList.Count-1)
            {
                _currentNpcDialogIndex++;
                SetNPCText(_currentNpcDialogIndex);
                if(_currentNpcDialogIndex == npcDialogList.Count-1)
                {
                    EnableYes();
                }
            }
            else if (_hasPressedYes)
            {
                OnDialogEnded?.Invoke();
                gameObject.SetActive(false);
            }
        }

        private void SetNPCText(int index)
        {
            _currentTime = 0; // Reset click delay
            var followerCount = ScoreManager.Instance.Followercount;
            var catsKilled = ScoreManager.Instance.CatDeathCount;
            // Index 1 gets the follower count and index 2 the cat death count as {0}; other
            // entries go through string.Format without arguments.
            var text = index switch
            {
                1 => string.Format(npcDialogList[index], followerCount),
                2 => string.Format(npcDialogList[index], catsKilled),
                _ => string.Format(npcDialogList[index])
            };
            npcText.text = text;
        }

        private void EnableYes()
        {
            infoText.text = "[Select a dialog option...]";
            yesButton.gameObject.SetActive(true);
        }

        private void OnYesPressed()
        {
            infoText.text = "[Click to continue...]";
            npcText.text = "";
            yesButton.gameObject.SetActive(false);
            yesText.gameObject.SetActive(true);
            _hasPressedYes = true;
            _currentTime = 0;
        }
    }
}
