/*
 * Mirrors three game events onto text labels: the adoption target, the adopted-cat count and the
 * player's total deaths. Handlers are attached in Awake and removed in OnDestroy on the assigned
 * event bus, so m_gameEvents must be set in the inspector before this object wakes.
 */
using GARTADOR.Cat;
using TMPro;
using UnityEngine;

namespace GARTADOR
{
    public class ScoreUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_deathsText;

        [SerializeField]
        private TextMeshProUGUI m_adoptedCats;

        [SerializeField]
        private TextMeshProUGUI m_target;

        [SerializeField] private GameEventMessageBus m_gameEvents;

        private void Awake()
        {
            m_gameEvents.OnTargetSet += OnTargetSet;
            m_gameEvents.OnCatAdopted += OnUpdateCatAdopted;
            m_gameEvents.OnPlayerDeath += OnPlayerDeath;
        }

        private void OnDestroy()
        {
            m_gameEvents.OnTargetSet -= OnTargetSet;
            m_gameEvents.OnCatAdopted -= OnUpdateCatAdopted;
            m_gameEvents.OnPlayerDeath -= OnPlayerDeath;
        }

        private void OnPlayerDeath(int totalPlayerDeaths)
        {
            m_deathsText.text = totalPlayerDeaths.ToString();
        }

        private void OnTargetSet(int totalCatsToAdopt)
        {
            m_target.text = totalCatsToAdopt.ToString();
        }

        /// <summary>
        /// The event's argument, named followers, is the number shown as adopted cats.
        /// </summary>
        private void OnUpdateCatAdopted(int followers)
        {
            m_adoptedCats.text = followers.ToString();
        }
    }
}
