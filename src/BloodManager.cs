/*
 * Pools blood effects: SpawnBloodFX takes an idle effect from a queue, moves it to the given
 * position, activates and plays it, and an effect that reports it has finished is hidden and
 * queued again. A new effect is created only when a spawn finds the queue empty.
 */
using GARTADOR;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARTADOR
{
    public class BloodManager : MonoBehaviour
    {
        public static BloodManager Instance;

        [SerializeField] private BloodEffectsController bloodFxPrefab;

        private readonly Queue<BloodEffectsController> _bloodEffectsPool = new Queue<BloodEffectsController>();

        private void Awake()
        {
            Instance = this;
        }

        public void SpawnBloodFX(Vector3 position)
        {
            if (_bloodEffectsPool.Count <= 0)
            {
                CreateBloodFx();
            }

            var bloodEffect = _bloodEffectsPool.Dequeue();
            bloodEffect.transform.position = position;
            bloodEffect.gameObject.SetActive(true);
            bloodEffect.Play();
        }

        private void CreateBloodFx()
        {
            // Each new effect is parented here, hidden and wired to OnFinished before it joins the
            // queue.
            var bloodFx = Instantiate(bloodFxPrefab, transform);
            bloodFx.gameObject.SetActive(false);
            bloodFx.OnFinished += OnFinished;
            _bloodEffectsPool.Enqueue(bloodFx);
        }

        private void OnFinished(BloodEffectsController bloodEffects)
        {
            bloodEffects.gameObject.SetActive(false);
            _bloodEffectsPool.Enqueue(bloodEffects);
        }
    }
}
