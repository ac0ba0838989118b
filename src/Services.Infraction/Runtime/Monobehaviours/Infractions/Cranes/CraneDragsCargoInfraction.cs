/*
 * Raises an infraction when loaded crane cargo is dragged, meaning it sits at or below
 * _groundThreshold while the crane is rotating for _dragDuration seconds. Update accumulates
 * unscaled time only while both conditions hold and resets it otherwise. On reaching the duration
 * it fires once, sets _isInfringing and starts a realtime cooldown. During the cooldown, Update
 * does nothing.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Used to caused an infraction when the crane cargo drags for more than 2 seconds.
    /// </summary>
    public class CraneDragsCargoInfraction : InfractionMonobehaviour
    {
        [SerializeField] private float _dragDuration = 2f;
        [SerializeField] private float _groundThreshold = 0.05f;
        [SerializeField] private float _сooldownTimeInSeconds = 4f;
        private bool _isCooldown = false;
        private bool _isInfringing = false;
        private float _elapsedDragDuration = 0f;
        private ICraneConfigService _craneConfigService;
        private ICraneControlComponent _craneControlComponent;

        [Inject]
        private void Inject(ICraneConfigService craneConfigService)
        {
            _craneConfigService = craneConfigService;
        }

        public override void Init()
        {
            _craneControlComponent = _craneConfigService.CraneControlComponent;
            if (_craneControlComponent != null)
            {
                // Without a control component, _initialized stays false and Update never reads it.
                _initialized = true;
            }
        }

        private void Update()
        {
            // With no load or during cooldown, the early return leaves _elapsedDragDuration
            // unchanged instead of resetting it.
            if (!_initialized || _craneControlComponent.CurrentLoad == 0f || _isCooldown)
            {
                return;
            }

            // For example, a height of 0.04 with rotation active accumulates time. A height of
            // 0.06, or rotation stopped, resets it to 0.
            if (_craneControlComponent.CargoHeight <= _groundThreshold && _craneControlComponent.IsCraneRotationActive)
            {
                _elapsedDragDuration += Time.unscaledDeltaTime;
                if (_elapsedDragDuration >= _dragDuration)
                {
                    // The counter is cleared before firing, so each infraction needs a new full
                    // drag period after the cooldown.
                    _elapsedDragDuration = 0f;
                    _isInfringing = true;
                    FireInfractionEvent();
                    StartCoroutine(StartCoolDownTimer());
                }
            }
            else
            {
                _elapsedDragDuration = 0f;
            }
        }

        private IEnumerator StartCoolDownTimer()
        {
            _isCooldown = true;

            // The wait uses real time, unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(_сooldownTimeInSeconds);

            _isInfringing = false;
            _isCooldown = false;
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        public override void Dispose()
        {
            StopAllCoroutines();
            base.Dispose();
        }
    }
}
