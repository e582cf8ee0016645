/*
 * Fills the end screen with the kill and adoption counts and picks a verdict by comparing adopted
 * cats to the target: exactly on target, over it, or under it, with separate wording for none
 * adopted and one short. The play-again button raises OnPlayAgainPressed before hiding the screen.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace GARTADOR
{
    public class EndScreenController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI killedCountText;
        [SerializeField] private TextMeshProUGUI adoptedCountText;
        [SerializeField] private TextMeshProUGUI resultText;
        [SerializeField] private TextMeshProUGUI playAgainText;
        [SerializeField] private Button playAgainButton;

        public System.Action OnPlayAgainPressed;

        private void Start()
        {
            playAgainButton.onClick.AddListener(OnPlayAgainButtonClicked);
        }

        private void OnPlayAgainButtonClicked()
        {
            OnPlayAgainPressed?.Invoke();
            gameObject.SetActive(false);
        }

        public void Setup(int killedCount, int adoptedCount, int targetAdoptedCount)
        {
            killedCountText.SetText($"Cats killed: {killedCount}");
            adoptedCountText.SetText($"Cats adopted: {adoptedCount}/{targetAdoptedCount}");
            // Only an exact match gets the success text; any surplus also asks the player to try
            // again.
            if (adoptedCount == targetAdoptedCount)
            {
                resultText.SetText("Nice.");
                playAgainText.SetText("Play again?");
            }
            else if (adoptedCount > targetAdoptedCount)
            {
                resultText.SetText("There's too many! We can't fit them all!");
                playAgainText.SetText("Try again?");
            }
            else
            {
                // Zero is checked first, so a target of 1 with none adopted gets this line rather
                // than the one-short one.
                if (adoptedCount == 0)
                {
                    resultText.SetText("Really? Why even bother?");
                }
                else if(targetAdoptedCount - adoptedCount == 1)
                {
                    resultText.SetText("You could've adopted just one more cat...");
                } 
                else 
                {
                    // For example, a target of 5 with 3 adopted reads "You could've adopted 2 more
                    // cats... Unbelievable."
                    var remainingCats = targetAdoptedCount - adoptedCount;
                    resultText.SetText($"You could've adopted {remainingCats} more cats... Unbelievable.");
                }
                playAgainText.SetText("Try again?");
            }
        }
    }
}
